/*
 * Backs an online player's profile with PlayFab user data held in a local string dictionary.
 * Property setters write into that dictionary and mark changed keys as pending.
 * DownloadPlayFabUserInfo fills it from the server along with account, currency and inventory
 * data, and Save pushes progress plus the pending keys back. Progress is stored as many keys that
 * share a prefix and dart choices as one JSON string, while coins and the photo live outside the
 * dictionary. Changes raise ProfileManager's update event unless a download is being applied, in
 * which case one event is sent at its end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using static Bullsi;
using QUAVITO.Localisation;
using QUAVITO.DataIO;

public class PlayFabProfile: Profile, OnlineProfile
{
    #region Construtors

    /// <summary>
    /// Only the id and login type are fixed here; names, progress, coins and inventory stay empty
    /// or default until DownloadPlayFabUserInfo completes.
    /// </summary>
    public PlayFabProfile(string pfid, LoginType loginType):base()
    {
        playFabId = pfid;
        _loginType = loginType;
    }

    #endregion // Constructors

    #region Profile implementation

    static readonly string  keyFirstName    = "FirstName";
    static readonly string  keySurname      = "Surname";
    static readonly string  keyNickname     = "Nickname";
    static readonly string  keyDartsConfig  = "DartsConfig";
    /// <summary>
    /// Each progress field is stored under its own key, formed from this prefix and the field's
    /// key, which is how LoadProgress picks progress keys out of the store.
    /// </summary>
    static readonly string  keyPrefixProgress   = "Progress:";

    public string  firstName
    {
        get
        {
            LocalisationConfigurator l10n;
            switch (_loginType)
            {
            // Being a guest player is pretty much like being an offline one
            case LoginType.Guest:
                // Guests always get the localised default guest name, whatever is stored under the
                // first-name key.
                l10n = UnityEngine.UI.TextExtension.FetchConfigurator();
                return l10n.LocalisedString("${GuestDefaultName}");

            // New profiles don't have a defined firstName
            case LoginType.New:
                // New and other login types read the stored value alike, giving empty text rather
                // than null when the key is absent.
                string name1 = GetKey(keyFirstName);
                return name1 == null ? string.Empty : name1;

            default:
                string name2 = GetKey(keyFirstName);
                return name2 == null ? string.Empty : name2;
            }
        }
        set { SetKeyValue(keyFirstName, value); }
    }

    public string  surname
    {
        get
        {
            switch (_loginType)
            {
            // Being guest we don't have surname, use membershipID for our gamer tag
            case LoginType.Guest:
                // The PlayFab id stands in as a guest's surname, so a guest's full name is the
                // default guest name, a space, then the id.
                return membershipId;

            // New profiles don't have a defined surname
            case LoginType.New:
                string name = GetKey(keySurname);
                return name == null ? string.Empty : name;

            default:
                string name2 = GetKey(keySurname);
                return name2 == null ? string.Empty : name2;
            }
        }
        set { SetKeyValue(keySurname, value); }
    }

    public string  nickname
    {
        get
        {
            switch (_loginType)
            {
            // Being guest we don't have nickname
            case LoginType.Guest:
                return string.Empty;

            // New profiles don't have a defined nickname
            case LoginType.New:
                string name = GetKey(keyNickname);
                return name == null ? string.Empty : name;

            default:
                string name2 = GetKey(keyNickname);
                return name2 == null ? string.Empty : name2;
            }
        }
        set { SetKeyValue(keyNickname, value); }
    }

    public string  fullName
    {
        get { return firstName + " " + surname; }
    }

    public DateTime  firstLoginTime
    {
        get { return _firstLogin; }
    }

    public LoginType loginType {get{ return _loginType; }}

    OnlineProgression _progress = new OnlineProgression();
    public Progression progress
    {
        get { return _progress; }
    }

    /// <summary>
    /// Starts empty because the null list adds nothing; the download replaces this instance with
    /// one built from the server inventory.
    /// </summary>
    PlayFabInventory _inventory = new PlayFabInventory(null);
    public Inventory inventory
    {
        get { return _inventory; }
    }

    public DartConfig[] darts
    {
        get
        {
            // With nothing stored, the profile reports a single default dart.
            string dartsData = GetKey(keyDartsConfig);
            if (dartsData == null)
                return new DartConfig[] {DartConfig.DefaultDart()};
            // The array is wrapped in an object because Unity's JsonUtility does not handle a
            // top-level array; the setter writes the same shape as one JSON string under one key.
            DartConfigArrayWrapper wrapper = JsonUtility.FromJson<DartConfigArrayWrapper>(dartsData);
            return wrapper.darts;
        }
        set
        {
            DartConfigArrayWrapper wrapper = new DartConfigArrayWrapper();
            wrapper.darts = value;
            SetKeyValue(keyDartsConfig, JsonUtility.ToJson(wrapper));
        }
    }

    #endregion

    #region OnlineProfile implementation

    public string   membershipId
    {
        get { return playFabId; }
    }

    public string   photoURL
    {
        get { return _photoURL; }
        set
        {
            _photoURL = value;
            // The setter only starts the download; photo keeps its previous texture until the
            // callback runs.
            Debug.Log("Downloading profile photo from: " + value);
            BackgroundLoader.LoadImageURL(value,
                delegate(Texture2D texture)
                {
                    _photoTexture = texture;
                    Debug.Log(string.Format("Profile photo download complete. Texture size is {0}x{1}",
                        texture.width, texture.height));
                    // The event is held back while a download result is being applied, because
                    // DownloadPlayFabUserInfo sends one at its end.
                    if (!deferUpdateEvents)
                        ProfileManager.SendProfileUpdatedEvent();
                }
            );
        }
    }

    public int coins
    {
        get { return _coins; }
        set
        {
            _coins = value;
            if (!deferUpdateEvents)
                ProfileManager.SendProfileUpdatedEvent();
        }
    }

    public int stars
    {
        get
        {
            string nick = nickname;
            return nick != null && nick.Length > 0 ? 1 : 0;
        }
    }

    public Texture2D photo {get{return _photoTexture;}}

    #endregion

    #region PlayFab data API

    // Online PlayFab Id
    readonly string playFabId;
    readonly LoginType  _loginType;

    /// <summary>
    /// Every user-data value this profile knows, keyed as on PlayFab; the getters read only this
    /// and never the server.
    /// </summary>
    Dictionary<string, string> localDataStore = new Dictionary<string, string>();
    /// <summary>
    /// Keys whose local value changed since they were last saved or loaded; SaveChangedKeys sends
    /// exactly these.
    /// </summary>
    HashSet<string> pendingKeys = new HashSet<string>();
    /// <summary>
    /// True only while a download result is being applied, so that its many changes produce a
    /// single update event.
    /// </summary>
    bool deferUpdateEvents = false;
    DateTime    _firstLogin = DateTime.Now;
    int         _coins;
    string      _photoURL;
    Texture2D   _photoTexture;

    #region Public load/save methods

    void SetKeyValue(string key, string value)
    {
        // A missing key counts as null, so storing null on an absent key marks nothing pending;
        // strings compare by value, so writing the same text again marks nothing either.
        string oldValue = !localDataStore.ContainsKey(key) ? null : localDataStore[key];
        localDataStore[key] = value;
        if (value != oldValue)
            pendingKeys.Add(key);
    }

    string GetKey(string key)
    {
        return !localDataStore.ContainsKey(key) ? null : localDataStore[key];
    }

    public void DownloadPlayFabUserInfo()
    {
        PlayFab.ClientModels.GetPlayerCombinedInfoRequest request =
            new PlayFab.ClientModels.GetPlayerCombinedInfoRequest();
        request.InfoRequestParameters = new PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams();
        request.InfoRequestParameters.GetUserData = true;
        request.InfoRequestParameters.GetUserAccountInfo = true;
        request.InfoRequestParameters.GetUserVirtualCurrency = true;
        request.InfoRequestParameters.GetUserInventory = true;
        PlayFabClientAPI.GetPlayerCombinedInfo(request,
            delegate(GetPlayerCombinedInfoResult result)
            {
                // Set for as long as the result is being applied, and cleared after the single
                // update event at the end.
                deferUpdateEvents = true;

                UserAccountInfo acctInfo = result.InfoResultPayload.AccountInfo;
                // A missing first-login time on the account falls back to the moment the data
                // arrives.
                _firstLogin = acctInfo.TitleInfo.FirstLogin == null ? DateTime.Now : (DateTime)acctInfo.TitleInfo.FirstLogin;

                // Load game user info
                Dictionary<string, UserDataRecord> ud = result.InfoResultPayload.UserData;
                foreach (var keyObj in ud)
                {
                    UserDataRecord record = keyObj.Value;
                    // Server values overwrite local ones key by key; a key that is only local
                    // stays, and keeps its pending flag below.
                    localDataStore[keyObj.Key] = record.Value;
                }
                // Must come after the user-data copy, since progress is rebuilt only from the
                // prefixed keys now in the store.
                LoadProgress();

                // Load game inventory info
                Dictionary<string, int> uvc = result.InfoResultPayload.UserVirtualCurrency;
                // Assigned to the field rather than the coins property, so no separate update
                // event is raised here.
                _coins = uvc["CO"];

                List<ItemInstance> items = result.InfoResultPayload.UserInventory;
                _inventory = new PlayFabInventory(items);

                // This runs after the copy, so a local edit to a key the server also returned is
                // both overwritten and dropped from the pending set.
                pendingKeys.ExceptWith(ud.Keys);

                ProfileManager.SendProfileUpdatedEvent();
                deferUpdateEvents = false;
                return;
            },
            delegate(PlayFabError error)
            {
                Debug.Log("Failed to load data from PlayFab: " + error.ErrorMessage);
            }
        );
    }

    void SaveChangedKeys(Action<OnlineProfile> success, Action<string> failure)
    {
        // Sends only the pending keys with their current store values; e.g. after changing just
        // the nickname, the request carries that one key.
        Dictionary<string, string> changes = new Dictionary<string, string>();
        foreach (string key in pendingKeys)
            changes[key] = localDataStore[key];

        PlayFab.ClientModels.UpdateUserDataRequest request = new PlayFab.ClientModels.UpdateUserDataRequest();
        request.Data = changes;
        PlayFabClientAPI.UpdateUserData(request,
            delegate(UpdateUserDataResult result)
            {
                // Pending keys are cleared only on success, so a failed save is sent again on the
                // next Save; only keys still holding the values sent are cleared, so a change made
                // while the request was on its way goes with the next Save.
                foreach (var change in changes)
                    if (localDataStore[change.Key] == change.Value)
                        pendingKeys.Remove(change.Key);
                if (success != null)
                    success(this);
            },
            delegate(PlayFabError error)
            {
                if (failure != null)
                    failure(error.ErrorMessage);
            }
        );
    }

    /// <summary>
    /// Progress is written into the store first, so its changed keys join the pending set that
    /// SaveChangedKeys sends. The update event is raised right after the request is issued, without
    /// waiting for PlayFab's reply; success or failure arrives later through the callbacks.
    /// </summary>
    public void Save(Action success = null, Action<string> failure = null)
    {
        SaveProgress();
        SaveChangedKeys(
            delegate(OnlineProfile profile)
            {
                if (success != null)
                    success();
            },
            delegate(string errorMsg)
            {
                if (failure != null)
                    failure(errorMsg);
            }
        );
        if (!deferUpdateEvents)
            ProfileManager.SendProfileUpdatedEvent();
    }

    public void RefreshBalance()
    {
        PlayFab.ClientModels.GetPlayerCombinedInfoRequest request =
            new PlayFab.ClientModels.GetPlayerCombinedInfoRequest();
        request.InfoRequestParameters = new PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams();
        request.InfoRequestParameters.GetUserVirtualCurrency = true;
        PlayFabClientAPI.GetPlayerCombinedInfo(request,
            delegate(GetPlayerCombinedInfoResult result)
            {
                Dictionary<string, int> uvc = result.InfoResultPayload.UserVirtualCurrency;
                // Goes through the coins setter, so listeners hear of the new balance unless a
                // download is being applied.
                coins = uvc["CO"];
            },
            delegate(PlayFabError error)
            {
                Debug.Log("Failed to fetch balance from PlayFab: " + error.ErrorMessage);
            }
        );
    }

    #endregion // Public load/save methods

    #region Private load/save methods

    void SaveProgress()
    {
        // Serialise, breaking down the data by fields
        Dictionary<string, string> changes = DictionaryArchivableExtension.SaveAddingKeyPrefix(_progress, keyPrefixProgress);
        foreach (var pair in changes)
            SetKeyValue(pair.Key, pair.Value);
    }

    void LoadProgress()
    {
        Dictionary<string, string> progressData = new Dictionary<string, string>();
        // Scans the whole store for the prefix, so progress keys that came from the server and any
        // set locally are both included.
        foreach (var pair in localDataStore)
            if (pair.Key.StartsWith(keyPrefixProgress))
                progressData[pair.Key] = pair.Value;

        DictionaryArchivableExtension.LoadRemovingKeyPrefix(_progress, progressData, keyPrefixProgress);
    }

    [Serializable]
    class DartConfigArrayWrapper
    {
        public DartConfig[] darts;
    }

    #endregion // Private load/save methods

    #endregion // PlayFab data API
}
