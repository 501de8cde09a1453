// Stand-in for the Unity engine: the application, the platform it runs on and its data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Environment variable naming the folder for persistentDataPath.</summary>
        internal const string DataPathVariable = "DARTS_DATA_PATH";

        public static int targetFrameRate { get; set; } = -1;

        public static string version
        {
            get { return "1.0"; }
        }

        public static string productName
        {
            get { return "Darts"; }
        }

        public static string unityVersion
        {
            get { return "2017.4.40f1"; }
        }

        public static RuntimePlatform platform
        {
            get { return Host.Platform; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>Host.PersistentDataPath when set; else the folder named by DARTS_DATA_PATH;
        /// else a "Darts" folder in the user's local application-data folder. Created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Host.PersistentDataPath;
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.GetEnvironmentVariable(DataPathVariable);
                }
                if (string.IsNullOrEmpty(path))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    path = Path.Combine(local, "Darts");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Writes the URL to the log and keeps it in Host.OpenedURLs.</summary>
        public static void OpenURL(string url)
        {
            Host.AddOpenedURL(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Writes to the log and saves PlayerPrefs, as Unity does on quitting; the host keeps running.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        tvOS = 31
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }
}
