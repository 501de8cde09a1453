using UnityEngine;
using System;
using System.Collections;

namespace QUAVITO.DataIO
{
	/// <summary>
	/// Downloads in the background on a runner object that survives scene loads, and hands the
	/// result back when it has arrived.
	/// </summary>
	public class BackgroundLoader : MonoBehaviour
	{
		/// <summary>
		/// Downloads the image at url and passes its texture to onLoaded; a failed download is logged
		/// and onLoaded is not called.
		/// </summary>
		public static void LoadImageURL(string url, Action<Texture2D> onLoaded)
		{
			BackgroundLoader loader = new GameObject("BackgroundLoader").AddComponent<BackgroundLoader>();
			DontDestroyOnLoad(loader.gameObject);
			loader.StartCoroutine(loader.DownloadImage(url, onLoaded));
		}

		IEnumerator DownloadImage(string url, Action<Texture2D> onLoaded)
		{
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
				onLoaded(www.texture);
			else
				Debug.LogWarning("Image download failed: " + url + " " + www.error);
			Destroy(gameObject);
		}
	}
}
