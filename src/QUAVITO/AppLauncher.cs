using UnityEngine;

namespace QUAVITO
{
	/// <summary>
	/// Finds and opens other apps on the device by their bundle ID. The engine gives no way to look
	/// up another app here, so none is ever found installed, and callers offer its store link instead.
	/// </summary>
	public static class AppLauncher
	{
		public static bool IsAppInstalled(string bundleID)
		{
			return false;
		}

		public static void LaunchApp(string bundleID)
		{
			Debug.LogWarning("AppLauncher: no app '" + bundleID + "' to launch");
		}
	}
}
