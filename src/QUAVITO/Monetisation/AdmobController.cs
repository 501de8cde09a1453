using GoogleMobileAds.Api;
using System;
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Common;
using UnityEngine.Events;

// USAGE:
//	The controller is found in the active scene, or created on first use and kept across scene loads.
//	Ensure the android banner ads ID is set in android_BannerAdUnitID
//	Ensure the android interstitial ads ID is set in android_InterstitialAdUnitID
//  Set IsBannerAdsEnabled to enable or disable banner ads, use the BannerPlacement property to set the placement of the ad
//	Set IsInterstitialAdsEnabled to start loading interstitial ads
//	Call IsReadyToShowInterstitialAdvert() when you want to display an interstitial ad - you can call ShowInterstitialAd() immediately if you wish, it will wait until the ad closes and then
//  call your completion handler, or it will simply call you straight away if the ad isn't available - so a normal flow would be pop up some anticipation work e.g. analyse[....],
//  then relinquish the exit from your popup when the ad is closed.

namespace QUAVITO.Monetisation
{
	public class AdmobController : MonoBehaviour
	{
		#region  SetUp Variables
		
		public static string publisherID;
		public static string android_BannerAdUnitID;
		public static string android_InterstitialAdUnitID;
		public static string iOS_BannerAdUnitID;
		public static string iOS_InterstitialAdUnitID;
	
		private const string InterstitialAdDisplayDateKey = "InterstitialAdDisplayDate";
		/// <summary>
		/// Delay before the first interstitial, counted from the first launch on this device and
		/// stored in PlayerPrefs.
		/// </summary>
		private const float InterstitialAdFirstInterval = 129600.0f;	// 36 hours
		/// <summary>
		/// Minimum gap between one interstitial closing and the next one becoming eligible.
		/// </summary>
		private const float InterstitialAdInterval = 300.0f; // 5 minutes

		#endregion
	
		#region Banner Ad
	
	    private bool isBannerAdsEnabled;
		private BannerView bannerView;
		
		public static bool IsBannerAdsEnabled
		{
			get { return Instance.Internal_IsBannerAdsEnabled; }
			set { Instance.Internal_IsBannerAdsEnabled = value; }
		}

		public static eAdmobBannerPlacement BannerPlacement
		{
			get { return Instance.Internal_BannerPlacement; }
			set { Instance.Internal_BannerPlacement = value; }
		}
		
		public static AdSize BannerADSize
		{
			get { return Instance.Internal_BannerADSize(); }
		}
		
		public static Vector2 BannerPixelSize
		{
			get 
			{ 
				AdSize adsize = BannerADSize;
				// The ad size is in dp and is converted to whole pixels. 50 dp at 320 dpi gives
				// 100 px.
				return new Vector2(ScreenTools.ConvertDPToPixel(adsize.Width), ScreenTools.ConvertDPToPixel(adsize.Height));  
			}
		}
		
		#endregion
		
		#region Interstitial Ads
	
		private bool isInterstitialAdsEnabled;
		private InterstitialAd interstitialAd;
		public InterstitialDelegate InterstitialFinished;
	
		public static bool IsInterstitialAdsEnabled
		{
			get { return Instance.Internal_IsInterstitialAdsEnabled; }
			set { Instance.Internal_IsInterstitialAdsEnabled = value; }
		}
	
		/// <summary>
		/// Find out if ready to show ad - can include waiting on ads to load, etc
		/// </summary>
		/// <returns><c>true</c> if this instance is ready to show interstitial advert; otherwise, <c>false</c>.</returns>
		
		public static bool IsReadyToShowInterstitialAdvert()
		{	
			return Instance.Internal_IsReadyToShowInterstitialAdvert();
		}
	
		/// <summary>
		/// Shows the interstitial ad. One will be loaded for duration. You can call this even if not ready to show, the closer will simply call your completion straight away; or you can call IsReadyToShowInterstitialAdvert()
		/// </summary>

		public static void ShowInterstitialAd(InterstitialDelegate completion)
		{
			Instance.Internal_ShowInterstitialAd(completion);
		}
		
		public static bool IsShowingInterstitialAd()
		{
			return Instance.interstitialMsg == eInterstitialMsg.Opened;
		}
		
		#endregion
		
		#region Private interface

		private static AdmobController instance;

		/// <summary>
		/// Prefers a controller already in the scene. Otherwise it creates one that persists across
		/// scene loads.
		/// </summary>
		private static AdmobController Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<AdmobController>();

					if (instance == null)
					{
						GameObject obj = new GameObject("AdmobController");
						instance = obj.AddComponent<AdmobController>();
						DontDestroyOnLoad(obj);
					}
				}
				return instance;
			}
		}

		private void Awake()
		{
			// The key is written only once, so the 36-hour first delay runs from first install
			// rather than from each launch.
			if (!PlayerPrefs.HasKey(InterstitialAdDisplayDateKey))
			{
				Debug.Log("Setting interstitial first display date");
				InterstitialAdDisplayDate = DateTime.Now.AddSeconds(InterstitialAdFirstInterval);
			}
		}
	
		private string BannerAdUnitID
		{
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? iOS_BannerAdUnitID : android_BannerAdUnitID; }
		}

		private string InterstitialAdUnitID
		{
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? iOS_InterstitialAdUnitID : android_InterstitialAdUnitID; }
		}
		
		private string[] TestDeviceIDs
		{
			get
			{
				// Requests from these devices are marked as test devices.
				return new string[] { "SIMULATOR", "65AA21FD633E7F3E5FE43845DE78F6CC", "7525C7B7556696F61D2A3743E58CAFB8", "00B1417EC4209CE33CB5242AA55FCEDF" };
			}
		}
		
		private AdRequest CreateAdRequest()
		{
			AdRequest.Builder builder = new AdRequest.Builder();

			foreach (string identifier in TestDeviceIDs)
			{
				builder.AddTestDevice(identifier);
			}

			return builder.Build();
		}

		#region Banner internals
		
		[SerializeField]
		private eAdmobBannerPlacement bannerPlacement = eAdmobBannerPlacement.Hidden;
		
		private bool Internal_IsBannerAdsEnabled
		{
			get { return isBannerAdsEnabled;}
			
			set
			{
				// Ignores repeated sets of the same value, so the banner is not rebuilt
				// needlessly.
				if (value == isBannerAdsEnabled) {return;}

				isBannerAdsEnabled = value;
			
				if (isBannerAdsEnabled)
				{
					CreateBannerView();
				}
				else
				{
					DestroyBannerView();
				}
				
				// Re-applies the stored placement. This hides the banner if placement is Hidden
				// and notifies every layout adjuster of the change.
				Internal_BannerPlacement = bannerPlacement;
			}
		}                                                                            
	
		private eAdmobBannerPlacement Internal_BannerPlacement 
		{
			get { return bannerPlacement; }
			set 
			{
				eAdmobBannerPlacement prevPlacement = bannerPlacement;

				// The placement is stored even while banners are off, so it takes effect when they
				// are next enabled.
				bannerPlacement = value;
				
				// With banners off or none made, only the adjusters below are told.
				if (isBannerAdsEnabled && bannerView != null)
				{
					switch (bannerPlacement)
					{
						case eAdmobBannerPlacement.Hidden:
							bannerView.Hide();
							break;
						
						case eAdmobBannerPlacement.Top:
						case eAdmobBannerPlacement.Bottom:
							if (bannerPlacement != prevPlacement)
							{
								DestroyBannerView();
								CreateBannerView();	// Changing the placement at run time requires a recreate - unity admob doesnt support changing a live banner view								
							}
							break;
					}
				}
				
				
				// Every adjuster in the scene re-layouts after any placement change, and after
				// banners are turned on or off.
				var layoutAdjusters = FindObjectsOfType<AdmobBannerLayoutAdjuster>();
				
				foreach (var adjuster in layoutAdjusters)
				{
					adjuster.OnAdmobBannerStateChanged();
				}
			}
		}
		
		private void CreateBannerView()
		{
			if (bannerView != null) {return;}
			
			AdPosition adPosition = AdPosition.Top; // Note this initialisation simply to stop the compiler throwing a paddy about variable not being initialised - in fact, no initialisation is required as switch health check will ensure none arise below
			
			switch (bannerPlacement)
			{
				case eAdmobBannerPlacement.Top: 
				// A Hidden banner is created at the top. The later placement pass then hides it.
				case eAdmobBannerPlacement.Hidden: 
					adPosition = AdPosition.Top;
					break;
				
				case eAdmobBannerPlacement.Bottom:
					adPosition = AdPosition.Bottom;
					break;
			}
			
			bannerView = new BannerView(BannerAdUnitID, Internal_BannerADSize(), adPosition);
			
			bannerView.OnAdLoaded += this.BannerAdLoaded;
			bannerView.OnAdFailedToLoad += this.BannerAdFailedToLoad;
			bannerView.OnAdOpening += this.BannerAdOpening;
			bannerView.OnAdClosed += this.BannerAdClosed;
			bannerView.OnAdLeavingApplication += this.BannerAdLeavingApplication;
			
			bannerView.LoadAd(CreateAdRequest());	
		}
	
		private void DestroyBannerView()
		{
			if (bannerView == null) {return;}
			
			bannerView.Hide();
			bannerView.Destroy();
			bannerView = null;
		}
		
		
		private AdSize Internal_BannerADSize()
		{
			// Screens 5.5 inches or more along their long side get a 90 dp tall banner. Smaller
			// screens get 50 dp in portrait and 32 dp in landscape.
			if (ScreenTools.PhysicalHeightInInches() >= 5.5f) // Many widescreen android devices
			{
				if (Screen.width < Screen.height) 
				{
					// The width is the short side in dp, so the banner spans the screen in
					// portrait. For example, 1080 px at 480 dpi gives 360 dp.
					return new AdSize(Mathf.FloorToInt(ScreenTools.PixelToDP * Screen.width), 90);
				}
				else
				{
					return new AdSize(Mathf.FloorToInt(ScreenTools.PixelToDP * Screen.height), 90);
				}
			}
			else 
			{
				if (Screen.width < Screen.height) 
				{
					return new AdSize(Mathf.FloorToInt(ScreenTools.PixelToDP * Screen.width), 50);
				}
				else
				{
					return new AdSize(Mathf.FloorToInt(ScreenTools.PixelToDP * Screen.height), 32);
				}
			}
		}
		
		
		#region BANNER ADMOB CALLBACKS
		
		void BannerAdLoaded(object sender, EventArgs args)
		{
		}
		
		void BannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.LogError("BannerAdFailedToLoad: " + args.Message);
		}
		
		void BannerAdOpening(object sender, EventArgs args)
		{
		}
		
		void BannerAdClosed(object sender, EventArgs args)
		{
		}
		
		void BannerAdLeavingApplication(object sender, EventArgs args)
		{
		}
		#endregion
		
		#endregion

		#region Interstitial internals
	
		private bool Internal_IsInterstitialAdsEnabled
		{
			get { return isInterstitialAdsEnabled; }
			set
			{
				if (isInterstitialAdsEnabled == value) {return;}
				
				isInterstitialAdsEnabled = value;
							
				// The message-polling coroutine starts each time ads are enabled. It ends on its
				// own once they are disabled.
				if (isInterstitialAdsEnabled)
				{
					LoadInterstitialAd();
					StartCoroutine(ProcessInterstitialMsgs());
				}
				else
				{
					UnloadInterstitialAd();
				}
			}
		}
	
		private bool Internal_IsReadyToShowInterstitialAdvert()
		{
			if (!Internal_IsInterstitialAdsEnabled) {return false;}
			
			// First time call when ads have been enabled
			
			if (interstitialAd == null)
			{
				Debug.LogWarning("IsReadyToShowInterstitialAdvert - ad not loaded yet, attempting to load one now");
				LoadInterstitialAd();	
				return false;
			}
			
			// The ad is not ready until the stored display date has passed, whether that is the
			// first 36-hour delay or the 5-minute gap.
			if (DateTime.Now.CompareTo(InterstitialAdDisplayDate) < 0) {return false;}

			return interstitialAd.IsLoaded();
		}
		
		
		private void Internal_ShowInterstitialAd(InterstitialDelegate completion)
		{
			// When no ad can be shown, the completion runs immediately and is then cleared, so
			// callers can always rely on it firing.
			InterstitialFinished = completion;
					
			if (!Internal_IsReadyToShowInterstitialAdvert())
			{
				if (InterstitialFinished != null)
				{
					InterstitialFinished();
				}
				InterstitialFinished = null;
				return;
			}

			// The message is set to Opened before Show, so IsShowingInterstitialAd reports true
			// from the start.
			SetInterstitalMsgThreadSafe(eInterstitialMsg.Opened);
			interstitialAd.Show();
		}
		
		private enum eInterstitialMsg
		{
			FailedToLoad,
			Opened,
			Closed,
			Nothing
		}
			
		/// <summary>
		/// AdMob callbacks write this field. The coroutine reads it on the main thread and acts on
		/// it.
		/// </summary>
		private eInterstitialMsg interstitialMsg = eInterstitialMsg.Nothing;
		private object setMsgLockObject = new object();
		
		private void SetInterstitalMsgThreadSafe(eInterstitialMsg msg)
		{
			lock(setMsgLockObject)
			{
				interstitialMsg = msg;
			}
		}

		// Unity events are on the main thread; Admob events are not. This method is used to prevent any direct 
		// operations on Unity data from occurring asynchronously to the Unity event queue

		private IEnumerator ProcessInterstitialMsgs()
		{	
			while (Internal_IsInterstitialAdsEnabled)
			{
				// The message is polled every 0.1 s of real time, so the completion can run up to
				// 0.1 s after the ad closes.
				switch (interstitialMsg)
				{
					case eInterstitialMsg.FailedToLoad:
						SetInterstitalMsgThreadSafe(eInterstitialMsg.Nothing);
						// A failed ad is discarded. The next readiness check then starts a fresh
						// load.
						UnloadInterstitialAd();
						break;
					
					case eInterstitialMsg.Opened:
						break;
						
					case eInterstitialMsg.Closed:
						SetInterstitalMsgThreadSafe(eInterstitialMsg.Nothing);

						// The completion runs once and is cleared, so a later close cannot call it
						// again.
						if (InterstitialFinished != null)
						{
							InterstitialFinished();
							InterstitialFinished = null;
						}
						
						// Should be presented again in interval time
						InterstitialAdDisplayDate = DateTime.Now.AddSeconds(InterstitialAdInterval); 
						
						// An interstitial object is used for only one show, so a fresh one is
						// created for the next show.
						UnloadInterstitialAd();	// need to load a new one for duration

						if (Internal_IsInterstitialAdsEnabled)	
						{
							LoadInterstitialAd();
						}
						
						break;

					case eInterstitialMsg.Nothing:
						break;
				}
				
				yield return new WaitForSecondsRealtime(0.1f);
			}
		}
		
		private void LoadInterstitialAd()
		{
			// Only one interstitial object exists at a time.
			if (interstitialAd != null) {return;}
			
			interstitialAd = new InterstitialAd(InterstitialAdUnitID);
			
			interstitialAd.OnAdLoaded += this.InterstitialAdLoaded;
			interstitialAd.OnAdFailedToLoad += this.InterstitialAdFailedToLoad;
			interstitialAd.OnAdOpening += this.InterstitialAdOpening;
			interstitialAd.OnAdClosed += this.InterstitialAdClosed;
			interstitialAd.OnAdLeavingApplication += this.InterstitialAdLeavingApplication;
			
			interstitialAd.LoadAd(CreateAdRequest());
		}
		
		private void UnloadInterstitialAd()
		{
			if (interstitialAd == null) {return;}
			
			interstitialAd.Destroy();
		 	interstitialAd = null;
		}
		
		public delegate void InterstitialDelegate();
		
		/// <summary>
		/// Stored as the string form of DateTime.ToBinary. For example, the 64-bit value is written
		/// as decimal text and read back through Convert.ToInt64.
		/// </summary>
		private DateTime InterstitialAdDisplayDate
		{
			get
			{
				// Read out the display date from prefs as string date
				string prefDateString = PlayerPrefs.GetString(InterstitialAdDisplayDateKey);

				long prefReadDate = Convert.ToInt64(prefDateString);

				return DateTime.FromBinary(prefReadDate);
			}

			set
			{
				// Write out as string date
				PlayerPrefs.SetString(InterstitialAdDisplayDateKey, value.ToBinary().ToString());
				// Saved at once, so the schedule survives if the app is killed.
				PlayerPrefs.Save();
			}
		}
		

		#region INTERSTITIAL ADMOB CALLBACKS
		
		void InterstitialAdLoaded(object sender, EventArgs args)
		{
		}
		
		void InterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.LogError("InterstitialAdFailedToLoad: " + args.Message);
			// Only the message is set here, because this callback may run off the main thread. The
			// coroutine does the cleanup.
			SetInterstitalMsgThreadSafe(eInterstitialMsg.FailedToLoad);
		}
		
		void InterstitialAdOpening(object sender, EventArgs args)
		{}
		
		void InterstitialAdClosing(object sender, EventArgs args)
		{
		}
		
		void InterstitialAdClosed(object sender, System.EventArgs args)
		{
			// Only the message is set here. The coroutine then runs the completion and reschedules
			// the next ad on the main thread.
			SetInterstitalMsgThreadSafe(eInterstitialMsg.Closed);
		}
		
		void InterstitialAdLeavingApplication(object sender, System.EventArgs args)
		{
		}
		#endregion

		#endregion
		#endregion
	}
}
