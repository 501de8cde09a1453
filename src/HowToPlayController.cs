/*
 * Plays the how-to-play video with an animated instruction overlay, then returns to the carousel
 * scene when the video ends or the finish button is pressed, recording in PlayerPrefs that the
 * tutorial was played. The finish button starts enabled only if that flag was already set, or
 * becomes enabled after a media error.
 */
using UnityEngine;
using QUAVITO;
using QUAVITO.Localisation;
using QUAVITO.DataIO;
using static Bullsi;
using UnityEngine.UI;

public class HowToPlayController : MonoBehaviour {
	private const string TutorialPlayedKey = "HowToPlayController_TutorialPlayed";
	public static bool HasTutorialBeenPlayed {
		// A missing key reads as false, and any stored non-zero value reads as true.
		get { return PlayerPrefs.HasKey (TutorialPlayedKey) && PlayerPrefs.GetInt(TutorialPlayedKey) != 0; }
		set { 
			if (value) {
				PlayerPrefs.SetInt (TutorialPlayedKey, 1);
			} else {
				PlayerPrefs.SetInt (TutorialPlayedKey, 0);
			}
		}
	}

	public MediaPlayerCtrl mediaPlayer;
	public Animator instructionAnimator;
	public Button finishButton;

	private int m_iOrgWidth;
	private int m_iOrgHeight;
	
	void Awake () {
		Application.targetFrameRate = 60;
	}

	void Start () {
		mediaPlayer.OnReady += OnReady;
		mediaPlayer.OnVideoError += OnError;
		mediaPlayer.OnEnd += OnEnd;
		mediaPlayer.OnResize += OnResize;

		Resize ();

		// Enable finish button if tutorial already played
		finishButton.enabled = HasTutorialBeenPlayed;

		SceneFader.FadeIn ();
	}
	
	void Update () {
		// The last screen size is cached so the video is rescaled only when the width or height
		// changes, as on rotation.
		if (m_iOrgWidth != Screen.width) {
			Resize();
		}
		if (m_iOrgHeight != Screen.height) {
			Resize();
		}
	}
	
	private void Resize () {
		m_iOrgWidth = Screen.width;
		m_iOrgHeight = Screen.height;

		// The scale is 20 divided by height/width: on a 1920x1080 screen the ratio is 0.5625 and
		// both axes become about 35.6, while on a 1080x1920 screen the ratio is about 1.78 and
		// they become 11.25.
		float aspectRatio = (float)m_iOrgHeight/(float)m_iOrgWidth;
		mediaPlayer.transform.localScale = new Vector3(20.0f/aspectRatio, 20.0f/aspectRatio, 1.0f);
		mediaPlayer.transform.transform.GetComponent<MediaPlayerCtrl>().Resize ();
	}
	
	private void BeginTutorial () {
		mediaPlayer.Play ();
		instructionAnimator.Play ("how_to_play");
	}

	private void ReturnToCarousel () {
		// The flag is set on both exit paths, so later visits enable the finish button straight
		// away.
		HasTutorialBeenPlayed = true;
		SceneFader.FadeOutAndLoadScene (Scene.Carousel);
	}
	
	public void FinishButtonPushed () {
		ReturnToCarousel ();
	}

	private void OnReady () {
		BeginTutorial ();
	}
	
	private void OnEnd () {
		ReturnToCarousel ();
	}
	
	private void OnResize () {
	}
	
	private void OnError (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) { 
		Debug.LogWarning ("Media player error: " + errorCode);
		// The video will not end the tutorial now, so the finish button must let the player leave.
		finishButton.enabled = true;
	}
}
