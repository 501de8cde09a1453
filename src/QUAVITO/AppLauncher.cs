using UnityEngine;

namespace QUAVITO
{
	/// <summary>
	/// Finds and opens other apps on the device by their bundle ID, through the Android activity's
	/// package manager: an app is installed when it has a launch intent, and is opened by starting it.
	/// </summary>
	public static class AppLauncher
	{
		public static bool IsAppInstalled(string bundleID)
		{
			return LaunchIntent(CurrentActivity(), bundleID) != null;
		}

		public static void LaunchApp(string bundleID)
		{
			AndroidJavaObject activity = CurrentActivity();
			activity.Call("startActivity", LaunchIntent(activity, bundleID));
		}

		static AndroidJavaObject CurrentActivity()
		{
			return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		}

		static AndroidJavaObject LaunchIntent(AndroidJavaObject activity, string bundleID)
		{
			return activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
		}
	}
}
