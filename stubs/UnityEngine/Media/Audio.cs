// Stand-in for the Unity engine: audio clips and sources (no sound; playing lasts the clip's length).

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float length_;

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return length_; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length_ = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    /// <summary>isPlaying is true from Play until the clip's length has passed on the real-time
    /// clock (or for ever when looping), or until Stop or Pause.</summary>
    public class AudioSource : Behaviour, IEngineUpdate
    {
        bool playing;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Starts the clip from the beginning.</summary>
        public void Play()
        {
            time = 0f;
            playing = clip != null;
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>Fire and forget: does not change clip or isPlaying.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }

        void IEngineUpdate.EngineUpdate()
        {
            if (!playing)
            {
                return;
            }
            if (clip == null)
            {
                playing = false;
                return;
            }
            time += Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    playing = false;
                    time = 0f;
                }
            }
        }
    }
}
