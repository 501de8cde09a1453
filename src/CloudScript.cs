/*
 * Wraps PlayFab CloudScript calls. Each Function member carries its server function name in a
 * StringValue attribute. Execute sends the call against the live revision with a PlayStream event,
 * and TransferGuestAccount turns a script-level failure into a PlayFabError.
 */
using System;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class CloudScript {

    enum Function {
        [StringValue("validateRewardedVideoPrize")]
        ValidateRewardedVideoPrize,
        [StringValue("validateOfferWallPrize")]
        ValidateOfferWallPrize,
        [StringValue("transferGuestAccount")]
        TransferGuestAccount
    }


	static void Execute(Function fn, object args, Action<ExecuteCloudScriptResult> onSuccess, Action<PlayFabError> onError) {
		var request = new ExecuteCloudScriptRequest();
		request.FunctionName = fn.GetStringValue();
		// A null argument is sent as an empty object.
		request.FunctionParameter = args ?? new {};
		request.RevisionSelection = CloudScriptRevisionOption.Live;
		request.GeneratePlayStreamEvent = true;
		PlayFabClientAPI.ExecuteCloudScript(request, onSuccess, onError, null);
	}

    /// <summary>
    /// Asks the server to move the guest account fromPlayFabId onto the signed-in player. Success
    /// fires when the script ran without error; a script error goes to onError.
    /// </summary>
    public static void TransferGuestAccount(string fromPlayFabId, Action onSuccess, Action<PlayFabError> onError) {
        var args = new {
            playFabId = fromPlayFabId
        };
        Execute(
            CloudScript.Function.TransferGuestAccount, 
            args,
            (ExecuteCloudScriptResult result) => {
                // The client reports success whenever the call completes, so an error raised by
                // the script arrives here in result.Error. It is reported as Unknown with the text
                // "error, message".
                if (result.Error != null) {
                    if (onError != null) {
                        onError(new PlayFabError { Error = PlayFabErrorCode.Unknown, ErrorMessage = result.Error.Error + ", " + result.Error.Message });
                    }
                } else if (onSuccess != null) {
                    onSuccess();
                }
            },
            onError
        );      
    }
}
