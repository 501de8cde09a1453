// Stand-in for the PlayFab client SDK: the client calls, answered by the in-memory title (PlayFabTitle.cs)
// on a later frame, as from a server.
using System;
using PlayFab.ClientModels;
using PlayFab.Internal;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn()
        {
            return !string.IsNullOrEmpty(PlayFabHttp.AuthKey);
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.LoginWithCustomID(request), resultCallback, errorCallback, customData, LoggedIn);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.LoginWithFacebook(request), resultCallback, errorCallback, customData, LoggedIn);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.GetUserData(Caller()), resultCallback, errorCallback, customData);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.UpdateUserData(Caller(), request), resultCallback, errorCallback, customData);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() =>
            {
                Caller();
                return PlayFabTitle.GetTitleData();
            }, resultCallback, errorCallback, customData);
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() =>
            {
                Caller();
                return PlayFabTitle.GetCatalogItems(request);
            }, resultCallback, errorCallback, customData);
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.PurchaseItem(Caller(), request), resultCallback, errorCallback, customData);
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.GetPlayerCombinedInfo(Caller(), request), resultCallback, errorCallback, customData);
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Send(() => PlayFabTitle.ExecuteCloudScript(Caller(), request), resultCallback, errorCallback, customData);
        }

        /// <summary>The account of the session ticket this client holds; refuses with NotAuthenticated.</summary>
        private static PlayFabTitle.Account Caller()
        {
            return PlayFabTitle.AccountForSession(PlayFabHttp.AuthKey);
        }

        /// <summary>A login answer makes this client hold the new session ticket.</summary>
        private static void LoggedIn(LoginResult result)
        {
            PlayFabHttp.SetAuthKey(result.SessionTicket);
        }

        /// <summary>The server handles the request now; its answer reaches the client on a later frame.</summary>
        private static void Send<TResult>(Func<TResult> serve, Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData, Action<TResult> onArrival = null)
            where TResult : PlayFabResultCommon
        {
            TResult result = null;
            PlayFabError error = null;
            try
            {
                // The request takes effect on the in-memory title at once, during the call, and
                // only the answer waits for a later frame; the SDK's call sends an HTTP request,
                // and the server acts on it later.
                result = serve();
                result.CustomData = customData;
            }
            catch (PlayFabTitle.Refusal refusal)
            {
                error = new PlayFabError();
                error.Error = refusal.Code;
                error.ErrorMessage = refusal.Message;
                // Only two HTTP codes arise here: 401 for NotAuthenticated and 400 for any other
                // refusal. The real service also answers with other codes, such as 429 when it
                // throttles calls.
                error.HttpCode = refusal.Code == PlayFabErrorCode.NotAuthenticated ? 401 : 400;
                error.HttpStatus = refusal.Code == PlayFabErrorCode.NotAuthenticated ? "Unauthorized" : "BadRequest";
                error.CustomData = customData;
            }
            Host.Post(() =>
            {
                if (error != null)
                {
                    if (errorCallback != null)
                    {
                        errorCallback(error);
                    }
                    return;
                }
                if (onArrival != null)
                {
                    onArrival(result);
                }
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            });
        }
    }
}
