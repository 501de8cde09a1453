// Stand-in for the Unity engine: WWW, the old web request (a real HTTP GET, or a file:// read).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Starts the request on a background task at once. A coroutine that yields it goes on
    /// in the next frame with the answer there: the stand-in's frames run on simulated time, so the
    /// second check of keepWaiting waits (in real time, at most the request timeout) for the request
    /// to finish. HttpClient uses the system proxy variables (http_proxy, https_proxy…).</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(30);
        static readonly HttpClient client = new HttpClient { Timeout = RequestTimeout };

        readonly object gate = new object();
        bool done;
        byte[] data;
        string failure;
        Texture2D image;
        readonly Task request;
        bool checkedOnce;

        public WWW(string url)
        {
            request = Task.Run(() => Fetch(url));
        }

        public bool isDone
        {
            get
            {
                lock (gate)
                {
                    return done;
                }
            }
        }

        public override bool keepWaiting
        {
            get
            {
                if (!checkedOnce)
                {
                    checkedOnce = true;
                    return true;
                }
                if (!isDone)
                {
                    request.Wait(RequestTimeout + TimeSpan.FromSeconds(5));
                }
                return !isDone;
            }
        }

        /// <summary>Null when the request succeeded; else what went wrong ("404 Not Found", …).</summary>
        public string error
        {
            get
            {
                lock (gate)
                {
                    return failure;
                }
            }
        }

        /// <summary>The body received (empty until done).</summary>
        public byte[] bytes
        {
            get
            {
                lock (gate)
                {
                    return data ?? new byte[0];
                }
            }
        }

        /// <summary>The body as UTF-8 text (empty until done).</summary>
        public string text
        {
            get
            {
                byte[] body = bytes;
                if (body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF)
                {
                    return Encoding.UTF8.GetString(body, 3, body.Length - 3);
                }
                return Encoding.UTF8.GetString(body);
            }
        }

        /// <summary>A texture sized from the body when it is a PNG or JPEG image.</summary>
        public Texture2D texture
        {
            get
            {
                if (image == null)
                {
                    image = new Texture2D(2, 2);
                    image.LoadImage(bytes);
                }
                return image;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>Percent-encodes text for a URL (UTF-8), with spaces as '+', as Unity did.</summary>
        public static string EscapeURL(string s)
        {
            if (s == null)
            {
                return null;
            }
            const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == (byte)' ')
                {
                    result.Append('+');
                }
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0)
                {
                    result.Append('%').Append(b.ToString("X2"));
                }
                else
                {
                    result.Append((char)b);
                }
            }
            return result.ToString();
        }

        async Task Fetch(string address)
        {
            byte[] body = null;
            string problem = null;
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                    {
                        body = File.ReadAllBytes(uri.LocalPath);
                    }
                    else
                    {
                        problem = "Couldn't open file " + uri.LocalPath;
                    }
                }
                else
                {
                    using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false))
                    {
                        body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        int status = (int)response.StatusCode;
                        if (status >= 400)
                        {
                            problem = status + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                problem = exception.Message;
            }
            lock (gate)
            {
                data = body;
                failure = problem;
                done = true;
            }
        }
    }
}
