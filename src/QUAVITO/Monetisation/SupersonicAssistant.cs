/*
 * Creates one persistent object that starts the Supersonic SDK for rewarded video and offerwall,
 * and sends earned coin amounts to PlayFabCoinsValidator. Init builds the object once with the app
 * key, and Start configures and starts the SDK agent. SDK events are subscribed only while the
 * component is enabled. Update asks for offerwall credits every PollingInterval seconds, with an
 * earlier request after resuming or after closing the offerwall; the credits then arrive through
 * OnOfferwallAdCreditedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUAVITO.Monetisation;

namespace QUAVITO.Monetisation
{
	public class SupersonicAssistant : MonoBehaviour
	{
		private const float PollingInterval = 300; // 5 mins - 300 seconds
		private float nextPollTime;
		
		/// <summary>
		/// Stored statically by Init before the component's Start reads it.
		/// </summary>
		private static string appKey;
		
		private static SupersonicAssistant Instance
		{
			get
			{
				return instance;
			}
		}

		private static SupersonicAssistant instance;

		public static void Init(string newAppKey)
		{
			// Later calls are ignored, including ones with a different key.
			if(instance != null) 
			{
				return;
			}

			appKey = newAppKey;

			//create supersonic native agent
			var go = new GameObject("Supersonic Assistant");
			instance = go.AddComponent<SupersonicAssistant>();
			go.AddComponent<SupersonicEvents>();
			// Keeps the agent and its event subscriptions alive across scene loads.
			DontDestroyOnLoad(go);
		}

		// initialisation

		private void Start()
		{
			SupersonicConfig.Instance.setClientSideCallbacks(true);

			Supersonic.Agent.start();
			Supersonic.Agent.shouldTrackNetworkState(true);

			// Both products use the device's unique identifier as the user id.
			Supersonic.Agent.initRewardedVideo(appKey, SystemInfo.deviceUniqueIdentifier);
			Supersonic.Agent.initOfferwall(appKey, SystemInfo.deviceUniqueIdentifier);

			PollForOfferwallCredits();
		}

		private void OnEnable()
		{
			// rewarded videos
			SupersonicEvents.onRewardedVideoInitSuccessEvent += OnRewardedVideoInitSuccessEvent;
			SupersonicEvents.onRewardedVideoInitFailEvent += OnRewardedVideoInitFailEvent;
			SupersonicEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpenedEvent;
			SupersonicEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedEvent;
			SupersonicEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedEvent;

			//offerwall
			SupersonicEvents.onOfferwallInitSuccessEvent += OnOfferwallInitSuccessEvent;
			SupersonicEvents.onOfferwallInitFailEvent += OnOfferwallInitFailEvent;
			SupersonicEvents.onOfferwallOpenedEvent += OnOfferwallOpenedEvent;
			SupersonicEvents.onOfferwallClosedEvent += OnOfferwallClosedEvent;
			SupersonicEvents.onOfferwallShowFailEvent += OnOfferwallShowFailEvent;
			SupersonicEvents.onOfferwallAdCreditedEvent += OnOfferwallAdCreditedEvent;
			SupersonicEvents.onGetOfferwallCreditsFailEvent += OnGetOfferwallCreditsFailEvent;
		}

		private void OnDisable()
		{
			// rewarded videos
			SupersonicEvents.onRewardedVideoInitSuccessEvent -= OnRewardedVideoInitSuccessEvent;
			SupersonicEvents.onRewardedVideoInitFailEvent -= OnRewardedVideoInitFailEvent;
			SupersonicEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpenedEvent;
			SupersonicEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewardedEvent;
			SupersonicEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosedEvent;

			//offerwall
			SupersonicEvents.onOfferwallInitSuccessEvent -= OnOfferwallInitSuccessEvent;
			SupersonicEvents.onOfferwallInitFailEvent -= OnOfferwallInitFailEvent;
			SupersonicEvents.onOfferwallOpenedEvent -= OnOfferwallOpenedEvent;
			SupersonicEvents.onOfferwallClosedEvent -= OnOfferwallClosedEvent;
			SupersonicEvents.onOfferwallShowFailEvent -= OnOfferwallShowFailEvent;
			SupersonicEvents.onOfferwallAdCreditedEvent -= OnOfferwallAdCreditedEvent;
			SupersonicEvents.onGetOfferwallCreditsFailEvent -= OnGetOfferwallCreditsFailEvent;
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			Debug.Log("OnApplicationPause: " + pauseStatus);

			if(pauseStatus)
			{
				// Pause and resume are forwarded so the SDK follows the app lifecycle; resuming
				// also schedules a credit poll.
				Supersonic.Agent.onPause();
			}
			else
			{
				Supersonic.Agent.onResume();

				PollForOfferwallCredits();
			}
		}

		private void Update()
		{
			// nextPollTime starts at zero, so the first Update where Time.time is above zero
			// polls; after a poll at t = 10, the next one is at t = 310.
			if(nextPollTime < Time.time)
			{
				Supersonic.Agent.getOfferwallCredits();

				nextPollTime = Time.time + PollingInterval;
			}
		}

		private void PollForOfferwallCredits()
		{
			// Setting the time to now makes Update poll on a later frame, once Time.time has moved
			// past it, and restarts the 300-second cycle.
			nextPollTime = Time.time;
		}

		// rewarded videos
		
		private void OnRewardedVideoInitSuccessEvent() 
		{
		}

		private void OnRewardedVideoInitFailEvent(SupersonicError error) 
		{
			Debug.LogError("SuperSonic, Init rewarded video error " +  error.getDescription());
		}

		private void OnRewardedVideoAdOpenedEvent() 
		{
		}

		private void OnRewardedVideoAdRewardedEvent(SupersonicPlacement placement) 
		{
			// The placement's reward amount is passed with the "CO" currency code.
			PlayFabCoinsValidator.ValidateRewardedVideoCoins("CO", placement.getRewardAmount());
		}

		private void OnRewardedVideoAdClosedEvent() 
		{
		}

		// offer wall

		private void OnOfferwallInitSuccessEvent()
		{
		}

		private void OnOfferwallInitFailEvent(SupersonicError error)
		{
			Debug.LogError("SuperSonic, OfferwallInitFailEvent, error: " + error);
		}

		private void OnOfferwallOpenedEvent()
		{
		}

		private void OnOfferwallShowFailEvent(SupersonicError error)
		{
			Debug.LogError("SuperSonic, OfferwallShowFailEvent, error: " + error);
		}

		/// <summary>
		/// Closing the offerwall triggers a poll so its credits are requested soon after.
		/// </summary>
		private void OnOfferwallClosedEvent()
		{
			PollForOfferwallCredits();
		}

		private void OnOfferwallAdCreditedEvent(Dictionary<string,object> dict) 
		{
			int credits = 0;
			// A value that is not a string becomes null and fails the parse, which logs an error
			// and credits nothing.
			if(!int.TryParse(dict["credits"] as String, out credits))
			{
				Debug.LogError("Failed to parse 'credits' string for offerwall reward");
				return;
			}

			// Zero or negative credits are ignored.
			if(credits > 0)
			{
				PlayFabCoinsValidator.ValidateOfferWallCoins("CO", credits);
			}
		}

		private void OnGetOfferwallCreditsFailEvent(SupersonicError error)
		{
			Debug.LogWarning("SuperSonic, OfferwallShowFailEvent, error: " + error);
		}
	}
}
