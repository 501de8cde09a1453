using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUAVITO;
using QUAVITO.DataIO;
using QUAVITO.Localisation;
using QUAVITO.Monetisation;
using Prime31;
using static Bullsi;
using Facebook.Unity;

public class LoadingAppController : MonoBehaviour {
	public Scene nextScene;
	
	private bool initComplete = false;

	void Awake () {
		Application.targetFrameRate = 60;
		LocalisationConfigurator.SetLanguageFromSystemLanguage ();
		SceneFader.Init ();
	}
	
	void Start () {
		AdmobController.publisherID = "ADMOB_PUBLISHER_ID";
		AdmobController.android_BannerAdUnitID = "ADMOB_ANDROID_BANNER_AD_UNIT_ID";
		AdmobController.android_InterstitialAdUnitID = "ADMOB_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		AdmobController.iOS_BannerAdUnitID = "ADMOB_IOS_BANNER_AD_UNIT_ID";
		AdmobController.iOS_InterstitialAdUnitID = "ADMOB_IOS_INTERSTITIAL_AD_UNIT_ID";

		// Enable ads unless already purchased
		if (!InAppPurchaseManager.IsProductPurchased ("com.veltelio.darts.remove_adverts")) {
			AdmobController.BannerPlacement = eAdmobBannerPlacement.Hidden;
			AdmobController.IsBannerAdsEnabled = true;
			AdmobController.IsInterstitialAdsEnabled = true;
		}

		// Initialise google play
		GoogleIAB.init("GOOGLE_PLAY_PUBLIC_KEY");

		// Initialise DeltaDNA
		string environmentKey = "DELTADNA_ENVIRONMENT_KEY";
		string collectURL = "https://collect-placeholder.deltadna.net/collect/api";
		string engageURL  = "https://engage-placeholder.deltadna.net";
		DeltaDNA.DDNA.Instance.ClientVersion = Application.version;
		DeltaDNA.DDNA.Instance.StartSDK(environmentKey, collectURL, engageURL);

		// Init PlayFab SDKs
		PlayFabCoinsValidator.Init();
		PlayFabLoginManager.Init("PLAYFAB_TITLE_ID");

		// Init Supersonic, whose rewarded videos and offer wall pay coins through the validator
		SupersonicAssistant.Init(PritelioTools.supersonic_appID);

		// Init rest of the services
		InitDelegate fbInitDelegate = delegate () {
			FB.ActivateApp();
			PlayFabLoginManager.AutoLogin (delegate(bool success) {
				this.initComplete = true;
			});
		};
		// Facebook may be initialised already, for example when this scene loads again, so it is
		// not initialised twice.
		if (FB.IsInitialized) {
			fbInitDelegate();
		}
		else {
			FB.Init(fbInitDelegate);
		}

		SceneFader.FadeIn ();
	}

	void OnEnable () {
		// Listen to all impossible-to-miss events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}
	
	void OnDisable () {
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}

	void OnDestroy () {
		// The banner stays hidden during loading and moves to the bottom once this scene is left.
		AdmobController.BannerPlacement = eAdmobBannerPlacement.Bottom;
	}

	/// <summary>
	/// Called at the end of the intro animation; the scene changes only once both it and
	/// initialisation have finished.
	/// </summary>
	public void OnAnimationFinished() {
		// Wait for everything to init before continuing to the next scene
		StartCoroutine (WaitForInitToComplete ());
	}
	
	private IEnumerator WaitForInitToComplete () {
		while (initComplete == false) {
			yield return new WaitForSeconds (0.1f);
		}
		
		bool isLaunchingAutoSaveGame = false;
		// An autosaved tournament can only be resumed while logged in.
		if (PlayFabLoginManager.IsLoggedIn) {
			// Needs to be online
			
			// Relaunch last autosaved tournament if any
			OnlineProgression progress = ProfileManager.currentProfile.progress as OnlineProgression;
			if (progress != null) {
				TournamentConfig tournamentConfig = progress.currentAutosaveTournament().LoadConfig ();
				if (tournamentConfig != null) {
					TournamentController tc = TournamentController.CreateInstance(tournamentConfig);
					tc.LaunchSavedTournament (progress.currentAutosaveTournamentState ());
					isLaunchingAutoSaveGame = true;
				}
			}
		}
		
		// A resumed tournament loads its own scene, so nextScene is loaded only when nothing was
		// resumed.
		if (isLaunchingAutoSaveGame == false) {
			SceneFader.FadeOutAndLoadScene(nextScene);
		}
	}
	
	// Called when billing is supported
	private void billingSupportedEvent() {
		Debug.Log( "Billing supported" );
	}
	
	// Called when billing is not supported
	private void billingNotSupportedEvent( string error ) {
		Debug.Log( "Billing not supported: " + error );
	}
}
