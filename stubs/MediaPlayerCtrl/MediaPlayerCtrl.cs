// Stand-in for the MediaPlayerCtrl video plug-in: a clip that is ready on a later frame and ends after its length in simulated real time.
using System;
using System.Globalization;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
        MEDIA_ERROR_IO = -1004,
        MEDIA_ERROR_MALFORMED = -1007,
        MEDIA_ERROR_TIMED_OUT = -110,
        MEDIA_ERROR_UNSUPPORTED = -1010,
        MEDIA_ERROR_SERVER_DIED = 100,
        MEDIA_ERROR_UNKNOWN = 1
    }

    public delegate void VideoReady();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
    public delegate void VideoEnd();
    public delegate void VideoResize();

    /// <summary>The clip the plug-in loads when it starts.</summary>
    public string m_strFileName;

    public VideoReady OnReady;
    public VideoError OnVideoError;
    public VideoEnd OnEnd;
    public VideoResize OnResize;

    private bool loaded;
    private int playCount;

    private void Start()
    {
        if (!loaded)
        {
            Load(m_strFileName);
        }
    }

    /// <summary>Loads the clip; OnReady comes on a later frame.</summary>
    public void Load(string fileName)
    {
        m_strFileName = fileName;
        loaded = true;
        Host.Post(() =>
        {
            if (this != null && OnReady != null)
            {
                OnReady();
            }
        });
    }

    /// <summary>Plays the clip; OnEnd comes after its length (MEDIAPLAYER_STANDIN_SECONDS, default 3) in real time.</summary>
    public void Play()
    {
        if (!loaded)
        {
            Load(m_strFileName);
        }
        int play = ++playCount;
        Host.Post(() =>
        {
            if (this != null && play == playCount && OnEnd != null)
            {
                OnEnd();
            }
        }, ClipSeconds());
    }

    public void Resize()
    {
    }

    private static float ClipSeconds()
    {
        float seconds;
        string text = Environment.GetEnvironmentVariable("MEDIAPLAYER_STANDIN_SECONDS");
        if (text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f)
        {
            return seconds;
        }
        return 3f;
    }
}
