/*
 * Drives the carousel menu and the scenes around it through a test host whose clock only moves
 * when a test steps it. Every test calls MenuHost.Reset first, and most log in as a guest before
 * loading the carousel, because which items show depends on the login. Select finds the stage that
 * holds an item, asks the carousel to move there and waits with RunUntil until the title shows the
 * item's enum name. Scene changes are read back from Host.SceneLoads, the ordered record of every
 * scene load, which Loaded and Loads query.
 */
using System;
using System.Linq;
using Facebook.Unity;
using QUAVITO;
using QUAVITO.Monetisation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Bullsi;
using Scene = Bullsi.Scene;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// Read through MenuHost each time, so after a scene reload it returns the new scene's carousel
    /// and not a destroyed one.
    /// </summary>
    static CarouselController Menu { get { return MenuHost.Carousel; } }
    /// <summary>
    /// Indexes carouselStages by the enum's integer value, so the array order must match
    /// eCarouselStageID.
    /// </summary>
    static CarouselStage Stage(eCarouselStageID id) { return Menu.carouselStages[(int)id]; }
    static string Title() { return Menu.title.titleLabel.text; }
    /// <summary>
    /// Passing true includes inactive children, so hidden items can still be found and checked;
    /// First throws if no item carries that menuItem.
    /// </summary>
    static CarouselItem Item(MenuItem id) { return Menu.GetComponentsInChildren<CarouselItem>(true).First(i => i.menuItem == id); }
    /// <summary>
    /// Resolves a ${Key} token through the configurator, so expectations follow whatever language
    /// table is loaded.
    /// </summary>
    static string Localised(string text) { return UnityEngine.UI.TextExtension.FetchConfigurator().LocalisedString(text); }

    static void Load(Scene scene)
    {
        SceneManager.LoadScene(scene.GetStringValue());
        // A tenth of a second on the host clock lets the new scene's start-up code run before the
        // caller asserts anything.
        Host.Step(0.1f);
    }

    static void Select(MenuItem id)
    {
        // The first stage with a child whose CarouselItem has this id; First throws if the item is
        // on no stage.
        CarouselStage stage = Menu.carouselStages.First(s => s.Children.Any(c => c.GetComponent<CarouselItem>().menuItem == id));
        // The index comes from the same match as the stage search, so it cannot be -1 here.
        Menu.NavigateToCarousel(stage, Array.FindIndex(stage.Children, c => c.GetComponent<CarouselItem>().menuItem == id));
        // The carousel animates to the item, so this waits up to 2 s for the title to read the
        // enum name (for example "Games") and for the stage to report a selected child.
        Assert.True(Host.RunUntil(() => Title() == id.ToString() && stage.SelectedChild != null, 2f));
    }

    static bool Loaded(Scene scene, float seconds = 2f)
    {
        // Only the most recent load counts, so an earlier load of the same scene is not enough and
        // a later load of another scene makes this false.
        return Host.RunUntil(() => Host.SceneLoads.LastOrDefault() == scene.GetStringValue(), seconds);
    }

    /// <summary>
    /// Counts every load of the scene, for tests where the same scene reloads and the last load
    /// alone cannot show how often.
    /// </summary>
    static int Loads(Scene scene) { return Host.SceneLoads.Count(s => s == scene.GetStringValue()); }

    static void LogInAsGuest()
    {
        PlayFabLoginManager.LoginWithDeviceID();
        // The login is asynchronous, so this waits until the manager reports it and the current
        // profile has become a PlayFabProfile.
        Assert.True(Host.RunUntil(() => PlayFabLoginManager.IsLoggedIn && ProfileManager.currentProfile is PlayFabProfile, 2f));
    }

    [Fact]
    public void CarouselBrowsesFoldersAndGoesBack()
    {
        MenuHost.Reset();
        LogInAsGuest();
        Load(Scene.Carousel);
        // Only one stage is active at a time, and the carousel opens on the main stage with News
        // selected.
        Assert.True(Stage(eCarouselStageID.Main).gameObject.activeSelf && !Stage(eCarouselStageID.Games).gameObject.activeSelf);
        Assert.Equal("News", Title());

        // The arrow keys reach the carousel through the event system's move events
        var move = new AxisEventData(null) { moveVector = new Vector2(1f, 0f), moveDir = MoveDirection.Right };
        Menu.carouselUI.GetComponentInChildren<CarouselUI>().OnMove(move);
        Assert.True(Host.RunUntil(() => Title() == "Games", 2f));
        // GuestPlayerMenu follows Games only because a guest is logged in; offline it is hidden,
        // as the next test shows.
        Menu.NextItemButtonPushed();
        Assert.True(Host.RunUntil(() => Title() == "GuestPlayerMenu", 2f));
        Menu.PrevItemButtonPushed();
        Assert.True(Host.RunUntil(() => Title() == "Games", 2f));

        // Opening a folder swaps the active stage and selects its first item, Practice.
        Menu.OpenFolderButtonPushed();
        Assert.True(Stage(eCarouselStageID.Games).gameObject.activeSelf && !Stage(eCarouselStageID.Main).gameObject.activeSelf);
        Assert.Equal("Practice", Title());

        // Back from a folder returns to the parent stage with the folder's item still selected.
        Menu.BackButtonPushed();
        Assert.True(Stage(eCarouselStageID.Main).gameObject.activeSelf);
        Assert.Equal("Games", Title());
        // Back on the main stage leaves the carousel for the title scene.
        Menu.BackButtonPushed();
        Assert.True(Loaded(Scene.Title));
    }

    [Fact]
    public void ItemsShowLockOrHideByLoginProgressAndPurchases()
    {
        MenuHost.Reset();
        // No login yet, so the carousel loads in its offline state.
        Load(Scene.Carousel);
        // Offline: no player menus, and the offline marker shows
        Assert.False(Item(MenuItem.GuestPlayerMenu).gameObject.activeSelf);
        Assert.True(Menu.GetComponent<OfflineIndicator>().offlineIndicator.activeSelf);

        // The same item objects are checked again without a reload, so their visibility must
        // change in place when the login completes.
        LogInAsGuest();
        Assert.True(Item(MenuItem.GuestPlayerMenu).gameObject.activeSelf && !Item(MenuItem.ProPlayerMenu).gameObject.activeSelf);
        Assert.False(Menu.GetComponent<OfflineIndicator>().offlineIndicator.activeSelf);

        CarouselItem county = Item(MenuItem.CountyTournament);
        // A locked item is visible but closed and shows its padlock.
        Assert.True(county.gameObject.activeSelf && !county.IsOpen && county.padlock.activeSelf);

        // A locked item after an open one with a panel shows no panel
        Select(MenuItem.LocalTournament);
        // The panel's Animator bool IsShowing is what tracks whether the panel is on screen.
        Animator panel = Item(MenuItem.LocalTournament).Panel().GetComponent<Animator>();
        Assert.True(panel.GetBool("IsShowing"));
        Select(MenuItem.CountyTournament);
        Assert.False(panel.GetBool("IsShowing"));

        ((OnlineProgression)ProfileManager.currentProfile.progress).SetTournamentRoundReached(Bullsi.Tournament.Local, 3);
        Assert.True(Item(MenuItem.RemoveAdverts).gameObject.activeSelf);
        InAppPurchaseManager.SetProductPurchased("com.veltelio.darts.remove_adverts");
        ProfileManager.SendProfileUpdatedEvent();
        Assert.True(county.IsOpen && !county.padlock.activeSelf);
        Assert.False(Item(MenuItem.RemoveAdverts).gameObject.activeSelf);
    }

    [Fact]
    public void GetOnAPackGoesToItsProductPastHiddenItemsOnAShortStage()
    {
        MenuHost.Reset();
        LogInAsGuest();
        Load(Scene.Carousel);
        Select(MenuItem.DartsEditor);
        // The Player stage holds only three children, fewer than the items it has to pass over.
        Assert.Equal(3, Stage(eCarouselStageID.Player).Children.Length);

        // The Get button moves the carousel to the pack's product, whose title reads "Gold darts".
        Menu.GetButtonPushed();
        Assert.True(Host.RunUntil(() => Title() == "Gold darts", 2f));
    }

    static NewsCarouselItem LoadNews()
    {
        Load(Scene.Carousel);
        // The cast throws if the News item is not a NewsCarouselItem.
        var news = (NewsCarouselItem)Item(MenuItem.News);
        // The feed is fetched asynchronously, so this allows 5 s for the checker to be Ready and
        // for the card to show the latest story's title.
        Assert.True(Host.RunUntil(() => news.feedChecker.status == FeedCheckerStatus.Ready && news.titleLabel.text == "Finals night", 5f));
        return news;
    }

    [Fact]
    public void NewsCardShowsTheLatestStoryFlaggedNewUntilSelectedAndNoFlashInTheFirstHour()
    {
        MenuHost.Reset();
        // The device is on New York time; the feed dates its stories in GMT, the latest an hour ago
        Environment.SetEnvironmentVariable("TZ", "America/New_York");
        // Cached zone data is cleared so TimeZoneInfo reads the new TZ value.
        TimeZoneInfo.ClearCachedData();
        // The "r" format always writes GMT, so the latest story is one hour old whatever the local
        // zone; the second, older item has no description.
        MenuHost.Feed = "<rss><channel>"
            + "<item><title>Finals night</title><pubDate>" + DateTime.UtcNow.AddHours(-1).ToString("r") + "</pubDate><description>Who will lift the trophy?</description></item>"
            + "<item><title>Older</title><pubDate>Fri, 01 Mar 2024 10:00:00 +0000</pubDate></item>"
            + "</channel></rss>";
        LogInAsGuest();
        NewsCarouselItem news = LoadNews();
        Assert.True(news.newIcon.gameObject.activeSelf);
        // With no first-run date stored yet, the new button stays hidden (alpha 0) even though the
        // story is flagged new.
        Assert.Equal(0f, Menu.newButton.GetComponent<CanvasGroup>().alpha);

        // A first-run date two hours back, in round-trip "o" format, puts the carousel past its
        // first hour, so after the reload the new button shows at full alpha.
        PlayerPrefs.SetString("CarouselFirstRunDate", DateTime.UtcNow.AddHours(-2).ToString("o"));
        news = LoadNews();
        Assert.Equal("Who will lift the trophy?", news.bodyLabel.text);
        Assert.Equal(1f, Menu.newButton.GetComponent<CanvasGroup>().alpha);

        // Moving away and back to News marks the story as seen, which clears isNewStory and hides
        // the button again.
        Select(MenuItem.Games);
        Select(MenuItem.News);
        Assert.False(news.feedChecker.isNewStory(news.feedChecker.feed.Items[0]));
        Assert.Equal(0f, Menu.newButton.GetComponent<CanvasGroup>().alpha);
        // Unsetting TZ and clearing the cache again returns later tests to the host's own zone.
        Environment.SetEnvironmentVariable("TZ", null);
        TimeZoneInfo.ClearCachedData();
    }

    [Fact]
    public void LinksOpenTheirUrlsAndAnAppLaunchesWhenInstalledElseOpensItsStorePage()
    {
        MenuHost.Reset();
        LogInAsGuest();
        Load(Scene.Carousel);
        // Read on each call, because the label changes with whether the app is installed.
        Func<string> appButton = () => ((AppLinkCarouselItemPanel)Item(MenuItem.StrikeApp).Panel()).buttonLabel.text;
        // The current value is kept so it can be put back after the installed case.
        string installed = Environment.GetEnvironmentVariable("ANDROID_STANDIN_PACKAGES");
        // Listing the app's package in this variable makes the app count as installed, so the
        // panel offers Launch.
        Environment.SetEnvironmentVariable("ANDROID_STANDIN_PACKAGES", "com.veltelio.strike");
        Select(MenuItem.StrikeApp);
        Assert.Equal(Localised("${AppLinkLaunchButtonTitle}"), appButton());
        Menu.LaunchAppButtonPushed();
        Host.Step(0.5f);
        // Restored straight after the launch; selecting the item again later re-checks it and the
        // panel then offers Install.
        Environment.SetEnvironmentVariable("ANDROID_STANDIN_PACKAGES", installed);
        // An installed app is launched by package name and no URL is opened.
        Assert.Equal(new[] { "com.veltelio.strike" }, Host.LaunchedPackages);
        Assert.Empty(Host.OpenedURLs);
        // Four actions now open four URLs in order: the web link, the contact mail, the store page
        // for the app no longer installed, and the terms page.
        Select(MenuItem.All4Games);
        Menu.WebLinkButtonPushed();
        Select(MenuItem.HelpEmail);
        Menu.ContactUsButtonPushed();
        Select(MenuItem.StrikeApp);
        Assert.Equal(Localised("${AppLinkInstallButtonTitle}"), appButton());
        Menu.LaunchAppButtonPushed();
        Menu.All4TermsAndConditionsButtonPushed();
        Host.Step(0.5f);

        Assert.StartsWith("mailto:help@games-portal.example?", Host.OpenedURLs[1]);
        // The mail entry is compared with itself, since only its start is fixed and its query part
        // is built by the menu.
        Assert.Equal(new[] { "http://www.games-portal.example/darts", Host.OpenedURLs[1], "https://play.google.com/store/apps/details?id=com.veltelio.strike",
            "http://www.broadcaster.example/game-terms-and-conditions" }, Host.OpenedURLs);
    }

    static AlertBox WaitForAlert()
    {
        AlertBox alert = null;
        // The assignment inside the condition keeps the box that was found; the wait fails after 2
        // s if none appears.
        Assert.True(Host.RunUntil(() => (alert = Object.FindObjectOfType<AlertBox>()) != null, 2f));
        // One more short step lets the box run after it is found, before the caller reads its
        // labels or pushes buttons.
        Host.Step(0.05f);
        return alert;
    }

    [Fact]
    public void LoginPromptFadesBackInOnACancelledFacebookLoginLogsInAsGuestAndLogsOut()
    {
        MenuHost.Reset();
        // With FBStandIn.CancelLogins set, every Facebook login reports a cancel.
        FBStandIn.CancelLogins = true;
        FB.Init();
        Load(Scene.Carousel);
        // Loading the carousel logged out brings up the login prompt; button 1 starts the login,
        // which is cancelled.
        WaitForAlert().ButtonPushed(1);
        Animator fader = Object.FindObjectOfType<SceneFader>().animator;
        // After the cancel the scene fader plays screen_fading_in and no one is logged in.
        Assert.True(Host.RunUntil(() => fader.GetCurrentAnimatorStateInfo(0).IsName("screen_fading_in"), 3f));
        Assert.False(PlayFabLoginManager.IsLoggedIn);

        Menu.OfflineButtonPushed();
        // Button 0 of the offline alert logs in as a guest, which reloads the carousel a second
        // time.
        WaitForAlert().ButtonPushed(0);
        Assert.True(Host.RunUntil(() => Loads(Scene.Carousel) == 2, 3f));
        Assert.Equal(LoginType.Guest, ProfileManager.currentProfile.loginType);
        Host.Step(0.5f);
        // Half a second later no alert is left on screen.
        Assert.True(Object.FindObjectOfType<AlertBox>() == null);

        Menu.LogoutButtonPushed();
        // Logging out reloads the carousel a third time and leaves a LocalProfile current.
        Assert.True(Host.RunUntil(() => Loads(Scene.Carousel) == 3, 3f));
        Assert.False(PlayFabLoginManager.IsLoggedIn);
        Assert.IsType<LocalProfile>(ProfileManager.currentProfile);
    }

    [Fact]
    public void HowToPlayReturnsToTheCarouselWithHowToPlaySelectedAboveTheMainStage()
    {
        MenuHost.Reset();
        LogInAsGuest();
        Load(Scene.Carousel);
        Menu.HowToPlayButtonPushed();
        Assert.True(Loaded(Scene.HowToPlay));
        // The return to the carousel is given up to 6 s, longer than the default 2 s.
        Assert.True(Loaded(Scene.Carousel, 6f));
        Host.Step(0.1f);
        Assert.True(HowToPlayController.HasTutorialBeenPlayed);
        // The carousel reopens inside the Games folder with HowToPlay selected, and Back then
        // lands on Games on the main stage.
        Assert.True(Stage(eCarouselStageID.Games).gameObject.activeSelf);
        Assert.Equal("HowToPlay", Title());

        Menu.BackButtonPushed();
        Assert.True(Stage(eCarouselStageID.Main).gameObject.activeSelf);
        Assert.Equal("Games", Title());
    }

    [Fact]
    public void AFirstTimePlayerMayLeaveHowToPlayWhenItsVideoFails()
    {
        MenuHost.Reset();
        Load(Scene.HowToPlay);
        HowToPlayController howToPlay = Object.FindObjectOfType<HowToPlayController>();
        // With no login the tutorial counts as never played, so the finish button starts disabled.
        Assert.False(howToPlay.finishButton.enabled);

        // A video error enables the finish button, so the player is not stuck in the tutorial.
        howToPlay.mediaPlayer.OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_IO, MediaPlayerCtrl.MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN);
        Assert.True(howToPlay.finishButton.enabled);
    }

    [Fact]
    public void TournamentItemPlaysResumesItsSaveAndRestartsAfterAWarning()
    {
        MenuHost.Reset();
        LogInAsGuest();
        Load(Scene.Carousel);
        Select(MenuItem.LocalTournament);
        var panel = (TournamentItemPanel)Item(MenuItem.LocalTournament).Panel();
        // With no save for the tournament the panel offers only Play.
        Assert.True(panel.playButton.activeSelf);
        Menu.PlayResumeTournamentButtonPushed();
        Assert.True(Loaded(Scene.Practice_Game));
        TournamentController tournament = Object.FindObjectOfType<TournamentController>();
        Assert.Single(tournament.state.matchesStates);

        var progress = (OnlineProgression)ProfileManager.currentProfile.progress;
        // The running state is serialised with BitStore into the profile's save for the local
        // tournament, so the panel finds a save after the reload.
        progress.SetSaveStateForTournament(Bullsi.Tournament.Local, BitStore.Utility.SerializeToString(tournament.state));
        Load(Scene.Carousel);
        Select(MenuItem.LocalTournament);
        panel = (TournamentItemPanel)Item(MenuItem.LocalTournament).Panel();
        // A saved tournament swaps Play for Resume and Restart.
        Assert.True(panel.resumeButton.activeSelf && panel.restartButton.activeSelf && !panel.playButton.activeSelf);

        Menu.PlayResumeTournamentButtonPushed();
        Assert.True(Loaded(Scene.Practice_Game));
        Assert.Single(Object.FindObjectOfType<TournamentController>().state.matchesStates);
        // The first controller was destroyed with its scene; Unity's == reports destroyed objects
        // as null.
        Assert.True(tournament == null);

        Load(Scene.Carousel);
        Select(MenuItem.LocalTournament);
        Menu.RestartTournamentButtonPushed();
        AlertBox warning = WaitForAlert();
        // Restart asks first; button 1 confirms, which loads the game scene for the third time.
        Assert.Equal(Localised("${AlertBoxWarningLabel}"), warning.warningLabel.text);
        warning.ButtonPushed(1);
        Assert.True(Loaded(Scene.Practice_Game));
        Assert.Equal(3, Loads(Scene.Practice_Game));
    }

    [Fact]
    public void TitleStartsTheMenuAndCreditsSwapWithTheMainScreen()
    {
        MenuHost.Reset();
        Load(Scene.Title);
        TitleController title = Object.FindObjectOfType<TitleController>();
        Assert.True(title.mainUIController.isShowing() && !title.creditsUIController.isShowing());

        title.CreditsButtonPushed();
        // The screens swap by animation, so the check waits up to 1 s for the main UI's Animation
        // to stop.
        Assert.True(Host.RunUntil(() => !title.mainUIController.GetComponent<Animation>().isPlaying, 1f));
        Assert.True(title.creditsUIController.isShowing() && !title.mainUIController.isShowing());

        // Pressing and releasing the Android Back button closes the credits and brings the main
        // screen back.
        Host.PressButton("Android Back");
        Host.ReleaseButton("Android Back");
        Assert.True(Host.RunUntil(() => title.mainUIController.isShowing() && !title.creditsUIController.isShowing(), 1f));

        title.StartButtonPushed();
        Assert.True(Loaded(Scene.Carousel));
    }

    [Fact]
    public void AlertsFillTheirLabelsAndAnswerWithTheButtonPushed()
    {
        MenuHost.Reset();
        int answer = -1;
        // A null secondary label gives a one-button alert; the callback records which button index
        // answered.
        AlertBox.ShowNormal("Title", "Body", "OK", null, (box, button) => answer = button);
        AlertBox normal = WaitForAlert();
        Assert.True(normal.bodyLabel.text == "Body" && !normal.secondaryButton.activeSelf);
        Host.PressButton("Android Back");
        Host.ReleaseButton("Android Back");
        Host.Step(0.1f);
        // The back key answers with button 0 and destroys the box, so its reference compares equal
        // to null.
        Assert.Equal(0, answer);
        Assert.True(normal == null);

        RewardAlertBox.ShowReward("Reward", "Well done", "+50", "OK", "More", (box, button) => answer = button);
        var reward = (RewardAlertBox)WaitForAlert();
        // The footer shows the reward text, and a secondary label makes the second button visible.
        Assert.True(reward.footerLabel.text == "+50" && reward.secondaryButton.activeSelf);
        reward.ButtonPushed(1);
        Assert.Equal(1, answer);
        Host.Step(0.1f);

        // A persistent tournament running when the exit options open makes the alert's secondary
        // button read "Save & Exit".
        TournamentController.CreateInstance(MenuHost.Tournament).config.persistent = true;
        new GameObject("Exit").AddComponent<ExitGameOptions>().ExitGameButtonPushed();
        Assert.Equal("Save & Exit", WaitForAlert().secondaryButtonLabel.text);
    }
}
