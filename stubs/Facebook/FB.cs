// Stand-in for the Facebook SDK for Unity: FB, signing in one local user (FBStandIn.cs), answering "/me"
// Graph queries from that user and logging shares; every answer comes back on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null)
        {
            Host.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        internal static void ResetInitialized()
        {
            IsInitialized = false;
        }

        public static void ActivateApp()
        {
            // ActivateApp only writes to the log here, where the Facebook SDK sends an app
            // activation event to Facebook.
            Debug.Log("FB.ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            FacebookResult result = new FacebookResult();
            AccessToken token = null;
            if (!IsInitialized)
            {
                result.Error = "FB.Init() must be called before FB.LogInWithReadPermissions";
            }
            else if (FBStandIn.LoginsCancelled)
            {
                result.Cancelled = true;
                result.ResultDictionary = new Dictionary<string, object> { { "cancelled", true } };
            }
            else
            {
                // The local user is signed in at once with no login dialog, where the Facebook SDK
                // shows one for the player to accept or cancel.
                token = FBStandIn.SignIn(permissions);
                result.ResultDictionary = new Dictionary<string, object>
                {
                    { "user_id", token.UserId },
                    { "access_token", token.TokenString },
                    { "granted_permissions", string.Join(",", token.Permissions) }
                };
            }
            Answer(result, callback, () =>
            {
                if (token != null)
                {
                    AccessToken.CurrentAccessToken = token;
                }
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>Graph API: answers "/me" (or "me") with the fields asked ("id", "first_name", "last_name", "name",
        /// "picture"); with no fields, "id" and "name".</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            FacebookResult result = new FacebookResult();
            AccessToken token = AccessToken.CurrentAccessToken;
            string path = query ?? string.Empty;
            string fieldList = null;
            int question = path.IndexOf('?');
            if (question >= 0)
            {
                foreach (string parameter in path.Substring(question + 1).Split('&'))
                {
                    if (parameter.StartsWith("fields=", StringComparison.Ordinal))
                    {
                        fieldList = Uri.UnescapeDataString(parameter.Substring("fields=".Length));
                    }
                }
                path = path.Substring(0, question);
            }
            path = path.Trim('/');

            if (token == null)
            {
                result.Error = "An active access token must be used to query information about the current user.";
            }
            else if (method != HttpMethod.GET || path != "me")
            {
                // Only GET on "me" is answered here, where the Facebook SDK sends any Graph
                // request to Facebook's servers.
                result.Error = "Unsupported " + method + " request: " + query;
            }
            else
            {
                Dictionary<string, object> answer = new Dictionary<string, object>();
                IEnumerable<string> fields = fieldList == null ? new[] { "id", "name" } : SplitFields(fieldList);
                foreach (string field in fields)
                {
                    object value = FBStandIn.UserField(field);
                    if (value == null)
                    {
                        result.Error = "(#100) Tried accessing nonexisting field (" + field + ") on node type (User)";
                        answer = null;
                        break;
                    }
                    answer[field] = value;
                }
                result.ResultDictionary = answer;
            }
            Answer(result, callback, null);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // ShareLink only logs and answers with a new post id, where the Facebook SDK opens a
            // share dialog for the player.
            Debug.Log("FB.ShareLink: " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" " + photoURL);
            FacebookResult result = new FacebookResult();
            result.ResultDictionary = new Dictionary<string, object> { { "postId", FBStandIn.NewPostId() } };
            Answer(result, callback, null);
        }

        /// <summary>Top-level field names of a Graph "fields" list, without their modifiers:
        /// "first_name,picture.type(large)" gives first_name, picture.</summary>
        private static IEnumerable<string> SplitFields(string fieldList)
        {
            List<string> names = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= fieldList.Length; i++)
            {
                char c = i < fieldList.Length ? fieldList[i] : ',';
                if (c == '(' || c == '{')
                {
                    depth++;
                }
                else if (c == ')' || c == '}')
                {
                    depth--;
                }
                else if (c == ',' && depth == 0)
                {
                    string part = fieldList.Substring(start, i - start).Trim();
                    int end = part.IndexOfAny(new[] { '.', '(', '{' });
                    if (end >= 0)
                    {
                        part = part.Substring(0, end);
                    }
                    if (part.Length > 0)
                    {
                        names.Add(part);
                    }
                    start = i + 1;
                }
            }
            return names.Distinct();
        }

        private static void Answer<T>(FacebookResult result, FacebookDelegate<T> callback, Action onArrival) where T : IResult
        {
            if (result.Error != null)
            {
                result.ResultDictionary = new Dictionary<string, object> { { "error", result.Error } };
            }
            result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
            Host.Post(() =>
            {
                if (onArrival != null)
                {
                    onArrival();
                }
                if (callback != null)
                {
                    callback((T)(IResult)result);
                }
            });
        }
    }
}
