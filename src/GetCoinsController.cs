/*
 * Runs the get-coins screen: two busy panels, a rewarded video and an offer wall shown through the
 * Supersonic agent, and purchase cells cloned from a hidden template. When the screen starts, and
 * whenever the app resumes from pause, an online profile is asked to refresh its balance. The ad
 * event handlers are attached in OnEnable and detached in OnDisable, so they only run while the
 * screen is enabled. Pressing either ad cell opens the ad only once the fade-out has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using static Bullsi;
using QUAVITO;

public class GetCoinsController : MonoBehaviour {
	// Constants
	const string NoNetworkMsg = "No Network Connection";

	// public
	public GameObject busyPanel;
	public Text busyLabel;
	public GameObject purchaseBusyPanel;
	public Text purchaseBusyLabel;

	public GameObject rewardedVideoCell;
	public GameObject offerWallCell;

	// private
	private List<GetCoinsCell> purchaseCells;

	// template items, will be instantiated in code
	public GetCoinsCell templatePurchaseCell;

	// Use this for initialization
	void Awake() {
		purchaseCells = new List<GetCoinsCell>();
		// The template stays inactive, so it is never shown itself and is only copied.
		templatePurchaseCell.gameObject.SetActive(false);
	}
	
	void Start () {
		HidePurchaseBusyPanel();

		var onlineProfile = ProfileManager.currentProfile as OnlineProfile;
		if (onlineProfile != null) {
			onlineProfile.RefreshBalance();
		}
	}

	void OnEnable() {
		SupersonicEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedEvent;
		SupersonicEvents.onOfferwallOpenedEvent += OnOfferwallOpenedEvent;
		SupersonicEvents.onOfferwallClosedEvent += OnOfferwallClosedEvent;
		SupersonicEvents.onOfferwallShowFailEvent += OnOfferwallShowFailEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent += OnOfferwallAdCreditedEvent;
	}
	
	void OnDisable() {
		SupersonicEvents.onRewardedVideoAdOpenedEvent -= OnRewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosedEvent;
		SupersonicEvents.onOfferwallOpenedEvent -= OnOfferwallOpenedEvent;
		SupersonicEvents.onOfferwallClosedEvent -= OnOfferwallClosedEvent;
		SupersonicEvents.onOfferwallShowFailEvent -= OnOfferwallShowFailEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent -= OnOfferwallAdCreditedEvent;
	}
	
	void OnApplicationPause(bool pauseStatus) {
		// Only a resume (false) triggers a refresh; going into pause does nothing.
		if (pauseStatus == false) {
			var onlineProfile = ProfileManager.currentProfile as OnlineProfile;
			if (onlineProfile != null) {
				onlineProfile.RefreshBalance();
			}
		}
	}

	#region busy
	public void ShowBusyPanelWithMsg(string msg) {
		busyPanel.SetActive(true);
		busyLabel.LocaliseAndSetText(msg);
	}
	
	public void HideBusyPanel() {
		busyPanel.SetActive(false);
	}

	public void ShowPurchaseBusyPanelWithMsg(string msg) {
		purchaseBusyPanel.SetActive(true);
		purchaseBusyLabel.LocaliseAndSetText(msg);
	}
	
	public void HidePurchaseBusyPanel() {
		purchaseBusyPanel.SetActive(false);
	}
	#endregion
	
	#region PrivateMethods
	GetCoinsCell CreatePurchaseCell() {
		// Clones keep the template's layer and parent. Passing false to SetParent keeps their
		// local layout. Names follow the count, so the third cell is "Cell 2".
		var newCellObject = GameObject.Instantiate(templatePurchaseCell.gameObject);
		GetCoinsCell cell = newCellObject.GetComponent<GetCoinsCell>();
		cell.gameObject.SetActive(true);
		cell.name = "Cell " + purchaseCells.Count;
		cell.gameObject.layer = templatePurchaseCell.gameObject.layer;
		cell.transform.SetParent(templatePurchaseCell.transform.parent, false);
		purchaseCells.Add(cell);
		return cell;
	}
	
	void FetchContent() {
		// Asks PlayFab for the store catalog of the named version. Any error shows the no-network
		// message in the busy panel.
		var request = new GetCatalogItemsRequest { CatalogVersion = "Version 1.0" };
		PlayFabClientAPI.GetCatalogItems(request, delegate(GetCatalogItemsResult result) { }, OnGetStoreContentError);
	}

	void OnGetStoreContentError(PlayFabError error) {
		Debug.Log("Error fetching catalog: " + error.ErrorMessage);
		ShowBusyPanelWithMsg(NoNetworkMsg);
	}
	#endregion

	#region PublicMethods
	public void RewardedVideoCellPushed() {
		// The screen fades out before the ad opens; the closed handlers below, and the offer wall's
		// show-failed one, fade it back in over 0.5 s.
		SceneFader.FadeOutWithCompletion(delegate() {
			Supersonic.Agent.showRewardedVideo("GetCoinsBox");
		});
	} 

	public void OfferWallCellPushed() {
		SceneFader.FadeOutWithCompletion(delegate() {
			Supersonic.Agent.showOfferwall("GetCoinsBox");
		});
	} 
	
	public void PurchaseCellPushed(GetCoinsCell cell) {
	}

	public void DoneButtonPushed() {
		DestroyObject(gameObject);
	}
	#endregion
	
	#region SupersonicEventHandlers
	void OnRewardedVideoAdOpenedEvent() {
	}
	
	/// <summary>
	/// The reward is only logged here; this handler does not change any balance.
	/// </summary>
	void OnRewardedVideoAdRewardedEvent(SupersonicPlacement placement) {
		Debug.Log("Your coins will be awarded shortly");
	}
	
	void OnRewardedVideoAdClosedEvent() {
		SceneFader.FadeIn(0.5f);
	}
	
	void OnOfferwallOpenedEvent() {
	}
	
	void OnOfferwallClosedEvent() {
		SceneFader.FadeIn(0.5f);
	}
	
	void OnOfferwallShowFailEvent(SupersonicError error) {
		SceneFader.FadeIn(0.5f);
	}
	
	void OnOfferwallAdCreditedEvent(Dictionary<string, object> dict) {
		// The indexer needs a "credits" key. A value that is not a string, or that does not parse
		// as an integer, ends the handler without logging, and only a positive count is logged.
		var creditString = dict["credits"] as string;
		int credits;
		if (!int.TryParse(creditString, out credits)) {
			return;
		}

		if (credits > 0) {
			Debug.Log("Your coins will be awarded shortly");
		}
	}
	#endregion
}
