/*
 * Plays tournaments through TournamentController against the stepped host and checks configs,
 * progress, saves, rank and the scenes each outcome loads. Fresh and NewStart reuse StartTests'
 * setup and add the scene fader prefab that scene changes fade through. LogIn makes a guest login
 * and returns the profile's OnlineProgression; Restart quits and logs the same account in again,
 * so progress read afterwards has come back from storage. Start creates a controller from a config
 * in Resources and launches it, and PlayToFinal advances to the last round, sets both results and
 * finishes.
 */
using System;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using QUAVITO;
using QUAVITO.Monetisation;
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Xunit;
using static Bullsi;

public class TournamentTests
{
    static void Fresh()
    {
        StartTests.FreshStart();
        Fader();
    }

    // What a new start of the app begins with (StartTests.NewProcess), with the scene fader's prefab.
    static void NewStart()
    {
        StartTests.NewProcess();
        Fader();
    }

    static void Fader()
    {
        GameObject fader = Host.CreatePrefab("Prefabs/Scene Fader");
        fader.AddComponent<SceneFader>().animator = fader.AddComponent<Animator>();
    }

    // A guest login, as from the menu, waited on until its profile is downloaded.
    static OnlineProgression LogIn()
    {
        bool? done = null;
        // Init is called on each login, since Restart reaches here after Host.Quit.
        PlayFabLoginManager.Init("TEST");
        PlayFabLoginManager.LoginWithDeviceID(ok => done = ok);
        Assert.True(Host.RunUntil(() => done != null, 5f) && done.Value);
        Host.Step(0.5f);
        // The cast throws if the current profile's progress is not an OnlineProgression.
        return (OnlineProgression)ProfileManager.currentProfile.progress;
    }

    // The same account logged in again: the title read back from its file and the profile downloaded afresh.
    static OnlineProgression Restart()
    {
        Host.Quit();
        // Unlike StartTests.Restart, Host.Reset is not called here.
        PlayFabStandIn.Reset();
        return LogIn();
    }

    static TournamentController Start(string config)
    {
        // Configs are resources under "Tournaments/"; an unknown name loads null.
        var tc = TournamentController.CreateInstance(Resources.Load<TournamentConfig>("Tournaments/" + config));
        tc.LaunchNewTournament();
        return tc;
    }

    static void PlayToFinal(TournamentController tc, ePlayResult result)
    {
        // Each LaunchNextMatch starts the next round, stopping once the last round is playing.
        while (!tc.IsPlayingLastRound())
            tc.LaunchNextMatch();
        tc.CurrentMatchState().matchInfos[0].result = result;
        // The opponent gets the opposite result, so exactly one player wins the final.
        tc.CurrentMatchState().matchInfos[1].result = result == ePlayResult.Winner ? ePlayResult.Loser : ePlayResult.Winner;
        tc.FinishTournament();
        // A second on the clock lets the scene that follows the final load.
        Host.Step(1f);
    }

    static string LastScene()
    {
        // Last throws if nothing has loaded yet.
        return Host.SceneLoads.Last();
    }

    [Fact]
    public void EveryShippedTournamentLoadsWithItsVenueRoundsAndOpponents()
    {
        Fresh();
        foreach (var name in new[] { "local_tournament", "county_tournament", "national_tournament", "international_tournament",
            "world_tournament", "georgies_challenge", "bdo_tournament", "practice", "hotswap" })
        {
            var config = Resources.Load<TournamentConfig>("Tournaments/" + name);
            Assert.True(config != null, name);
            Assert.NotEmpty(config.matchConfigs);
            // Every config plays in one of these four scenes.
            Assert.Contains(config.scene, new[] { Scene.Lakeside, Scene.Shed, Scene.ArchersArms, Scene.Practice_Game });
            foreach (var match in config.matchConfigs)
            {
                // Matches of the tournament game type have opponents and all others have none;
                // each opponent's identifier must load its CPU config.
                Assert.Equal(match.gameType == GameType.Tournament, match.opponents.Length > 0);
                Assert.All(match.opponents, o => Assert.True(o != null && o.restorationIdentifier.LoadConfig() != null, name));
            }
        }
        // One Tournament value's LoadConfig returns the very asset loaded by name and is
        // persistent, while Tournament.Local has no config through LoadConfig.
        Assert.Same(Resources.Load<TournamentConfig>("Tournaments/bdo_tournament"), Tournament.TELRIREX.LoadConfig());
        Assert.True(Tournament.TELRIREX.LoadConfig().persistent);
        Assert.Null(Tournament.Local.LoadConfig());
    }

    [Fact]
    public void ANewTournamentStartsRoundOneAndEachNextRoundIsRecorded()
    {
        Fresh();
        var progress = LogIn();

        var tc = Start("local_tournament");
        var match = tc.CurrentMatchState();
        Assert.Single(tc.state.matchesStates);
        Assert.Same(ProfileManager.currentProfile, match.profiles[0]);
        // The opponent comes from the first round's pool in the config.
        Assert.Contains((CPUProfile)match.profiles[1], tc.config.matchConfigs[0].opponents);
        Assert.Equal(501, match.startingScore);
        // Launching records round 1 as reached, and each next round raises it by one.
        Assert.Equal(1, progress.highestRoundForTournament(Tournament.Local));
        Assert.True(Host.RunUntil(() => Host.LoadedSceneNames.Contains("Mobile_Shed"), 2f));

        tc.LaunchNextMatch();
        Assert.Equal(2, tc.state.matchesStates.Count);
        Assert.Equal("Second Round", tc.CurrentMatchState().matchName);
        Assert.Equal(2, progress.highestRoundForTournament(Tournament.Local));
        Assert.False(tc.IsPlayingLastRound());
        tc.LaunchNextMatch();
        tc.LaunchNextMatch();
        Assert.False(tc.IsPlayingLastRound());
        // The local tournament has five rounds: after three more launches it is on round four, and
        // only the fourth launch reaches the final.
        tc.LaunchNextMatch();
        Assert.True(tc.IsPlayingLastRound());
    }

    [Fact]
    public void ATournamentSavedOnExitResumesWithTheSameRoundsPlayersAndScores()
    {
        Fresh();
        LogIn();
        var tc = Start("bdo_tournament");
        var first = tc.CurrentMatchState();
        first.matchInfos[0].result = ePlayResult.Winner;
        first.matchInfos[0].totalSetsWon = 1;
        first.matchInfos[0].highestCheckout = 121;
        first.matchInfos[1].result = ePlayResult.Loser;
        tc.LaunchNextMatch();
        var second = tc.CurrentMatchState();
        second.matchInfos[0].AddSet();
        second.matchInfos[0].LastSet.AddLeg(new PlayerLegInfo(501));
        second.matchInfos[0].LastLeg.totalPointsScored = 180;
        second.matchInfos[0].LastLeg.total180s = 1;
        // The opponents of both rounds are kept so the resumed tournament can be checked for the
        // same players.
        var opponents = tc.state.matchesStates.Select(m => ((CPUProfile)m.profiles[1]).restorationIdentifier).ToArray();

        // Exiting saves the tournament and returns to the title, destroying the controller, which
        // Unity's == then reports as null.
        tc.ExitTournament();
        Assert.True(Host.RunUntil(() => Host.LoadedSceneNames.Contains("Mobile_Title"), 2f));
        Assert.True(tc == null);

        var progress = Restart();
        Assert.True(progress.hasSaveDataForTournament(Tournament.TELRIREX));
        tc = TournamentController.CreateInstance(Tournament.TELRIREX.LoadConfig());
        // The saved state string is restored into a new controller, which loads the tournament's
        // venue.
        tc.LaunchSavedTournament(progress.GetSaveStateForTournament(Tournament.TELRIREX));
        Assert.True(Host.RunUntil(() => Host.LoadedSceneNames.Contains("Mobile_Lakeside"), 2f));

        Assert.Equal(new[] { "First Round", "Second Round" }, tc.state.matchesStates.Select(m => m.matchName));
        Assert.Equal(opponents, tc.state.matchesStates.Select(m => ((CPUProfile)m.profiles[1]).restorationIdentifier));
        Assert.Same(ProfileManager.currentProfile, tc.CurrentMatchState().profiles[0]);
        first = tc.state.matchesStates[0];
        Assert.Equal(ePlayResult.Winner, first.matchInfos[0].result);
        Assert.Equal(1, first.matchInfos[0].totalSetsWon);
        Assert.Equal(121, first.matchInfos[0].highestCheckout);
        Assert.Equal(ePlayResult.Loser, first.matchInfos[1].result);
        var leg = tc.CurrentMatchState().matchInfos[0].LastLeg;
        Assert.Equal(501, leg.startingScore);
        Assert.Equal(180, leg.totalPointsScored);
        Assert.Equal(1, leg.total180s);
        // The second round's config plays three sets, and it is not yet the final.
        Assert.Equal(3, tc.CurrentMatchState().totalSets);
        Assert.False(tc.IsPlayingLastRound());
    }

    [Fact]
    public void AWonFinalCountsTheTrophyOnTheServerClearsTheSavesAndShowsTheTrophyScreen()
    {
        Fresh();
        var progress = LogIn();
        var tc = Start("bdo_tournament");
        // An autosave records this tournament as the one to resume.
        tc.AutoSaveImmediately();
        Assert.Equal(Tournament.TELRIREX, progress.currentAutosaveTournament());

        // Winning the final loads the achievement scene and counts the trophy at once.
        PlayToFinal(tc, ePlayResult.Winner);
        Assert.Equal("Mobile_UIObject_Achievement", LastScene());
        Assert.Equal(1, progress.wonCountForTrophy(Trophy.TELRIREXWorldChampion));

        progress = Restart();
        Assert.Equal(1, progress.wonCountForTrophy(Trophy.TELRIREXWorldChampion));
        // After a restart the trophy and the fifth round reached are still there, while the
        // tournament's save and the autosave marker are cleared.
        Assert.Equal(5, progress.highestRoundForTournament(Tournament.TELRIREX));
        Assert.False(progress.hasSaveDataForTournament(Tournament.TELRIREX));
        Assert.Equal(Tournament.INVALID, progress.currentAutosaveTournament());
    }

    [Fact]
    public void ALostFinalAsksForTheMenuAndAnOfflineWinCountsNothing()
    {
        Fresh();
        // With no login the win still shows the achievement scene, but rank stays Club because
        // nothing is recorded.
        PlayToFinal(Start("world_tournament"), ePlayResult.Winner);
        Assert.Equal("Mobile_UIObject_Achievement", LastScene());
        Assert.Equal(Rank.Club, ProfileManager.currentProfile.progress.rank);

        var progress = LogIn();
        PlayToFinal(Start("bdo_tournament"), ePlayResult.Loser);
        // A lost final goes back to the carousel and counts no trophy.
        Assert.Equal("Mobile_Carousel", LastScene());
        Assert.Equal(0, progress.wonCountForTrophy(Trophy.TELRIREXWorldChampion));
    }

    [Fact]
    public void RankRisesWithRoundsReachedAndTrophiesWon()
    {
        Fresh();
        var progress = LogIn();
        Assert.Equal(Rank.Club, progress.rank);

        var tc = Start("local_tournament");
        tc.LaunchNextMatch();
        Assert.Equal(Rank.Club, progress.rank);
        tc.LaunchNextMatch();
        // Reaching round 3 of the local tournament raises the rank from Club to County.
        Assert.Equal(Rank.County, progress.rank);
        tc.AutoSaveImmediately(); // as after each turn of round 3
        Host.Step(0.5f);
        // The rank and round reached survive a restart, because they were saved first.
        progress = Restart();
        Assert.Equal(Rank.County, progress.rank);
        Assert.Equal(3, progress.highestRoundForTournament(Tournament.Local));

        PlayToFinal(Start("world_tournament"), ePlayResult.Winner);
        Assert.Equal(Rank.Champion, progress.rank);
        PlayToFinal(Start("georgies_challenge"), ePlayResult.Winner);
        // A world title makes the rank Champion, and winning georgies_challenge after it makes it
        // Master.
        Assert.Equal(Rank.Master, progress.rank);
        Assert.Equal("RankMaster", progress.rank.LocalisationKey());
    }

    [Fact]
    public void TheTrophyScreenOffersTheFacebookShareOnlyToAFacebookLoginAndDoneGoesToTheTitle()
    {
        Fresh();
        AchievementController screen = null;
        Host.RegisterScene("Mobile_UIObject_Achievement", () =>
        {
            var root = new GameObject("Achievement");
            // The root is built inactive so the buttons are assigned before the controller's
            // start-up code runs on activation.
            root.SetActive(false);
            screen = root.AddComponent<AchievementController>();
            screen.doneButton = new GameObject("Done");
            // The Done button starts at x = 120, which shows whether the screen moved it.
            screen.doneButton.transform.localPosition = new Vector3(120f, -300f, 0f);
            screen.facebookShareButton = new GameObject("Share");
            root.SetActive(true);
        });

        LogIn();
        PlayToFinal(Start("world_tournament"), ePlayResult.Winner);
        Host.Step(0.1f);
        Assert.False(screen.facebookShareButton.activeSelf);
        // For a guest the share button is hidden and Done is moved to the centre.
        Assert.Equal(0f, screen.doneButton.transform.localPosition.x);

        PlayFabLoginManager.Logout();
        bool? done = null;
        // The Facebook login starts only once the SDK has initialised, through its callback.
        FB.Init(() => PlayFabLoginManager.LoginWithFacebook(ok => done = ok));
        Assert.True(Host.RunUntil(() => done != null, 5f) && done.Value);
        SceneFader.FadeOutAndLoadScene(Scene.UIObject_Achievement);
        Host.Step(1f);
        Assert.True(screen.facebookShareButton.activeSelf);
        // Reloaded with a Facebook login, the screen shows the share button and leaves Done at
        // 120.
        Assert.Equal(120f, screen.doneButton.transform.localPosition.x);

        screen.DoneButtonPushed();
        Host.Step(1f);
        Assert.Equal("Mobile_Title", LastScene());
    }

    [Fact]
    public void WithAnAutosaveTheLoadingSceneResumesThatTournamentInsteadOfOpeningTheTitle()
    {
        Fresh();
        LogIn();
        var tc = Start("bdo_tournament");
        tc.LaunchNextMatch();
        tc.CurrentMatchState().matchInfos[1].AddSet();
        // The save holds the second round with a set already added for the opponent.
        tc.AutoSaveImmediately();
        Host.Step(0.5f);

        Host.Quit();
        // Quit and reset without the fader, then NewStart re-creates it, as a new process would.
        Host.Reset();
        NewStart();
        Host.RegisterScene("Mobile_LoadingApp", () =>
            new GameObject("Loading").AddComponent<LoadingAppController>().nextScene = Scene.Title);
        SceneManager.LoadScene("Mobile_LoadingApp");
        Host.Step(1f);
        // The loading animation is not played, so its end is signalled by hand.
        UnityEngine.Object.FindObjectOfType<LoadingAppController>().SendMessage("OnAnimationFinished");

        Assert.True(Host.RunUntil(() => Host.SceneLoads.Contains("Mobile_Lakeside"), 5f));
        Assert.DoesNotContain("Mobile_Title", Host.SceneLoads);
        // The resumed controller is found by its tag, since the test holds no reference to it.
        tc = GameObject.FindGameObjectWithTag("TournamentController").GetComponent<TournamentController>();
        Assert.Equal(2, tc.state.matchesStates.Count);
        // The opponent's set added before the save comes back, showing the autosave was restored.
        Assert.NotNull(tc.CurrentMatchState().matchInfos[1].LastSet);
    }
}
