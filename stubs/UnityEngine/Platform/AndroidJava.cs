// Stand-in for the Unity engine: its bridge to Android's Java classes, just the calls that find and start
// another app. The installed apps are the package names in the environment variable ANDROID_STANDIN_PACKAGES
// (comma-separated; none by default); a started app is logged and kept in Host.LaunchedPackages.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // The package an intent launches; null for the activity and its package manager.
        readonly string package;

        internal AndroidJavaObject(string package)
        {
            this.package = package;
        }

        /// <summary>getPackageManager; getLaunchIntentForPackage(name), null when the package is not installed.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            object result = null;
            if (methodName == "getPackageManager")
            {
                result = new AndroidJavaObject(null);
            }
            else if (methodName == "getLaunchIntentForPackage" && Array.IndexOf(InstalledPackages(), (string)args[0]) >= 0)
            {
                result = new AndroidJavaObject((string)args[0]);
            }
            return (T)result;
        }

        /// <summary>startActivity(intent): the intent's package is logged and kept in Host.LaunchedPackages.</summary>
        public void Call(string methodName, params object[] args)
        {
            string launched = ((AndroidJavaObject)args[0]).package;
            Host.AddLaunchedPackage(launched);
            Debug.Log("startActivity: " + launched);
        }

        static string[] InstalledPackages()
        {
            string text = Environment.GetEnvironmentVariable("ANDROID_STANDIN_PACKAGES") ?? "";
            return text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
        }

        /// <summary>UnityPlayer.currentActivity: the game's activity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(null);
        }
    }
}
