/*
 * Checks login and start-up against PlayFab and Facebook on the host's stepped clock. FreshStart
 * gives a new persistent data folder, Restart quits and resets the host while keeping that folder,
 * and both end in NewProcess, which clears the static login and profile state and re-initialises
 * the login manager. LogIn turns any login method that reports a bool into a value the test can
 * assert, null if nothing answered within 5 s. TournamentTests reuses FreshStart and NewProcess.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using QUAVITO;
using QUAVITO.Monetisation;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Bullsi;

public class StartTests
{
    // A fresh engine, services and persistent data folder.
    internal static void FreshStart()
    {
        Host.Reset();
        // A GUID folder name gives each run its own saved files.
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "darts-" + Guid.NewGuid().ToString("N"));
        NewProcess();
    }

    // The app closes and starts again on the same device and data.
    static void Restart()
    {
        Host.Quit();
        Host.Reset();
        NewProcess();
    }

    // What a new process starts with: no session, no profile yet, the title set as the loading scene sets it.
    internal static void NewProcess()
    {
        PlayFabStandIn.Reset();
        FBStandIn.Reset();
        ProfileManager.currentProfile = null;
        // The ID is cleared before Init so no account from an earlier test looks logged in.
        PlayFabLoginManager.PlayFabID = string.Empty;
        PlayFabLoginManager.Init("TEST_TITLE");
    }

    static bool? LogIn(Action<Action<bool>> login)
    {
        bool? result = null;
        login(success => result = success);
        // The wait's own result is ignored; a callback that never comes leaves the returned value
        // null.
        Host.RunUntil(() => result != null, 5f);
        // A further 0.2 s lets work that follows the callback, such as the profile download,
        // finish.
        Host.Step(0.2f);
        return result;
    }

    static bool? LogInWithFacebook()
    {
        FB.Init();
        // The SDK is given a step to finish initialising before the login starts.
        Host.Step(0.1f);
        return LogIn(PlayFabLoginManager.LoginWithFacebook);
    }

    [Fact]
    public void TheLoadingSceneLogsInAgainAndOpensTheTitle()
    {
        FreshStart();
        LogIn(PlayFabLoginManager.LoginWithDeviceID);
        string guestId = PlayFabLoginManager.PlayFabID;
        Restart();

        GameObject fader = Host.CreatePrefab("Prefabs/Scene Fader");
        // The loading scene fades through the scene fader, so its prefab must exist with an
        // animator.
        fader.AddComponent<SceneFader>().animator = fader.AddComponent<Animator>();
        Host.RegisterScene("Mobile_LoadingApp", () =>
            new GameObject("Loading").AddComponent<LoadingAppController>().nextScene = Bullsi.Scene.Title);
        SceneManager.LoadScene("Mobile_LoadingApp");
        Host.Step(1f);
        // The loading animation is not played here, so its end is signalled by hand.
        UnityEngine.Object.FindObjectOfType<LoadingAppController>().SendMessage("OnAnimationFinished");

        Assert.True(Host.RunUntil(() => Host.SceneLoads.Contains("Mobile_Title"), 5f));
        Assert.True(PlayFabLoginManager.IsLoggedIn);
        Assert.Equal(guestId, ((OnlineProfile)ProfileManager.currentProfile).membershipId);
        // A coins validator object is created as part of logging back in.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayFabCoinsValidator>());
    }

    [Fact]
    public void AGuestLoginMakesAPlayFabProfileCurrentAndAutoLoginFindsTheSameAccount()
    {
        FreshStart();
        int updates = 0;
        // Counts profileUpdatedEvent raises so the test can check how often the profile changed.
        EventHandler counter = (sender, args) => updates++;
        ProfileManager.profileUpdatedEvent += counter;
        try
        {
            Assert.True(LogIn(PlayFabLoginManager.LoginWithDeviceID));
            PlayFabProfile guest = Assert.IsType<PlayFabProfile>(ProfileManager.currentProfile);
            Assert.Equal(LoginType.Guest, guest.loginType);
            Assert.Equal(PlayFabLoginManager.PlayFabID, guest.membershipId);
            Assert.Equal(2, updates); // made current, then downloaded

            Restart();
            // After a restart on the same data, automatic login reaches the account the guest
            // login made.
            Assert.True(LogIn(PlayFabLoginManager.AutoLogin));
            Assert.Equal(guest.membershipId, ((OnlineProfile)ProfileManager.currentProfile).membershipId);
        }
        finally
        {
            // Unsubscribing in finally keeps the static event from holding the counter into later
            // tests, even when an assertion fails.
            ProfileManager.profileUpdatedEvent -= counter;
        }
    }

    [Fact]
    public void AFacebookLoginAfterAGuestLoginMovesTheGuestsDataToTheFacebookAccount()
    {
        FreshStart();
        LogIn(PlayFabLoginManager.LoginWithDeviceID);
        string guestId = PlayFabLoginManager.PlayFabID;
        OnlineProfile guest = (OnlineProfile)ProfileManager.currentProfile;
        guest.nickname = "Arrows";
        guest.Save();
        // Currency added on the server for the guest must also move to the Facebook account.
        PlayFabStandIn.AddVirtualCurrency(25);
        Host.Step(0.2f);

        Assert.True(LogInWithFacebook());

        OnlineProfile player = Assert.IsAssignableFrom<OnlineProfile>(ProfileManager.currentProfile);
        Assert.Equal(LoginType.Facebook, player.loginType);
        // The Facebook login gives a new account ID, yet the nickname and coins came across, and
        // the full name comes from the Facebook side.
        Assert.NotEqual(guestId, player.membershipId);
        Assert.Equal("Arrows", player.nickname);
        Assert.Equal(25, player.coins);
        Assert.Equal("Alex Player", player.fullName);

        // The next start logs in to the Facebook account again.
        Restart();
        Assert.True(LogInWithFacebook());
        Assert.Equal(player.membershipId, PlayFabLoginManager.PlayFabID);
    }

    [Fact]
    public void LoginsThatCannotGoThroughCompleteWithFalseAndLeaveThePlayerLoggedOut()
    {
        FreshStart();
        // A fresh data folder holds no earlier login, so automatic login reports false.
        Assert.False(LogIn(PlayFabLoginManager.AutoLogin)); // no earlier login

        FBStandIn.CancelLogins = true;
        Assert.False(LogInWithFacebook());
        Assert.False(FB.IsLoggedIn);

        Assert.False(LogIn(PlayFabLoginManager.LoginWithGoogle));

        // The server fails to move a guest's data to the new Facebook account
        LogIn(PlayFabLoginManager.LoginWithDeviceID);
        FBStandIn.CancelLogins = false;
        // The guest login succeeds, but making the server's transferGuestAccount script fail makes
        // the following Facebook login report false, leaves no one logged in and makes the profile
        // offline.
        PlayFabStandIn.FailCloudScript("transferGuestAccount", "Refused");
        Assert.False(LogInWithFacebook());

        Assert.False(PlayFabLoginManager.IsLoggedIn);
        Assert.Equal(LoginType.Offline, ProfileManager.currentProfile.loginType);
    }

    [Fact]
    public void SavedNamesAndDartsComeBackInAFreshDownload()
    {
        FreshStart();
        LogInWithFacebook();
        OnlineProfile player = (OnlineProfile)ProfileManager.currentProfile;
        DartConfig dart = new DartConfig { flight = DartFlight.StandardBlue, shaft = DartShaft.BlueMetal, barrel = DartBarrel.BrassStandard };
        player.firstName = "Sam";
        player.darts = new[] { dart, DartConfig.DefaultDart() };
        bool saved = false;
        // The first save is still pending when the nickname changes, so the second save after the
        // callback is what carries "Ace".
        player.Save(() => saved = true);
        player.nickname = "Ace"; // changed while the save is on its way, then saved again
        Host.RunUntil(() => saved, 2f);
        player.Save();
        Host.Step(0.2f);

        // A new profile object for the same account downloads from the server, so the checks below
        // read what was stored, not the fields in memory.
        PlayFabProfile fresh = new PlayFabProfile(player.membershipId, LoginType.Facebook);
        fresh.DownloadPlayFabUserInfo();
        Host.Step(0.2f);

        Assert.Equal("Sam", fresh.firstName);
        // The surname was never set by the test; it comes from the Facebook account's name.
        Assert.Equal("Player", fresh.surname);
        Assert.Equal("Ace", fresh.nickname);
        Assert.Equal(2, fresh.darts.Length);
        Assert.Equal(dart.shaft, fresh.darts[0].shaft);
        Assert.Equal(dart.barrel, fresh.darts[0].barrel);
    }
}
