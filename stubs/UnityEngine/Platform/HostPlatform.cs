// Stand-in for the Unity engine: the host's surface for input, screen, platform and data (Unity has nothing like it).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly List<string> openedURLs = new List<string>();
        static readonly List<string> launchedPackages = new List<string>();
        static string persistentDataPath;

        /// <summary>The folder Application.persistentDataPath names; null means the default
        /// (DARTS_DATA_PATH, else a "Darts" folder in local application data). Changing it drops
        /// PlayerPrefs held in memory, so they are read again from the new folder.</summary>
        public static string PersistentDataPath
        {
            get
            {
                return persistentDataPath;
            }
            set
            {
                if (value != persistentDataPath)
                {
                    persistentDataPath = value;
                    PlayerPrefs.Unload();
                }
            }
        }

        /// <summary>What Application.platform answers (Android unless set).</summary>
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;

        /// <summary>Every URL passed to Application.OpenURL since the last Reset.</summary>
        public static IReadOnlyList<string> OpenedURLs
        {
            get { return openedURLs; }
        }

        /// <summary>Every package started through the Android activity's startActivity since the last Reset.</summary>
        public static IReadOnlyList<string> LaunchedPackages
        {
            get { return launchedPackages; }
        }

        /// <summary>The named button goes down: GetButtonDown for the next frame, GetButton until released.</summary>
        public static void PressButton(string name)
        {
            Input.Press(name);
        }

        /// <summary>The named button goes up: GetButtonUp for the next frame.</summary>
        public static void ReleaseButton(string name)
        {
            Input.Release(name);
        }

        /// <summary>Moves the mouse; a change of buttonDown presses or releases mouse button 0 for the next frame.</summary>
        public static void SetMouse(Vector2 position, bool buttonDown)
        {
            Input.SetMouse(position, buttonDown);
        }

        /// <summary>The touches the next frame sees. After each frame Began and Moved touches become
        /// Stationary and Ended or Canceled ones go away.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        /// <summary>The app is closed: PlayerPrefs are saved, as Unity does on quitting.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        internal static void AddOpenedURL(string url)
        {
            lock (openedURLs)
            {
                openedURLs.Add(url);
            }
        }

        internal static void AddLaunchedPackage(string package)
        {
            lock (launchedPackages)
            {
                launchedPackages.Add(package);
            }
        }

        static partial void ResetInput()
        {
            Input.Clear();
        }

        static partial void ResetData()
        {
            PlayerPrefs.Unload();
            lock (openedURLs)
            {
                openedURLs.Clear();
            }
            lock (launchedPackages)
            {
                launchedPackages.Clear();
            }
            SetScreen(1080, 1920, 440f);
            Platform = RuntimePlatform.Android;
            Application.targetFrameRate = -1;
        }

        static partial void EndInputFrame()
        {
            Input.EndFrame();
        }
    }
}
