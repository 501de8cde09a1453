using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using UnityEngine;
using PlayFab;
using PlayFab.Json;


namespace QUAVITO.Monetisation
{
	/// <summary>
	/// Queues reward tickets and sends one to a CloudScript function each second while the client
	/// is logged in. A ticket gets at most five sends before it is discarded.
	/// </summary>
	public class PlayFabCoinsValidator : MonoBehaviour
	{
		//add the name of CloudFunctions in PlayFab cloud script
		public const string validateRewardedVideoPrize_FunctionName = "validateRewardedVideoPrize";
		public const string validateOfferWallPrize_FunctionName = "validateOfferWallPrize";
		
        private const float processInterval = 1f; // how often (seconds) Ticket Queue is checked for Tickets to Validate
        private const int maxTicketValidationAttempts = 5; // how many times Ticket Validation will be attempted before Ticket is discarded

        private bool isProcessingQueue = false; 
        private PlayFabTicketQueue ticketQueue; // all Tickets need to be Validated are stored here
		
		//creating one and more instances of PlayFabCoinsValidator are ignored. Use Init() firstly to instantiate this instance.
		#region Instance
		
		private static PlayFabCoinsValidator instance = null;
		
		/// <summary>
		/// A second call returns early. An instance already in the scene is reused; otherwise a new
		/// one is created that survives scene loads. This must run before
		/// ValidateRewardedVideoCoins or ValidateOfferWallCoins.
		/// </summary>
		public static void Init()
		{
			if (instance != null)
			{
				return;
			}
			
			//Search the previous instance
			instance = FindObjectOfType<PlayFabCoinsValidator>();
			//Creates a new instance
			if (instance == null)
			{
			    GameObject gameObj = new GameObject("PlayFab Coins Validator");
			    instance = gameObj.AddComponent<PlayFabCoinsValidator>();
			    DontDestroyOnLoad(gameObj);
			}
		}
		
		/// <summary>
		/// Logs and returns null when Init has not run.
		/// </summary>
		private static PlayFabCoinsValidator Instance
		{
		    get
		    {
		        if (instance == null)
		        {
		            Debug.LogError("PlayFabCoinsValidator.Init() must be called first");
		            return null;
		        }
		        return instance;
		    }
		}
		
		#endregion
		
        /// <summary>
        /// AddComponent runs Awake at once on an active object, so the queue exists before Init
        /// returns and before any ticket is queued.
        /// </summary>
        void Awake()
        {
            ticketQueue = new PlayFabTicketQueue();
        }

        void Start()
        {
            StartCoroutine(ProcessQueue());
        }
		
		#region Queuing
        /// <summary>
        /// Takes at most one ticket per interval, and only while logged in; otherwise tickets wait.
        /// Worked count: the counter rises before each send and requeueing needs a count below 5,
        /// so sends 1 to 5 happen and the fifth failure discards the ticket.
        /// </summary>
        private IEnumerator ProcessQueue()
        {
            isProcessingQueue = true;
            do
            {
                if (PlayFabClientAPI.IsClientLoggedIn())
                {
                    PlayFabTicket ticket = ticketQueue.ProcessNextTicket();
                    if (ticket != null)
                    {
                        // Counted before dispatch so the callbacks see this attempt included.
                        ticket.validationAttempts++;
                        if (ticket is PlayFabReceiptTicket)
                        {
							ValidateReceiptTicket(ticket as PlayFabReceiptTicket);
                        }
						else if (ticket is PlayFabRewardedVideoTicket)
						{
							ValidateRewardedVideoTicket(ticket as PlayFabRewardedVideoTicket);
						}
						else if (ticket is PlayFabOfferWallTicket)
						{
							ValidateOfferWallTicket(ticket as PlayFabOfferWallTicket);
						}
                        else
                        {
                            Debug.LogError("Can't process unknown ticket type: " + ticket);
                        }
                    }
                }

                // The wait also applies when logged out or the queue is empty, so polling never
                // runs more than once per second.
                yield return new WaitForSeconds(processInterval);
            }
            while (isProcessingQueue);
        }

        /// <summary>
        /// False means no attempts remain and the caller must discard the ticket. A ticket whose
        /// count is already 5 is not requeued.
        /// </summary>
        private bool TryToRequeueTicket(PlayFabTicket ticket)
        {
            if (ticket.validationAttempts < maxTicketValidationAttempts)
            {
                ticketQueue.QueueTicket(ticket);
                return true;
            }
            else
            {
                Debug.LogWarning("Cannot requeue " + ticket + ", no attempts remaining");
            }
            return false;
        }
		#endregion

        #region Validation

        private void ValidateReceiptTicket(PlayFabReceiptTicket receiptTicket)
        {
            
        }
		
		private void ValidateRewardedVideoTicket(PlayFabRewardedVideoTicket ticket)
		{
			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
				FunctionName = validateRewardedVideoPrize_FunctionName,
				FunctionParameter =  new { currencyCode = ticket.currencyCode, amount = ticket.amount },
				RevisionSelection = CloudScriptRevisionOption.Latest,
				// Indicates whether to post an event to PlayStream about the script execution
				// If 'false', then no events will be generated. If 'true', or if omitted, an event in the PlayStream will be generated with some basic
				// information about the execution result (whether it succeeded), its duration, and how many server 
				// APIs were invoked during the execution: 
				// {event_name: "cloudscript_execution_result", success: true, execution_time: 0.018, api_requests_issued: 0}
				// Note that the results of the API calls and any data they returned are not included in this event
				GeneratePlayStreamEvent = true
			};

			// The ticket travels as CustomData so the shared result and error handlers can tell
			// which ticket finished.
			PlayFabClientAPI.ExecuteCloudScript(request, OnValidateRewardResult, OnValidationError, ticket);
		}

		private void ValidateOfferWallTicket(PlayFabOfferWallTicket ticket)
		{
			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
				FunctionName = validateOfferWallPrize_FunctionName,
				FunctionParameter =  new { currencyCode = ticket.currencyCode, amount = ticket.amount },
				RevisionSelection = CloudScriptRevisionOption.Latest,
				// Indicates whether to post an event to PlayStream about the script execution
				// If 'false', then no events will be generated. If 'true', or if omitted, an event in the PlayStream will be generated with some basic
				// information about the execution result (whether it succeeded), its duration, and how many server 
				// APIs were invoked during the execution: 
				// {event_name: "cloudscript_execution_result", success: true, execution_time: 0.018, api_requests_issued: 0}
				// Note that the results of the API calls and any data they returned are not included in this event
				GeneratePlayStreamEvent = true
			};
			
			PlayFabClientAPI.ExecuteCloudScript(request, OnValidateRewardResult, OnValidationError, ticket);
		}

        /// <summary>
        /// Counts as a reward only when FunctionResult is a JSON object holding a "reward" object.
        /// Its "BalanceChange" value is shown to the user. A script error with no reward takes the
        /// requeue path, so it is retried like a request failure.
        /// </summary>
        private void OnValidateRewardResult(ExecuteCloudScriptResult result)
        {
            PlayFabTicket ticket = result.CustomData as PlayFabTicket;
            if (result.Error != null)
            {
                LogCloudScriptError(result.Error);
            }
            LogCloudScriptLogs(result.Logs.ToArray());

            JsonObject reward = null;
            JsonObject resultJson = result.FunctionResult as JsonObject;
            if (resultJson != null && resultJson.ContainsKey("reward"))
            {
                reward = resultJson["reward"] as JsonObject;
            }

            if (reward != null)
            {
                if (result.CustomData is PlayFabRewardedVideoTicket)
				{
					RewardAlertBox.ShowReward("Congratulations!", "Rewarded Video", "+" + reward["BalanceChange"], "OK");
				}
				else if (result.CustomData is PlayFabOfferWallTicket)
				{
					RewardAlertBox.ShowReward("Congratulations!", "OfferWall Reward", "+" + reward["BalanceChange"], "OK");
				}
				else
				{
					Debug.LogError("Unknown ticket type for valid reward: " + result.CustomData);
				}

                var onlineProfile = ProfileManager.currentProfile as OnlineProfile;
                if (onlineProfile != null)
                    onlineProfile.RefreshBalance();

                // A rewarded ticket is discarded and never reenters the queue.
                ticketQueue.DiscardTicket(ticket);
            }
            else
            {
                if (!TryToRequeueTicket(ticket))
                {
                    ticketQueue.DiscardTicket(ticket);
                }
            }
        }
		
        /// <summary>
        /// ReceiptAlreadyUsed drops the ticket at once, since retrying cannot change that answer.
        /// Every other error counts as a used attempt.
        /// </summary>
        private void OnValidationError(PlayFabError error)
        {
            LogRequestError(error);

            const PlayFabErrorCode receiptAlreadyUsedErrorCode = PlayFabErrorCode.ReceiptAlreadyUsed;
            const PlayFabErrorCode authTokenExpiredErrorCode = PlayFabErrorCode.NotAuthenticated;
            if (error.Error == receiptAlreadyUsedErrorCode)
            {
                ticketQueue.DiscardTicket(error.CustomData as PlayFabTicket);
                return;
            }

            // Re-log if authentication token expired
            if (error.Error == authTokenExpiredErrorCode || error.Error == PlayFabErrorCode.NotAuthenticated)
            {
                // Re-login is started but not awaited. The ticket is requeued right away, and the
                // loop holds it until IsClientLoggedIn is true again.
                PlayFabLoginManager.AutoLogin();
            }

            PlayFabTicket ticket = error.CustomData as PlayFabTicket;
            if (!TryToRequeueTicket(ticket))
            {
                ticketQueue.DiscardTicket(ticket);

                // Only receipt tickets that run out of attempts alert the user. Rewarded video and
                // offerwall tickets are dropped without notice.
                if (ticket is PlayFabReceiptTicket)
                {
                    Debug.LogWarning("Can't validate receipt - notifying user");
                    string title = "${InvalidReceiptAlertTitle}";
                    string body = "${InvalidReceiptAlertBody}";
                    string contactButtonTitle = "${InvalidReceiptAlertContactButtonTitle}";
                    string cancelButtonTitle = "${InvalidReceiptAlertCancelButtonTitle}";
                    Action<AlertBox, int> HandleButtonPress = delegate(AlertBox alertBox, int buttonIndex)
                    {
                        // Index 0 is the first button passed to ShowError, the contact button.
                        if (buttonIndex == 0)
                        { // first button ("Contact")
                            EmailComposer.ComposeHelpEmail(string.Empty, "There was a problem issuing my coins" + "\n\n");
                        }
                    };
                    AlertBox.ShowError(title, body, contactButtonTitle, cancelButtonTitle, HandleButtonPress);
                }
            }
        }

        #endregion

        #region Errors
        /// <summary>
        /// Writes a summary line, then the HTTP code, the error code with its message, and each
        /// ErrorDetails entry on its own line.
        /// </summary>
        private void LogRequestError(PlayFabError error)
        {
            Debug.LogWarning("PlayFab Request Error: " + error.ToString());
            
            string httpError = string.Format("HTTP:{0}", error.HttpCode);
            string requestError = string.Format("ERROR:{0} -- {1}", error.Error, error.ErrorMessage);
            
            string playFabErrorDetails = string.Empty;
            if (error.ErrorDetails != null)
            {
                foreach (KeyValuePair<string, List<string>> detailsPair in error.ErrorDetails)
                {
                    playFabErrorDetails += string.Format("{0} \n", detailsPair.ToString());
                }
            }
            
            Debug.LogWarning(string.Format("{0}\n {1}\n {2}\n", httpError, requestError, playFabErrorDetails));
        }

		// Log CloudScript error
        private void LogCloudScriptError(ScriptExecutionError error)
        {
            Debug.LogWarning("PlayFab Cloud Script Error: " + error.Error + ", " + error.Message);

            if (!string.IsNullOrEmpty(error.StackTrace))
            {
                Debug.LogWarning("Stack Trace: " + error.StackTrace);
            }
        }
		
		// validateRewardedVideoPrize_FunctionName & validateOfferWallPrize_FunctionName Log
        private void LogCloudScriptLogs(LogStatement[] logs)
        {
            // Only "Error" and "Info" levels are printed; other levels are skipped.
            foreach (LogStatement log in logs)
            {
                if (log.Level == "Error") // normal would be "Info" 
                { // logs are expected to leave server in "info" format
                    Debug.LogWarning("Log." + log.Level + ": " + log.Message + ", " + log.Data);
                }
                else if (log.Level == "Info")
                {
                    Debug.Log("Log." + log.Level + ": " + log.Message + ", " + log.Data);
                }
            }
        }

        #endregion

        /// <summary>
        /// Strips every non-digit and parses the rest, so "$1.99" gives 199 and "1,234.50" gives
        /// 123450. A string with no digits throws FormatException, and a value above 2147483647
        /// throws OverflowException.
        /// </summary>
        public static int ConvertPriceToPennies(string price)
        {
            string numericString = Regex.Replace(price, "[^0-9]", string.Empty);
            int intPrice = int.Parse(numericString);
            return intPrice;
        }
		
		/// <summary>
		/// Init must have run. The ticket is only queued here; the processing loop validates it
		/// later.
		/// </summary>
		public static void ValidateRewardedVideoCoins(string currencyCode, int amount)
		{
			PlayFabRewardedVideoTicket ticket = new PlayFabRewardedVideoTicket() {
				currencyCode = currencyCode,
				amount = amount
			};
            Instance.ticketQueue.QueueTicket(ticket);
		}
		
		public static void ValidateOfferWallCoins(string currencyCode, int amount)
		{
			PlayFabOfferWallTicket ticket = new PlayFabOfferWallTicket() {
				currencyCode = currencyCode,
				amount = amount
			};
            Instance.ticketQueue.QueueTicket(ticket);
		}
    }
}
