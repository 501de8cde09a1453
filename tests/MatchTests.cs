using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Bullsi;

/// <summary>
/// A match played in the match scene as GameController and Umpire join it: the CPU's swing events or
/// the host's touches throw, the darts fly on the engine stand-in's physics and the umpire scores them.
/// </summary>
public class MatchTests
{
    GameController game;

    void Start(GameType type, GameRules rules, int score, int legs, Profile player, params Bullsi.CPUProfile[] opponents)
    {
        Host.Reset();
        Random.InitState(4);
        ProfileManager.currentProfile = player;
        MatchHost.DartPrefabs();
        MatchHost.PlayerPrefabs();
        MatchHost.UIScenes();
        MatchHost.Tournament(new MatchConfig { matchName = "Final", gameType = type, gameRules = rules, startingScore = score,
            totalSets = 1, totalLegsPerSet = legs, minimumReplayScore = 1000, opponents = opponents.Select(o => o.LoadConfig()).ToArray() });
        game = MatchHost.MatchScene();
    }

    MatchState State { get { return game.tournamentController.CurrentMatchState(); } }

    PlayerController Thrower { get { return game.umpire.ActivePlayer; } }

    // Every turn the umpire runs, in order, with the leg it belongs to; how each dart ended; and all
    // the MC said.
    readonly List<(PlayerLegInfo leg, PlayerTurnInfo turn)> turns = new List<(PlayerLegInfo, PlayerTurnInfo)>();
    readonly Dictionary<PlayerThrowInfo, Dart.eDartState> ended = new Dictionary<PlayerThrowInfo, Dart.eDartState>();
    readonly HashSet<string> announced = new HashSet<string>();

    bool Watch()
    {
        PlayerController p = Thrower;
        if (p != null && p.matchInfo.LastTurn != null && !turns.Any(t => t.turn == p.matchInfo.LastTurn))
            turns.Add((p.matchInfo.LastLeg, p.matchInfo.LastTurn));
        if (p != null && p.ActiveDart != null && p.ActiveDart.HasHitDartboard())
            ended[p.matchInfo.LastThrow] = p.ActiveDart.State;
        foreach (MCLabel label in new[] { game.mc.generalLabel, game.mc.bigLabel, game.mc.scoreLabel })
            announced.Add(label.text.text);
        return true;
    }

    // The X01 rules read straight off the darts: a dart that leaves below 0, exactly 1, or 0 without a
    // double busts the turn back to its start; 0 on a double wins the leg; nothing is thrown after
    // either, and any other turn has three darts. Answers the busts, or -1 for a leg against the rules.
    static int Busts(int start, PlayerLegInfo leg, List<PlayerTurnInfo> legTurns)
    {
        int left = start, busts = 0;
        foreach (PlayerTurnInfo turn in legTurns)
        {
            if (left == 0)
                return -1;
            int running = left;
            bool over = false;
            foreach (PlayerThrowInfo dart in turn.throws)
            {
                if (over)
                    return -1;
                DartboardNumber hit = dart.numberHit;
                running -= hit.IsNoScore() ? 0 : hit.singleValue * hit.multiplier;
                over = running <= 1;
                if (running < 0 || running == 1 || (running == 0 && hit.multiplier != 2))
                {
                    running = left;
                    busts++;
                }
            }
            if (!over && turn.throws.Count != 3)
                return -1;
            left = running;
        }
        return (left == 0) == (leg.result == ePlayResult.Winner) ? busts : -1;
    }

    [Fact]
    public void TwoCPUOpponentsPlayAnX01MatchToItsResult()
    {
        Start(GameType.Tournament, GameRules.X01, 8, 3, Bullsi.CPUProfile.BrianDawson.LoadConfig(), Bullsi.CPUProfile.DariusLabanauskas);
        Assert.True(Host.RunUntil(() => Watch() && State.matchInfos[0].result != ePlayResult.StillPlaying && Thrower == null, 600f));

        PlayerMatchInfo[] infos = State.matchInfos;
        int winner = infos[0].result == ePlayResult.Winner ? 0 : 1;
        Assert.Equal(ePlayResult.Winner, infos[winner].result);
        Assert.Equal(ePlayResult.Loser, infos[1 - winner].result);
        Assert.Equal(1, MatchStats.TotalSetsWon(infos[winner]));

        // Every dart flew to the board; one that stuck was scored where its tip met the face.
        var darts = turns.SelectMany(t => t.turn.throws).ToList();
        Assert.Equal(darts.Count, ended.Count);
        Assert.Contains(Dart.eDartState.StuckInBoard, ended.Values);
        foreach (PlayerThrowInfo dart in darts)
        {
            Assert.Equal(ended[dart] == Dart.eDartState.StuckInBoard, !dart.numberHit.IsNoScore());
            if (!dart.numberHit.IsNoScore())
                Assert.Equal(game.dartboard.FaceZPos, dart.pointHit.z, 0.01f);
        }
        var legs = turns.GroupBy(t => t.leg).ToList();
        Assert.InRange(legs.Count(l => l.Key.result == ePlayResult.Winner), 2, 3);
        var busts = legs.Select(l => Busts(8, l.Key, l.Select(t => t.turn).ToList())).ToList();
        Assert.DoesNotContain(-1, busts);
        Assert.True(busts.Sum() > 0);

        Assert.Contains(announced, s => s.StartsWith("FIRST LEG\nTO\n"));
        Assert.Contains(State.profiles[winner].firstName.ToUpper() + "\nWINS!", announced);

        // The results screen comes 3 s after the match ends.
        Host.Step(2.9f);
        Assert.False(game.resultsView.activeSelf);
        Host.Step(0.2f);
        Assert.True(game.resultsView.activeSelf);
        var results = game.resultsView.GetComponentInChildren<ResultsUIController>();
        Assert.Equal(State.profiles[winner].firstName, results.GetComponent<ProfilesUI>().firstNameLabels[winner].text);
        Assert.True(results.finishButton.activeSelf);
    }

    // A touch throw at the target once the player looks at the board; answers the dart thrown.
    Dart TouchThrow(Vector3 target)
    {
        Assert.True(Host.RunUntil(() => Thrower != null && Thrower.state == PlayerController.eState.Look, 20f));
        DeveloperSceneTests.TouchThrow(Thrower, target);
        Assert.Equal(Dart.eDartState.FlyPhysics, Thrower.ActiveDart.State);
        return Thrower.ActiveDart;
    }

    [Fact]
    public void ATouchOnTheHandAndAnUpwardSwipeThrowsTheDartOntoTheBoard()
    {
        Start(GameType.Practice, GameRules.Practice, 0, 1, LocalProfile.CreatePlayer1());
        // The darts turn nose-down in flight, so they stick at the top of the board too.
        foreach (string number in new[] { "D20", "D12" })
        {
            Dart thrown = TouchThrow(game.dartboard.PointForNumber(new DartboardNumber(number)));
            PlayerThrowInfo dart = Thrower.matchInfo.LastThrow;
            Assert.Equal(number, dart.targetNumber.ToString());
            Assert.True(Host.RunUntil(() => dart.numberHit != null, 5f));
            Assert.Equal(Dart.eDartState.StuckInBoard, thrown.State);
            Assert.Equal(number, dart.numberHit.ToString());
        }

        // Just outside the double ring the dart bounces out, falls to the floor and comes to rest.
        Dart bounced = TouchThrow(new Vector3(-18.5f, 0f, game.dartboard.FaceZPos));
        Assert.True(Host.RunUntil(() => bounced.State == Dart.eDartState.BounceOut, 5f));
        Assert.True(Host.RunUntil(() => bounced.IsAtRest(), 10f));
        Assert.Equal(Dart.eDartState.LandedOnFloor, bounced.State);
    }

    [Fact]
    public void APracticeTurnScoresItsThreeDartsAndEndsAfterTheThird()
    {
        Start(GameType.Practice, GameRules.Practice, 0, 1, Bullsi.CPUProfile.GlenDurrant.LoadConfig());
        Assert.True(Host.RunUntil(() => Watch() && turns.Count == 2, 60f));
        PlayerTurnInfo turn = turns[0].turn;
        Assert.Equal(3, turn.throws.Count);
        Assert.Contains(turn.throws.Sum(t => MatchScorer.Points(t)).ToString(), announced);
        Assert.Equal(3, MatchStats.TotalDartsThrown(turns[0].leg));
    }

    [Fact]
    public void PausingStopsTimeAndShowsThePauseScreenUntilResumed()
    {
        Start(GameType.Practice, GameRules.X01, 501, 1, Bullsi.CPUProfile.GlenDurrant.LoadConfig());
        Assert.True(Host.RunUntil(() => Watch() && turns.Count == 2, 60f));
        game.PauseGame();
        // asked again before the pause screen has loaded
        game.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.RunUntil(() => game.IsPaused, 1f));
        float time = Time.time;
        Host.Step(1f);
        Assert.Equal(time, Time.time);
        var pause = Object.FindObjectOfType<PauseUIController>();
        Assert.Equal("Final", pause.mainScreen.GetComponent<MatchDetailsUI>().matchNameLabel.text);
        Assert.Equal(X01Stats.ThreeDartAverage(State.matchInfos[0]).ToString("0.##"),
            pause.GetComponentInChildren<MatchStatsUI>().threeDartAvgLabels[0].text);

        game.UnPauseGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.IsPaused);
        Assert.Empty(Object.FindObjectsOfType<PauseUIController>());
        Host.Step(1f);
        Assert.True(Time.time > time);
    }

    [Fact]
    public void AHotSwapMatchIsBetweenPlayer1AndPlayer2()
    {
        Host.Reset();
        var state = new MatchState(Resources.Load<TournamentConfig>("Tournaments/hotswap").matchConfigs[0]);
        Assert.Equal(new[] { "Player 1", "Player 2" }, state.profiles.Select(p => p.firstName));
        Assert.Equal(2, state.matchInfos.Length);
    }
}
