using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

namespace QUAVITO.DataIO
{
	/// <summary>
	/// Loads a UI object kept in a scene of its own ("Mobile_UIObject_…"): the scene is loaded on top
	/// of the current one, its root object is moved into the active scene and handed to the caller,
	/// and the emptied scene is unloaded.
	/// </summary>
	public class AuxObjectLoader : MonoBehaviour
	{
		public static void LoadObject(string sceneName, Action<GameObject> onLoaded)
		{
			AuxObjectLoader loader = new GameObject("AuxObjectLoader").AddComponent<AuxObjectLoader>();
			DontDestroyOnLoad(loader.gameObject);
			loader.StartCoroutine(loader.Load(sceneName, onLoaded));
		}

		IEnumerator Load(string sceneName, Action<GameObject> onLoaded)
		{
			yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
			Scene scene = SceneManager.GetSceneByName(sceneName);
			GameObject[] roots = scene.GetRootGameObjects();
			foreach (GameObject root in roots)
				SceneManager.MoveGameObjectToScene(root, SceneManager.GetActiveScene());
			SceneManager.UnloadSceneAsync(scene);
			if (roots.Length > 0)
				onLoaded(roots[0]);
			else
				Debug.LogError("UI object scene has no object: " + sceneName);
			Destroy(gameObject);
		}
	}
}
