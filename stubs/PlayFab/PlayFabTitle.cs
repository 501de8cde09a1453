// Stand-in for the PlayFab service: the game's title (accounts, player data, currency, inventory, catalogues,
// CloudScript) kept in memory and written as JSON to playfab_title.json, so a second start finds the same accounts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

namespace PlayFab
{
    /// <summary>The server side of the stand-in. Every answer is computed from the calls made before it.</summary>
    internal static class PlayFabTitle
    {
        internal const string FileName = "playfab_title.json";
        internal const string DataFolderVariable = "PLAYFAB_STANDIN_DATA";
        /// <summary>
        /// Every ExecuteCloudScript answer reports this fixed revision, whereas the service reports
        /// the revision of the CloudScript published for the title.
        /// </summary>
        internal const int CloudScriptRevision = 1;

        /// <summary>A request the server refuses; the client turns it into a PlayFabError.</summary>
        internal class Refusal : Exception
        {
            public readonly PlayFabErrorCode Code;

            public Refusal(PlayFabErrorCode code, string message) : base(message)
            {
                Code = code;
            }
        }

        internal class Account
        {
            public string PlayFabId;
            public DateTime Created;
            public DateTime? FirstLogin;
            public DateTime? LastLogin;
            public string CustomId;
            public string FacebookId;
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
            public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
            public List<ItemInstance> Inventory = new List<ItemInstance>();
        }

        internal class TitleState
        {
            public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
            public Dictionary<string, List<CatalogItem>> Catalogs = new Dictionary<string, List<CatalogItem>>();
            public Dictionary<string, string> TitleData = new Dictionary<string, string>();
        }

        private static TitleState state;
        private static string filePath;
        /// <summary>
        /// Session tickets live only in this dictionary, so they last until Reset or a new start
        /// and never expire, unlike the service's tickets, which time out.
        /// </summary>
        private static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> failingFunctions = new Dictionary<string, string>();
        private static readonly System.Random random = new System.Random();

        // State and persistence

        internal static TitleState State
        {
            get
            {
                if (state == null)
                {
                    Load();
                }
                return state;
            }
        }

        private static void Load()
        {
            string folder = Environment.GetEnvironmentVariable(DataFolderVariable);
            if (string.IsNullOrEmpty(folder))
            {
                folder = Application.persistentDataPath;
            }
            filePath = Path.Combine(folder, FileName);
            state = null;
            if (File.Exists(filePath))
            {
                state = JsonConvert.DeserializeObject<TitleState>(File.ReadAllText(filePath));
            }
            if (state == null)
            {
                state = new TitleState();
            }
        }

        internal static void Save()
        {
            TitleState current = State;
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            string temporary = filePath + ".tmp";
            File.WriteAllText(temporary, JsonConvert.SerializeObject(current, Formatting.Indented));
            File.Move(temporary, filePath, true);
        }

        /// <summary>Forgets the in-memory title, the sessions and the failing functions; the file stays.</summary>
        internal static void Reset()
        {
            state = null;
            filePath = null;
            sessions.Clear();
            failingFunctions.Clear();
        }

        internal static void SetFailingFunction(string functionName, string error)
        {
            if (error == null)
            {
                failingFunctions.Remove(functionName);
            }
            else
            {
                failingFunctions[functionName] = error;
            }
        }

        private static T Copy<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        private static string NewId(int hexDigits)
        {
            char[] digits = new char[hexDigits];
            for (int i = 0; i < hexDigits; i++)
            {
                digits[i] = "0123456789ABCDEF"[random.Next(16)];
            }
            return new string(digits);
        }

        // Accounts and sessions

        internal static Account FindAccount(string playFabId)
        {
            Account account;
            if (playFabId != null && State.Accounts.TryGetValue(playFabId, out account))
            {
                return account;
            }
            return null;
        }

        internal static Account AccountForSession(string sessionTicket)
        {
            string playFabId;
            if (string.IsNullOrEmpty(sessionTicket) || !sessions.TryGetValue(sessionTicket, out playFabId))
            {
                throw new Refusal(PlayFabErrorCode.NotAuthenticated, "This API method requires a logged-in player: no valid session ticket");
            }
            Account account = FindAccount(playFabId);
            if (account == null)
            {
                throw new Refusal(PlayFabErrorCode.NotAuthenticated, "The session's account no longer exists");
            }
            return account;
        }

        private static void CheckTitleId(string titleId)
        {
            if (string.IsNullOrEmpty(titleId) && string.IsNullOrEmpty(PlayFabSettings.TitleId))
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, "A TitleId must be set (PlayFabSettings.TitleId) to log in");
            }
        }

        private static LoginResult LogIn(Func<Account, bool> matches, Action<Account> identify, bool createAccount, string who)
        {
            Account account = State.Accounts.Values.FirstOrDefault(matches);
            bool newlyCreated = false;
            if (account == null)
            {
                if (!createAccount)
                {
                    throw new Refusal(PlayFabErrorCode.AccountNotFound, "User not found: " + who);
                }
                string playFabId;
                do
                {
                    playFabId = NewId(16);
                }
                while (State.Accounts.ContainsKey(playFabId));
                account = new Account();
                account.PlayFabId = playFabId;
                account.Created = DateTime.UtcNow;
                // A new account starts with only CO at 0, whereas the service starts it with each
                // currency the title defines, at that currency's initial deposit.
                account.VirtualCurrency["CO"] = 0;
                identify(account);
                State.Accounts[playFabId] = account;
                newlyCreated = true;
            }
            DateTime? previousLogin = account.LastLogin;
            DateTime now = DateTime.UtcNow;
            if (account.FirstLogin == null)
            {
                account.FirstLogin = now;
            }
            account.LastLogin = now;
            Save();

            string ticket = account.PlayFabId + "-" + NewId(32);
            sessions[ticket] = account.PlayFabId;
            // Only four result fields are filled. No InfoResultPayload is built from the request's
            // InfoRequestParameters and no EntityToken is issued, though the service can return
            // both.
            LoginResult result = new LoginResult();
            result.PlayFabId = account.PlayFabId;
            result.SessionTicket = ticket;
            result.NewlyCreated = newlyCreated;
            result.LastLoginTime = previousLogin;
            return result;
        }

        internal static LoginResult LoginWithCustomID(LoginWithCustomIDRequest request)
        {
            CheckTitleId(request.TitleId);
            string customId = request.CustomId;
            if (string.IsNullOrEmpty(customId))
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, "CustomId is required");
            }
            return LogIn(a => a.CustomId == customId, a => a.CustomId = customId, request.CreateAccount == true, "custom id " + customId);
        }

        internal static LoginResult LoginWithFacebook(LoginWithFacebookRequest request)
        {
            CheckTitleId(request.TitleId);
            string facebookId = Facebook.Unity.FBStandIn.UserIdForToken(request.AccessToken);
            if (facebookId == null)
            {
                throw new Refusal(PlayFabErrorCode.FacebookAPIError, "Facebook rejected the access token");
            }
            return LogIn(a => a.FacebookId == facebookId, a => a.FacebookId = facebookId, request.CreateAccount == true, "Facebook user " + facebookId);
        }

        // Player data

        internal static GetUserDataResult GetUserData(Account account)
        {
            // This always returns the caller's whole data. The request's Keys and PlayFabId, with
            // which the service narrows the keys or reads another player, are not taken, and no
            // DataVersion is set.
            GetUserDataResult result = new GetUserDataResult();
            result.Data = Copy(account.Data);
            return result;
        }

        internal static UpdateUserDataResult UpdateUserData(Account account, UpdateUserDataRequest request)
        {
            // Keys are removed here only by a null value. The request's KeysToRemove and
            // Permission, which the service applies, are not read, and no DataVersion is returned.
            if (request.Data != null)
            {
                DateTime now = DateTime.UtcNow;
                foreach (KeyValuePair<string, string> pair in request.Data)
                {
                    if (pair.Value == null)
                    {
                        account.Data.Remove(pair.Key);
                    }
                    else
                    {
                        UserDataRecord record = new UserDataRecord();
                        record.Value = pair.Value;
                        record.LastUpdated = now;
                        account.Data[pair.Key] = record;
                    }
                }
                Save();
            }
            return new UpdateUserDataResult();
        }

        internal static GetTitleDataResult GetTitleData()
        {
            GetTitleDataResult result = new GetTitleDataResult();
            // This returns every title data key, whereas the service can limit its answer to the
            // request's Keys, which this method never receives.
            result.Data = new Dictionary<string, string>(State.TitleData);
            return result;
        }

        // Currency, catalogues and inventory

        internal static int AddVirtualCurrency(Account account, string currency, int amount)
        {
            int balance;
            account.VirtualCurrency.TryGetValue(currency, out balance);
            balance += amount;
            account.VirtualCurrency[currency] = balance;
            Save();
            return balance;
        }

        internal static void AddCatalogItem(string catalogVersion, string itemId, string displayName, uint price, string currency)
        {
            List<CatalogItem> catalog;
            if (!State.Catalogs.TryGetValue(catalogVersion, out catalog))
            {
                catalog = new List<CatalogItem>();
                State.Catalogs[catalogVersion] = catalog;
            }
            CatalogItem item = catalog.Find(c => c.ItemId == itemId);
            if (item == null)
            {
                item = new CatalogItem();
                item.ItemId = itemId;
                item.CatalogVersion = catalogVersion;
                item.VirtualCurrencyPrices = new Dictionary<string, uint>();
                catalog.Add(item);
            }
            item.DisplayName = displayName;
            item.VirtualCurrencyPrices[currency] = price;
            Save();
        }

        internal static GetCatalogItemsResult GetCatalogItems(GetCatalogItemsRequest request)
        {
            List<CatalogItem> catalog;
            GetCatalogItemsResult result = new GetCatalogItemsResult();
            // A null CatalogVersion looks up the empty-string version here, so it finds nothing
            // unless such a version was added, whereas the service then uses the title's primary
            // catalogue.
            result.Catalog = State.Catalogs.TryGetValue(request.CatalogVersion ?? string.Empty, out catalog)
                ? Copy(catalog)
                : new List<CatalogItem>();
            return result;
        }

        internal static PurchaseItemResult PurchaseItem(Account account, PurchaseItemRequest request)
        {
            List<CatalogItem> catalog;
            CatalogItem item = null;
            // As in GetCatalogItems, a null CatalogVersion does not fall back to the primary
            // catalogue as it does in the service, so such a purchase is normally refused with
            // ItemNotFound.
            if (State.Catalogs.TryGetValue(request.CatalogVersion ?? string.Empty, out catalog))
            {
                item = catalog.Find(c => c.ItemId == request.ItemId);
            }
            if (item == null)
            {
                throw new Refusal(PlayFabErrorCode.ItemNotFound, "Item " + request.ItemId + " not found in catalog " + request.CatalogVersion);
            }
            string currency = request.VirtualCurrency;
            uint price;
            if (currency == null || item.VirtualCurrencyPrices == null || !item.VirtualCurrencyPrices.TryGetValue(currency, out price))
            {
                throw new Refusal(PlayFabErrorCode.WrongVirtualCurrency, "Item " + item.ItemId + " cannot be bought with " + currency);
            }
            if (request.Price != price)
            {
                throw new Refusal(PlayFabErrorCode.WrongPrice, "Item " + item.ItemId + " costs " + price + " " + currency + ", not " + request.Price);
            }
            int balance;
            account.VirtualCurrency.TryGetValue(currency, out balance);
            if (balance < price)
            {
                throw new Refusal(PlayFabErrorCode.InsufficientFunds, "Insufficient funds: " + balance + " " + currency + ", price " + price);
            }
            account.VirtualCurrency[currency] = balance - (int)price;

            ItemInstance instance = new ItemInstance();
            instance.ItemId = item.ItemId;
            instance.ItemInstanceId = NewId(16);
            instance.CatalogVersion = item.CatalogVersion;
            instance.DisplayName = item.DisplayName;
            instance.PurchaseDate = DateTime.UtcNow;
            instance.UnitCurrency = currency;
            instance.UnitPrice = price;
            account.Inventory.Add(instance);
            Save();

            PurchaseItemResult result = new PurchaseItemResult();
            result.Items = new List<ItemInstance> { Copy(instance) };
            return result;
        }

        internal static GetPlayerCombinedInfoResult GetPlayerCombinedInfo(Account account, GetPlayerCombinedInfoRequest request)
        {
            GetPlayerCombinedInfoRequestParams ask = request.InfoRequestParameters ?? new GetPlayerCombinedInfoRequestParams();
            GetPlayerCombinedInfoResultPayload payload = new GetPlayerCombinedInfoResultPayload();
            // Only these four flags are honoured. Others the service answers, such as title data,
            // statistics or the player profile, leave their payload fields unset here. AccountInfo
            // also carries no linked custom id or Facebook details.
            if (ask.GetUserAccountInfo)
            {
                payload.AccountInfo = new UserAccountInfo();
                payload.AccountInfo.PlayFabId = account.PlayFabId;
                payload.AccountInfo.Created = account.Created;
                payload.AccountInfo.TitleInfo = new UserTitleInfo();
                payload.AccountInfo.TitleInfo.Created = account.Created;
                payload.AccountInfo.TitleInfo.FirstLogin = account.FirstLogin;
                payload.AccountInfo.TitleInfo.LastLogin = account.LastLogin;
            }
            if (ask.GetUserData)
            {
                payload.UserData = Copy(account.Data);
            }
            if (ask.GetUserVirtualCurrency)
            {
                payload.UserVirtualCurrency = new Dictionary<string, int>(account.VirtualCurrency);
            }
            if (ask.GetUserInventory)
            {
                payload.UserInventory = Copy(account.Inventory);
            }
            GetPlayerCombinedInfoResult result = new GetPlayerCombinedInfoResult();
            result.PlayFabId = account.PlayFabId;
            result.InfoResultPayload = payload;
            return result;
        }

        // CloudScript: the functions the game calls, run as plain server functions.

        internal static ExecuteCloudScriptResult ExecuteCloudScript(Account account, ExecuteCloudScriptRequest request)
        {
            ExecuteCloudScriptResult result = new ExecuteCloudScriptResult();
            result.FunctionName = request.FunctionName;
            result.Revision = CloudScriptRevision;
            result.Logs = new List<LogStatement>();

            string failure;
            if (request.FunctionName != null && failingFunctions.TryGetValue(request.FunctionName, out failure))
            {
                result.Error = ScriptError(failure, "The function " + request.FunctionName + " failed (PlayFabStandIn.FailCloudScript)");
                return result;
            }

            JObject args = Arguments(request.FunctionParameter);
            try
            {
                switch (request.FunctionName)
                {
                    case "validateRewardedVideoPrize":
                    case "validateOfferWallPrize":
                        result.FunctionResult = GrantReward(account, args, result.Logs);
                        break;
                    case "transferGuestAccount":
                        result.FunctionResult = TransferGuestAccount(account, args, result.Logs);
                        break;
                    case "helloWorld":
                        result.FunctionResult = HelloWorld(account, args, result.Logs);
                        break;
                    default:
                        result.Error = ScriptError("CloudScriptNotFound", "No function named " + request.FunctionName + " was found to execute");
                        break;
                }
            }
            catch (Refusal refusal)
            {
                result.FunctionResult = null;
                result.Error = ScriptError("JavascriptException", refusal.Message);
                result.Logs.Add(Log("Error", refusal.Message, null));
            }
            return result;
        }

        private static ScriptExecutionError ScriptError(string error, string message)
        {
            ScriptExecutionError scriptError = new ScriptExecutionError();
            scriptError.Error = error;
            scriptError.Message = message;
            return scriptError;
        }

        private static LogStatement Log(string level, string message, object data)
        {
            LogStatement log = new LogStatement();
            log.Level = level;
            log.Message = message;
            log.Data = data;
            return log;
        }

        private static JObject Arguments(object functionParameter)
        {
            if (functionParameter == null)
            {
                return new JObject();
            }
            try
            {
                JToken token = functionParameter is string
                    ? JToken.Parse((string)functionParameter)
                    : JToken.FromObject(functionParameter);
                return token as JObject ?? new JObject();
            }
            catch (JsonException)
            {
                return new JObject();
            }
        }

        private static string Text(JObject args, string name)
        {
            JToken token = args[name];
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        // validateRewardedVideoPrize / validateOfferWallPrize: { currencyCode, amount } (the test scene sends
        // { inputCurrency, inputValue }); grants the amount and answers { reward: { VirtualCurrency, BalanceChange, Balance } }.
        private static JsonObject GrantReward(Account account, JObject args, List<LogStatement> logs)
        {
            string currency = Text(args, "currencyCode") ?? Text(args, "inputCurrency");
            string amountText = Text(args, "amount") ?? Text(args, "inputValue");
            int amount;
            if (string.IsNullOrEmpty(currency) || !int.TryParse(amountText, out amount) || amount <= 0)
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, "Invalid reward: currency '" + currency + "', amount '" + amountText + "'");
            }
            int balance = AddVirtualCurrency(account, currency, amount);
            logs.Add(Log("Info", "Granted " + amount + " " + currency + " to " + account.PlayFabId, null));

            JsonObject reward = new JsonObject();
            reward["VirtualCurrency"] = currency;
            reward["BalanceChange"] = amount;
            reward["Balance"] = balance;
            JsonObject answer = new JsonObject();
            answer["reward"] = reward;
            return answer;
        }

        // helloWorld: { inputValue } (the test scene's greeting); logs it and answers { message } built from it and
        // the caller's id, granting nothing.
        private static JsonObject HelloWorld(Account account, JObject args, List<LogStatement> logs)
        {
            string input = Text(args, "inputValue");
            logs.Add(Log("Info", "helloWorld got inputValue " + input, null));

            JsonObject answer = new JsonObject();
            answer["message"] = "Player " + account.PlayFabId + " sent " + input;
            return answer;
        }

        // transferGuestAccount: { playFabId } of a guest account whose user data "transferToFacebookUser" names the
        // caller's Facebook user; moves the guest's user data, currency and items to the caller.
        private static JsonObject TransferGuestAccount(Account caller, JObject args, List<LogStatement> logs)
        {
            string guestId = Text(args, "playFabId");
            Account guest = FindAccount(guestId);
            if (guest == null || guest == caller)
            {
                throw new Refusal(PlayFabErrorCode.AccountNotFound, "No guest account " + guestId + " to transfer");
            }
            UserDataRecord permission;
            if (caller.FacebookId == null || !guest.Data.TryGetValue("transferToFacebookUser", out permission) || permission.Value != caller.FacebookId)
            {
                throw new Refusal(PlayFabErrorCode.InvalidParams, "Account " + guestId + " is not marked for transfer to this Facebook user");
            }
            guest.Data.Remove("transferToFacebookUser");

            int keys = guest.Data.Count;
            DateTime now = DateTime.UtcNow;
            foreach (KeyValuePair<string, UserDataRecord> pair in guest.Data)
            {
                UserDataRecord record = new UserDataRecord();
                record.Value = pair.Value.Value;
                record.LastUpdated = now;
                caller.Data[pair.Key] = record;
            }
            guest.Data.Clear();

            foreach (string currency in guest.VirtualCurrency.Keys.ToList())
            {
                int balance;
                caller.VirtualCurrency.TryGetValue(currency, out balance);
                caller.VirtualCurrency[currency] = balance + guest.VirtualCurrency[currency];
                guest.VirtualCurrency[currency] = 0;
            }

            int items = guest.Inventory.Count;
            caller.Inventory.AddRange(guest.Inventory);
            guest.Inventory.Clear();
            Save();
            logs.Add(Log("Info", "Transferred guest " + guestId + " to " + caller.PlayFabId, null));

            JsonObject answer = new JsonObject();
            answer["from"] = guestId;
            answer["to"] = caller.PlayFabId;
            answer["userDataKeys"] = keys;
            answer["items"] = items;
            return answer;
        }
    }
}
