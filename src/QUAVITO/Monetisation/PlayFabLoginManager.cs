/*
 * Logs the player in to PlayFab, either as a guest keyed by the device identifier or through
 * Facebook. The last successful method is stored in PlayerPrefs so that AutoLogin can repeat it on
 * later runs. A successful login goes through LoginSuccess, which records the PlayFab id, builds a
 * PlayFabProfile and makes it the current profile. A PlayFab error goes to LoginError, which
 * clears the session and the stored method. When a guest logs in with Facebook, the guest account
 * is moved to the new Facebook account by a user-data flag and a cloud script call. Init must set
 * the title id before any login.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using PlayFab.Internal;

namespace QUAVITO.Monetisation
{
	public static class PlayFabLoginManager
	{
		
		/// <summary>
		/// Set by LoginSuccess and cleared by ResetLoginState. LoginWithFacebook reads it as the
		/// guest account to transfer.
		/// </summary>
		public static string PlayFabID = string.Empty;
		
		public static bool IsLoggedIn
		{
			get
			{
				return PlayFabClientAPI.IsClientLoggedIn();
			}
		}
		
		private const string PreviousAuthTypeKey = "PreviousAuthType";
		
		// Your PlayFab Title Id can be found in the PlayFab developer area 
		// (https://developer.playfab.com/, select "Settings" in the Admin section)
		public static void Init(string titleID)
		{
			// Sets the global title id that every later PlayFabClientAPI request uses.
			PlayFabSettings.TitleId = titleID;
		}

		#region Login Methods

		#region Properties
		private static LoginType PreviousAuthType
		{
			// The enum is stored as its integer value, so changing the order of LoginType members
			// changes what saved values mean. With no key saved it reads as Offline.
			get { return PlayerPrefs.HasKey(PreviousAuthTypeKey) ? (LoginType)PlayerPrefs.GetInt(PreviousAuthTypeKey) : LoginType.Offline; }
			set
			{
				// Saved at once so the value survives the app closing before Unity would flush
				// PlayerPrefs.
				PlayerPrefs.SetInt(PreviousAuthTypeKey, (int)value);
				PlayerPrefs.Save();
			}
		}
		#endregion
		
		// Reverts to the same Login method previously used.
		public static void AutoLogin(Action<bool> OnCompletion = null)
		{
			switch (PreviousAuthType)
			{
			    // Offline means there is nothing to repeat, so failure is reported without any
			    // network call.
			    case LoginType.Offline:
			        {
			            if (OnCompletion != null)
			            {
			                OnCompletion(false);
			            }
			            break;
			        }
			    case LoginType.Guest:
			        {
			            LoginWithDeviceID(OnCompletion);
			            break;
			        }
			    case LoginType.Facebook:
			        {
			            LoginWithFacebook(OnCompletion);
			            break;
			        }
			    case LoginType.Google:
			        {
			            LoginWithGoogle(OnCompletion);
			            break;
			        }
			}
		}
		
		public static void LoginWithDeviceID(Action<bool> OnCompletion = null)
		{
			Debug.Log("Logging in with Device ID: " + SystemInfo.deviceUniqueIdentifier);

			LoginWithCustomIDRequest request = new LoginWithCustomIDRequest()
			{
				TitleId = PlayFabSettings.TitleId, CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true
			};
			PlayFabClientAPI.LoginWithCustomID(request,
			    delegate(LoginResult result)
			    {
			        Debug.Log("User logged in with Device ID");
			        LoginSuccess(result, LoginType.Guest, OnCompletion);
			    },
			    delegate(PlayFabError error)
			    {
			        Debug.LogWarning("Failed to login with Device ID, error: " + error.ErrorMessage);
			        LoginError(error, OnCompletion);
			    });
		}
		
		public static void LoginWithFacebook(Action<bool> OnCompletion = null)
		{
			Debug.Log("Logging in with Facebook...");

			// Captured before any login so the guest id is still available once the Facebook login
			// replaces the session. The && makes sure currentProfile is read only while a session
			// is active.
			string accountTransferFromId = (IsLoggedIn && (ProfileManager.currentProfile.loginType == LoginType.Guest)) ? PlayFabID : null;

			Action playFabFacebookLogin = delegate()
			{
				// Uses the token of the Facebook session that already exists or was just opened.
				AccessToken token = AccessToken.CurrentAccessToken;
				Debug.Log("Facebook user id: " + token.UserId + " with permissions: " + token.Permissions);

				Action actualPlayFabFacebookLogin = delegate()
				{
					LoginWithFacebookRequest request =
						new LoginWithFacebookRequest()
						{ TitleId = PlayFabSettings.TitleId, AccessToken = token.TokenString, CreateAccount = true };
					PlayFabClientAPI.LoginWithFacebook(request,
					    delegate(LoginResult playFabResult)
					    {
					        Debug.Log("User logged in with Facebook");
							// The transfer runs only for a Facebook account that PlayFab has just
							// created. Linking a guest to an existing Facebook account keeps the
							// Facebook account's data, and LoginSuccess is held back until the
							// transfer ends.
							if (playFabResult.NewlyCreated && (accountTransferFromId != null))
							{
								CloudScript.TransferGuestAccount(accountTransferFromId, delegate()
								{
									LoginSuccess(playFabResult, LoginType.Facebook, OnCompletion);
								},
								delegate(PlayFabError playFabError)
								{
									LoginError(playFabError, OnCompletion);
								});
							}
							else
							{
						        LoginSuccess(playFabResult, LoginType.Facebook, OnCompletion);
							}
					    },
					    delegate(PlayFabError playFabError)
					    {
					        Debug.LogWarning("Failed to login with Facebook, error: " + playFabError.ErrorMessage);
					        LoginError(playFabError, OnCompletion);
						});
				};
				
				// If we wanted to transfer a guest account, upate user data with transfer and then login
				if (accountTransferFromId == null)
				{
					actualPlayFabFacebookLogin();
				}
				else
				{
					// This is written while still signed in as the guest, so the flag goes on the
					// guest account and names the Facebook user id that the transfer should
					// target.
					Dictionary<string, string> playFabUserData = new Dictionary<string, string>() { { "transferToFacebookUser", token.UserId } };
					UpdateUserDataRequest request = new UpdateUserDataRequest() { Data = playFabUserData };

					PlayFabClientAPI.UpdateUserData(request,
						delegate(UpdateUserDataResult result)
						{
							actualPlayFabFacebookLogin();
						},
						delegate(PlayFabError error)
						{
							// This path reports failure without resetting the login state, so the
							// guest session stays active.
							if (OnCompletion != null) OnCompletion(false);
						});
				}
			};
			
			if (FB.IsLoggedIn)
			{
				playFabFacebookLogin();
			}
			else
			{
				// These read permissions are requested only when no Facebook session exists yet.
				List<string> permissions = new List<string>();
				permissions.Add("public_profile");
				permissions.Add("email");
				permissions.Add("user_friends");

				FB.LogInWithReadPermissions(permissions, delegate(ILoginResult facebookResult)
				{
					// The check uses FB.IsLoggedIn rather than the result, so both a cancelled
					// dialog and an error report false.
					if (!FB.IsLoggedIn)
					{
						Debug.Log("User cancelled facebook login, or login failed");
						if (OnCompletion != null) OnCompletion(false);
					}
					else
					{
						playFabFacebookLogin();
					}
				});
			}
		}

		public static void LoginWithGoogle(Action<bool> OnCompletion = null)
		{
			Debug.Log("Logging in with Google...");
            Debug.Log("(Google login not implemented yet)");
			// Google always reports failure, and PreviousAuthType is left unchanged.
			if (OnCompletion != null) OnCompletion(false);
        }
		
		public static void Logout()
		{
			Debug.Log("Logging out...");
			// Clears the PlayFab state before ending the Facebook session.
			ResetLoginState();
			if (FB.IsLoggedIn)
			{
				FB.LogOut();
			}
		}
		
		private static void ResetLoginState()
		{
			ProfileManager.currentProfile = null;
			// Setting this to Offline makes the next AutoLogin report false instead of logging in
			// again.
			PreviousAuthType = LoginType.Offline;
			// Clearing the auth key ends the PlayFab client session, so IsLoggedIn turns false.
			PlayFabHttp.SetAuthKey(null);
			PlayFabID = string.Empty;
        }
		
		/// <summary>
		/// Both the title id and the absence of an active session are required. An empty title id
		/// means Init has not run.
		/// </summary>
		private static bool IsReadyToLogin()
		{
			// Check for PlayFabSettings.TitleId is only necessary if settings 
			// are not being preloaded and so aren't guaranteed to be set yet.
			if (String.IsNullOrEmpty(PlayFabSettings.TitleId))
			{
				Debug.LogError("PlayFabLoginManager.Init() must be called first");
				return false;
			}
	
			if (PlayFabClientAPI.IsClientLoggedIn())
			{
				Debug.LogWarning("User already logged in to PlayFab");
				return false;
			}
			
			return true;
		}
		
		private static void LoginSuccess(LoginResult result, LoginType loginType, Action<bool> OnCompletion)
		{
			// {0} is the PlayFab id and {1} is "New" or "Existing". For example: "(New account
			// with PlayFab Id: ABC)".
			Debug.Log(string.Format("User logged in. ({1} account with PlayFab Id: {0})", result.PlayFabId, (result.NewlyCreated) ? "New" : "Existing"));

			// LOAD LOCAL ACCOUNT DATA
			PlayFabID = result.PlayFabId;
			PreviousAuthType = loginType;

			PlayFabProfile profile = new PlayFabProfile(result.PlayFabId, loginType);
			profile.DownloadPlayFabUserInfo();

			// Guest accounts need no extra profile download.
			switch (loginType)
			{
			    case LoginType.Guest:
                    break;
                case LoginType.Facebook:
			        {
			            DownloadFacebookUserInfo(profile);
			            break;
			        }
			    case LoginType.Google:
			        {
			            DownloadGoogleUserInfo(profile);
			            break;
			        }
            }

			// The profile is installed and OnCompletion(true) fires right away. The Facebook Graph
			// request completes later, so names and photo can arrive after the callback.
			ProfileManager.currentProfile = profile;
	        if (OnCompletion != null)
	        {
	            OnCompletion(true);
	        }
		}

		private static void LoginError(PlayFabError error, Action<bool> OnCompletion)
		{
			Debug.LogWarning("Failed to login, error: " + error.ErrorMessage);
			// A failed login also forgets the stored method, so AutoLogin on the next run stays
			// offline.
			ResetLoginState();
	        if (OnCompletion != null)
	        {
	            OnCompletion(false);
	        }
		}

		// Currently we're doing a quick general data grab
		// Alternatively, we could see what keys we need first and get those
		private static void DownloadFacebookUserInfo(OnlineProfile profile)
		{
			Debug.Log("Downloading facebook user profile info...");

			// The casts below expect the Graph response to have the nested shape picture.data with
			// is_silhouette and url.
			FB.API("/me?fields=first_name,last_name,picture.type(large)", HttpMethod.GET, delegate(IGraphResult result)
			{				
				IDictionary<string, object> dataDict = result.ResultDictionary;
				object tempVal = null;
				if (dataDict.TryGetValue("first_name", out tempVal))
				{
					profile.firstName = (string)tempVal;
				}
				if (dataDict.TryGetValue("last_name", out tempVal))
				{
					profile.surname = (string)tempVal;
				}
				if (dataDict.TryGetValue("picture", out tempVal))
				{
					IDictionary<string, object> picDict = (IDictionary<string, object>)tempVal;
					if (picDict.TryGetValue("data", out tempVal))
					{
						IDictionary<string, object> innerDict = (IDictionary<string, object>)tempVal;
						if (innerDict.TryGetValue("is_silhouette", out tempVal))
						{
							bool isSilhouette = (bool)tempVal;
							// The picture URL is kept only when it is not Facebook's default
							// silhouette image, so a profile without a real photo keeps whatever
							// photoURL it had.
							if (!isSilhouette)
							{
								if (innerDict.TryGetValue("url", out tempVal))
								{
									profile.photoURL = tempVal as string;
								}
							}
						}
					}
				}
			}, null);
		}


		private static void DownloadGoogleUserInfo(OnlineProfile profile)
		{

		}


		/// <summary>
		/// Writes every title data key and value to the log.
		/// </summary>
		private static void PrintTitleData()
		{
			GetTitleDataRequest request = new GetTitleDataRequest();
			PlayFabClientAPI.GetTitleData(request, delegate(GetTitleDataResult result)
			{
				Debug.Log("Got the following titleData:");
				foreach (KeyValuePair<string, string> pair in result.Data) {
					Debug.Log(pair.Key + ": " + pair.Value);
				}
			}, delegate(PlayFabError error)
			{
				Debug.Log("Got error getting titleData:");
				Debug.Log(error.ErrorMessage);
			});
		}

		/// <summary>
		/// Logs the display name of each item in the named catalog.
		/// </summary>
		private static void PrintCatalog(string catalogName) {
			GetCatalogItemsRequest request = new GetCatalogItemsRequest { CatalogVersion = catalogName };
			PlayFabClientAPI.GetCatalogItems(request, delegate(GetCatalogItemsResult result) 
			{ 
				Debug.Log("Got the following Catalog items:");
				foreach (CatalogItem item in result.Catalog)
				{
					Debug.Log("item = " + item.DisplayName);
				}
			}, delegate(PlayFabError error) {
				Debug.Log("Got error getting catalog:");
				Debug.Log(error.ErrorMessage);
			});
		}

		private static void PrintUserData()
		{
			GetUserDataRequest request = new GetUserDataRequest();
			PlayFabClientAPI.GetUserData(request, delegate(GetUserDataResult result)
			{
				Debug.Log("Got user data:");
				// Treats a null dictionary the same as an empty one.
				if ((result.Data == null) || (result.Data.Count == 0))
				{
					Debug.Log("No user data available");
				}
				else
				{
					foreach (KeyValuePair<string, UserDataRecord> eachEntry in result.Data)
					{
						Debug.Log("    " + eachEntry.Key + " == " + eachEntry.Value.Value);
					}
				}
			}, delegate(PlayFabError error)
			{
				Debug.Log("Got error retrieving user data:");
				Debug.Log(error.ErrorMessage);
			});
		}

		#endregion
	}
}
