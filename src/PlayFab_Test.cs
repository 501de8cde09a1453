/*
 * Test scene for sign-in and CloudScript coin validation through the PlayFab client SDK. Start
 * initialises the login manager, the coins validator and the Facebook SDK, shows the logged-out
 * button layout and writes three sample balances to the coin bank displays. Each login button
 * passes OnPlayFabLoginEvent as its callback. On success that handler initialises
 * SupersonicAssistant and swaps the login buttons for the logout and test buttons, and logout
 * reverses the swap. The test buttons start coroutines that fire server calls one after another,
 * spaced by delays the Submit button can cut short, and OnCloudScriptResult logs what each
 * function returned.
 */
using UnityEngine;
using System.Collections;
using QUAVITO.Monetisation;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

public class PlayFab_Test : MonoBehaviour
{
	public CoinBank[] staticCoinBanks;
	public GameObject[] loginButtons;
	public GameObject logoutButton;
	public GameObject[] testButtons;

	private void Awake()
	{
		Application.targetFrameRate = 60;
	}
	
	private void Start()
	{
		PlayFabLoginManager.Init("YOUR_PLAYFAB_TITLE_ID");
		PlayFabCoinsValidator.Init();

		// Init Facebook
		if (!Facebook.Unity.FB.IsInitialized)
			Facebook.Unity.FB.Init(FacebookInitCompleted);
		else
			Facebook.Unity.FB.ActivateApp();

		// Sets the logged-out layout at startup without calling Logout.
		OnPlayFabLogoutEvent();
		TestCoinBankDisplays();
	}

	void FacebookInitCompleted()
	{
		// Successfully initialised Facebook ?
		if (Facebook.Unity.FB.IsInitialized)
			Facebook.Unity.FB.ActivateApp();
		else
			Debug.Log("Failed to Initialize the Facebook SDK");
	}

	public void AutoLoginButtonPushed()
	{
		PlayFabLoginManager.AutoLogin(OnPlayFabLoginEvent);
	}
	
	public void LocalLoginButtonPushed()
	{
		PlayFabLoginManager.LoginWithDeviceID(OnPlayFabLoginEvent);
	}
	
	public void FacebookLoginButtonPushed()
	{
		PlayFabLoginManager.LoginWithFacebook(OnPlayFabLoginEvent);
	}

	public void GoogleAccountLoginButtonPushed()
	{
		PlayFabLoginManager.LoginWithGoogle(OnPlayFabLoginEvent);
	}
	
	public void LogoutButtonPushed()
	{
		PlayFabLoginManager.Logout();
		OnPlayFabLogoutEvent();
	}
	
	private void OnPlayFabLoginEvent(bool success)
	{
		if (!success)
			return;
		SupersonicAssistant.Init( "YOUR_SUPERSONIC_APP_KEY" );

		foreach (GameObject button in loginButtons)
		{
			button.SetActive( false );
		}
		
		logoutButton.SetActive( true );
		
		foreach (GameObject button in testButtons)
		{
			button.SetActive( true );
		}
	}
	
	private void OnPlayFabLogoutEvent()
	{
		foreach (GameObject button in loginButtons)
		{
			button.SetActive( true );
		}
		
		logoutButton.SetActive( false );
		
		foreach (GameObject button in testButtons)
		{
			button.SetActive( false );
		}
	}

	public void TestCloudScriptButtonPushed()
	{
		StartCoroutine( TestCloudScript() );
	}
	
	public void TestCoinsValidatorButtonPushed()
	{
		StartCoroutine( TestPlayFabCoinsValidator() );
	}

	private void TestCoinBankDisplays()
	{
		// Needs at least three banks assigned; the sample values grow from three to nine digits to
		// exercise the balance display.
		staticCoinBanks[0].DisplayBalance(672);
		staticCoinBanks[1].DisplayBalance(1528930);
		staticCoinBanks[2].DisplayBalance(821528930);
	}

	private IEnumerator TestCloudScript()
	{
		Debug.Log("Testing Cloud Scripts...");
		
		ExecuteCloud_HelloWorld();
		// ExecuteCloudScript returns before the server answers, so the wait only spaces the
		// requests apart; a result can arrive after the next request has gone out.
		yield return new WaitForSecondsOrClick( 5f, ShouldBypassDelay );
		
		ExecuteCloud_ValidateRewardedVideoPrize();
		yield return new WaitForSecondsOrClick( 5f, ShouldBypassDelay );
		
		ExecuteCloud_ValidateOfferWallPrize();
		yield return new WaitForSecondsOrClick( 5f, ShouldBypassDelay );
	}
	
	private IEnumerator TestPlayFabCoinsValidator()
	{
		Debug.Log("Testing Coins Validator...");

		PlayFabCoinsValidator.ValidateRewardedVideoCoins( "CO", 15 );
		// The validator calls get 30 second gaps, and both use currency code CO.
		yield return new WaitForSecondsOrClick( 30f, ShouldBypassDelay );
		
		PlayFabCoinsValidator.ValidateOfferWallCoins( "CO", 1000 );
		yield return new WaitForSecondsOrClick( 30f, ShouldBypassDelay );
	}
	
	private bool ShouldBypassDelay()
	{
		// Passed to WaitForSecondsOrClick as its bypass check; GetButtonUp is true only in the
		// frame Submit is released.
		return Input.GetButtonUp( "Submit" );
	}
	
	private void RefreshBalanceForAllCoinBanks()
	{
		// Only logs, so every cloud result ends with this message instead of a bank refresh.
		Debug.Log( "Test Disabled: Coin bank works differently now" );
	}
	
#region Cloud Script
	private void OnCloudScriptResult( ExecuteCloudScriptResult result )
	{
		// CloudScript returns arbitrary results, so you have to evaluate them one step and one parameter at a time
		Debug.Log("Cloud Script: '" + result.FunctionName + ", Rev " + result.Revision + "' executed");
		
		// A result that is not a JSON object, or none when the function failed, makes this null
		// and counts as no reward.
		JsonObject metricJsonObj = result.FunctionResult as JsonObject;
		
		// A result without a reward key also counts as no reward.
		if (metricJsonObj != null && metricJsonObj.ContainsKey( "reward" ))
		{
			var reward = metricJsonObj["reward"] as JsonObject;
			Debug.Log("Reward Sucessful: " + reward["VirtualCurrency"] + reward["BalanceChange"] + ", Current Balance = " + reward["Balance"]);
		}
		else
		{
			Debug.LogWarning("No reward given");
		}

		// Output the rest of logs and metrics
		Debug.Log(JsonWrapper.SerializeObject(result));
		// Each log entry is printed with its Level, Message and Data.
		foreach(var log in result.Logs)
		{
			Debug.Log("Log." + log.Level + ": " + log.Message + ", " + log.Data);
		}
		
		// Handle error if any
		if (result.Error != null)
		{
			Debug.LogError("Error: " + result.Error.Error + ", " + result.Error.Message);
			Debug.LogError(result.Error.StackTrace);
		}

		// Refresh banks
		RefreshBalanceForAllCoinBanks();
	}
	
	private void OnCloudScriptError( PlayFabError error )
	{
		Debug.LogError( "Cloud Script failed with error: " + error.ErrorMessage );
	}
	
	private void ExecuteCloud_HelloWorld()
	{
		var request = new ExecuteCloudScriptRequest()
		{
			FunctionName = "helloWorld", // Arbitrary function name (must exist in your uploaded cloud.js file)
			FunctionParameter = new { inputValue = "TelnoLix" }, // The parameter provided to your function
			RevisionSelection = CloudScriptRevisionOption.Latest, // Call the latest revision
			GeneratePlayStreamEvent = true, // Optional - Future-proofed functionality
		};
		PlayFabClientAPI.ExecuteCloudScript( request, OnCloudScriptResult, OnCloudScriptError );
	}
	
	private void ExecuteCloud_ValidateRewardedVideoPrize()
	{
		var request = new ExecuteCloudScriptRequest()
		{
			FunctionName = "validateRewardedVideoPrize",
			FunctionParameter = new { inputCurrency = "CO", inputValue = 15 },
			RevisionSelection = CloudScriptRevisionOption.Latest, // Call the latest revision
			GeneratePlayStreamEvent = true, // Optional - Future-proofed functionality
		};
		PlayFabClientAPI.ExecuteCloudScript( request, OnCloudScriptResult, OnCloudScriptError );
	}
	
	private void ExecuteCloud_ValidateOfferWallPrize()
	{
		var request = new ExecuteCloudScriptRequest()
		{
			FunctionName = "validateOfferWallPrize",
			FunctionParameter = new { inputCurrency = "CO", inputValue = 15 },
			RevisionSelection = CloudScriptRevisionOption.Latest, // Call the latest revision
			GeneratePlayStreamEvent = true, // Optional - Future-proofed functionality
		};
		PlayFabClientAPI.ExecuteCloudScript( request, OnCloudScriptResult, OnCloudScriptError );
	}
#endregion Cloud Script
}
