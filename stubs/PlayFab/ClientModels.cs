// Stand-in for the PlayFab client SDK: the request and result models of the calls the game makes.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class PlayFabResultCommon
    {
        /// <summary>The customData object passed to the call, handed back with its answer.</summary>
        public object CustomData;
    }

    // Logging in

    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginWithFacebookRequest
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public string SessionTicket;
        public bool NewlyCreated;
        public DateTime? LastLoginTime;
    }

    // Player data

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
    }

    /// <summary>
    /// Has no Keys or PlayFabId here; the SDK's request can name the keys to fetch and the player
    /// to read.
    /// </summary>
    public class GetUserDataRequest
    {
    }

    public class GetUserDataResult : PlayFabResultCommon
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    /// <summary>
    /// Has no KeysToRemove here; the SDK's request can also remove keys by name.
    /// </summary>
    public class UpdateUserDataRequest
    {
        /// <summary>Keys to set; a null value removes the key.</summary>
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult : PlayFabResultCommon
    {
    }

    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult : PlayFabResultCommon
    {
        public Dictionary<string, string> Data;
    }

    // Catalogue and inventory

    public class CatalogItem
    {
        public string ItemId;
        public string CatalogVersion;
        public string DisplayName;
        public Dictionary<string, uint> VirtualCurrencyPrices;
    }

    public class ItemInstance
    {
        public string ItemId;
        public string ItemInstanceId;
        public string CatalogVersion;
        public string DisplayName;
        public DateTime? PurchaseDate;
        public string UnitCurrency;
        public uint UnitPrice;
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    public class GetCatalogItemsResult : PlayFabResultCommon
    {
        public List<CatalogItem> Catalog;
    }

    public class PurchaseItemRequest
    {
        public string CatalogVersion;
        public string ItemId;
        public string VirtualCurrency;
        public int Price;
    }

    public class PurchaseItemResult : PlayFabResultCommon
    {
        public List<ItemInstance> Items;
    }

    // Combined player info

    public class GetPlayerCombinedInfoRequestParams
    {
        /// <summary>
        /// Only four flags here; the SDK's parameters have more, such as GetPlayerStatistics and
        /// GetTitleData.
        /// </summary>
        public bool GetUserAccountInfo;
        public bool GetUserData;
        public bool GetUserVirtualCurrency;
        public bool GetUserInventory;
    }

    public class GetPlayerCombinedInfoRequest
    {
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class UserTitleInfo
    {
        public DateTime Created;
        public DateTime? FirstLogin;
        public DateTime? LastLogin;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public DateTime Created;
        public UserTitleInfo TitleInfo;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
        public Dictionary<string, UserDataRecord> UserData;
        public Dictionary<string, int> UserVirtualCurrency;
        public List<ItemInstance> UserInventory;
    }

    public class GetPlayerCombinedInfoResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    // CloudScript

    public enum CloudScriptRevisionOption
    {
        Live,
        Latest,
        Specific
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        /// <summary>
        /// Specific can be chosen, but there is no SpecificRevision field here to name the
        /// revision, as the SDK's request has.
        /// </summary>
        public CloudScriptRevisionOption? RevisionSelection;
        public bool? GeneratePlayStreamEvent;
    }

    public class LogStatement
    {
        /// <summary>"Info", "Debug" or "Error".</summary>
        public string Level;
        public string Message;
        public object Data;
    }

    public class ScriptExecutionError
    {
        public string Error;
        public string Message;
        public string StackTrace;
    }

    public class ExecuteCloudScriptResult : PlayFabResultCommon
    {
        public string FunctionName;
        public int Revision;
        public object FunctionResult;
        public List<LogStatement> Logs;
        public ScriptExecutionError Error;
    }
}
