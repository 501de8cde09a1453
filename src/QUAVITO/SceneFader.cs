/*
 * Plays full-screen fade animations from one lazily created prefab instance and loads scenes
 * behind a fade-out. Every static call goes through Instance, which instantiates "Prefabs/Scene
 * Fader" from Resources on first use and keeps it across scene loads. Fades use the animator's
 * unscaled time and WaitForSecondsRealtime, so they still run when Time.timeScale is zero. Each
 * load through this class records the scene being left, which FadeOutAndLoadPreviousScene uses to
 * go back.
 */
using UnityEngine;
using System;
using System.Collections;
using QUAVITO;
using UnityEngine.SceneManagement;

namespace QUAVITO
{
    /// <summary>
    /// Class to handle fading between scenes
    /// </summary>
   
	public class SceneFader : MonoBehaviour 
	{
		/// <summary>
		/// Holds the component from the instantiated prefab. It stays null until the first Instance
		/// access.
		/// </summary>
		private static SceneFader instance;
		
		public Animator animator;

		/// <summary>
		/// Stays null until a scene is loaded through this class. After going from A to B it holds
		/// A; going back then stores B, so repeated back calls alternate between the two scenes.
		/// </summary>
		private string previousSceneName;
		
		/// <summary>
		/// Ensure it is created
		/// </summary>
		/// <value>The instance.</value>
		
		private static SceneFader Instance
        {
			get 
			{
				if (instance == null)
				{
					var prefab = Resources.Load<GameObject>("Prefabs/Scene Fader");
					GameObject obj = Instantiate(prefab);
					obj.name = "Scene Fader";

					instance = obj.GetComponent<SceneFader>();
					DontDestroyOnLoad(obj);
				}
				return instance;
			}
		}
        
		
		/// <summary>
		/// Is required to create and fade out current scene on first run
		/// </summary>

		public static void Init()
		{		
			// Snaps straight to the faded-out state with no transition, so a later FadeIn reveals
			// the first scene.
			QuickFadeOut();	
		}

		/// <summary>
		/// Public facing methods
		/// </summary>
		// QUICK FADE

		public static void QuickFadeIn()
		{
			Instance.Internal_QuickFadeIn();
		}
		
		
		public static void QuickFadeOut()
		{
			Instance.Internal_QuickFadeOut();
		}

		// FADE
		
		public static void FadeIn(float delay = 0.0f)
		{
			Instance.StartCoroutine(Instance.InternalFadeIn(null, delay));
		}
		
		public static void FadeOut()
		{
			Instance.StartCoroutine(Instance.InternalFadeOut());
		}
					
		// FADE WITH COMPLETION
		
		public static void FadeInWithCompletion(Action completion, float delay = 0.0f)
		{
			// A null completion is only logged. The fade still runs, exactly like FadeIn.
			if (completion == null)
			{
				Debug.LogError("FadeInWithCompletion() - completion param can't be null, use FadeIn() instead for no completion");
			}
			
			Instance.StartCoroutine(Instance.InternalFadeIn(completion, delay));
		}
		
		public static void FadeOutWithCompletion(Action completion)
		{
			if (completion == null)
			{
				Debug.LogError("FadeOutWithCompletion() - completion param can't be null, use FadeOut() instead for no completion");
			}
			
			Instance.StartCoroutine(Instance.InternalFadeOut(completion));
		}
		
		
		public static void FadeOutAndLoadScene(Enum scene)
		{
			// The scene name comes from the enum member's StringValue attribute, so each member
			// passed here needs one.
			Instance.StartCoroutine(Instance.InternalFadeOutAndLoadScene(scene.GetStringValue())); 
		}
	
		public static void LoadScene(Enum scene)
		{
			Instance.InternalLoadScene(scene.GetStringValue());
		}

		public static bool FadeOutAndLoadPreviousScene()
		{
			if (Instance.previousSceneName != null)
			{
				Instance.StartCoroutine(Instance.InternalFadeOutAndLoadScene(Instance.previousSceneName)); 
				
				return true;
			}
			else
			{
				return false;
			}
		}
		
		public static string PreviousSceneName()
		{
			return Instance.previousSceneName;		
		}
	
		/// <summary>
		/// Internal methods
		/// </summary>
	
	    public void Internal_QuickFadeIn()
		{
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			animator.Play("screen_faded_in");
		}

		public void Internal_QuickFadeOut()
		{
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			animator.Play("screen_faded_out");
		}

		private IEnumerator InternalFadeIn(Action completion, float delay)
		{
			if (delay > 0.0f)
			{
				yield return new WaitForSecondsRealtime(delay);
			}
			
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			animator.Play("screen_fading_in");
			
			if (completion != null)
			{
				// The completion fires 0.5 real seconds after the clip starts, regardless of how
				// long the clip actually lasts.
				yield return new WaitForSecondsRealtime(0.5f);
				completion();
			}
		}
		
		private IEnumerator InternalFadeOut(Action completion = null)
		{			
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			animator.Play("screen_fading_out");
			
			if (completion != null)
			{
				yield return new WaitForSecondsRealtime(0.5f);
				completion();
			}
		}
	
		private IEnumerator InternalFadeOutAndLoadScene(string sceneName)
		{
			animator.updateMode = AnimatorUpdateMode.UnscaledTime;
			animator.Play("screen_fading_out");
		
			// Wait for the fade to finish
			yield return new WaitForSecondsRealtime(0.5f);
			
			// The name is taken after the wait, just before loading, so it is the scene being
			// left.
			previousSceneName = SceneManager.GetActiveScene().name;
			
			// Start loading the scene
			SceneManager.LoadScene(sceneName);	
		}
		
		private void InternalLoadScene(string sceneName)
		{
			// Loads immediately with no fade; the animator keeps whatever state it was in.
			previousSceneName = SceneManager.GetActiveScene().name;
			SceneManager.LoadScene(sceneName);
		}
	}
}
