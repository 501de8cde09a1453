/*
 * Drives each developer scene the same way and checks what it produces. Scene builds the component
 * on an inactive object, so the inspector lambda can fill its fields before it wakes. Label
 * supplies Text fields. Host.Step and Host.RunUntil then advance simulated time while the asserts
 * read labels, component states or captured console output. Each fact begins with Host.Reset or
 * MenuHost.Reset so nothing carries over from an earlier one. PressKey and the touch helpers feed
 * input through Host. PlayerWorld builds the tagged camera, input controller and prefabs the
 * player scenes need, and TouchThrow combines an aim tap with a swipe.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using QUAVITO.Monetisation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The developer scenes, each built as its inspector would hold it and run on the engine stand-in:
/// what each shows on its labels or writes to the log.
/// </summary>
public class DeveloperSceneTests
{
    // An object created inactive, given its inspector fields, then woken.
    static T Scene<T>(Action<T> inspector = null) where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        // Adding the component while the object is inactive holds back the component's awake-time
        // code until SetActive(true). By then the inspector lambda has set its fields, so the
        // scene does not wake with them still null.
        go.SetActive(false);
        T scene = go.AddComponent<T>();
        inspector?.Invoke(scene);
        go.SetActive(true);
        return scene;
    }

    /// <summary>
    /// A null parent leaves the label at the root. Passing false to SetParent keeps its local
    /// transform when it is placed under a canvas.
    /// </summary>
    static Text Label(Transform parent = null)
    {
        var go = new GameObject("Label");
        go.transform.SetParent(parent, false);
        return go.AddComponent<Text>();
    }

    // What the game logs while the action runs.
    static string Log(Action run)
    {
        // The writer is swapped back in the finally, so it is restored even when run throws, as a
        // failed assertion inside it would. Later output then reaches the real console again.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static void PressKey()
    {
        // The press and the release are each followed by a zero-time step, so they land in
        // separate frames.
        Host.PressButton("Jump");
        Host.Step(0f);
        Host.ReleaseButton("Jump");
        Host.Step(0f);
    }

    [Fact]
    public void ScorerTestPrintsTheLegThenTheTurnScoringAndAKeyCyclesBetweenThem()
    {
        Host.Reset();
        Scorer_Test scorer = Scene<Scorer_Test>(s => s.label = Label());
        Host.Step(0.1f);
        // Five turns, each scored before and after it is folded into the leg.
        var rows = Regex.Matches(scorer.label.text, @"hit = (\d+)  Running Score = (\d+)  Score = (\d+)").Select(m => m.Groups.Values.Skip(1).Select(g => int.Parse(g.Value)).ToArray()).ToList();
        // Each row holds hit, running score and score, parsed from the three regex groups; Skip(1)
        // drops the whole-match group.
        Assert.Equal(10, rows.Count);
        // Rows come in pairs. The even row's score is the leg score before the turn: 501 for the
        // first pair, otherwise the previous odd row's score. Its running score is that score less
        // the hit. The odd row shows that running score as both running score and score. For
        // example, 501 with a hit of 60 gives 441, and the next row reads 441 and 441.
        for (int i = 0; i < 10; i += 2)
        {
            Assert.Equal(i == 0 ? 501 : rows[i - 1][2], rows[i][2]);
            Assert.Equal(rows[i][2] - rows[i][0], rows[i][1]);
            Assert.Equal(new[] { rows[i][1], rows[i][1] }, rows[i + 1].Skip(1));
        }

        PressKey();
        // After one press the label opens with the leg summary, whose score and running score must
        // agree. The bounds work out to 501 − 285 = 216 and 501 − 15 = 486.
        Match leg = Regex.Match(scorer.label.text, @"^Score = (\d+)  Running Score = (\d+)");
        Assert.Equal(leg.Groups[1].Value, leg.Groups[2].Value);
        Assert.InRange(int.Parse(leg.Groups[1].Value), 501 - 5 * 3 * 19, 501 - 15);
        PressKey();
        // A second press switches the label to the integrated turn view.
        Assert.Contains("Integrated turn score", scorer.label.text);
    }

    [Fact]
    public void OutshotTestListsTheRoutesOfEachOfItsFourTests()
    {
        Host.Reset();
        // A fixed seed makes the generated tests draw the same values each run, so the exact row
        // counts and texts below repeat.
        UnityEngine.Random.InitState(3);
        // The default label sits under this canvas, so GetComponentsInChildren on it gathers every
        // Text placed there.
        Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
        Scene<Outshot_Test>(s => s.defaultLabel = Label(canvas));
        var tests = new List<string[]>();
        for (int t = 0; t < 4; t++)
        {
            // The first test is read after an opening step; each later test is reached by one key
            // press.
            if (t > 0) PressKey(); else Host.Step(0.1f);
            // Empty labels are filtered out, so only rows with text are counted and compared.
            tests.Add(canvas.GetComponentsInChildren<Text>().Select(l => l.text).Where(l => l.Length > 0).ToArray());
        }

        // The first test fills 40 rows and ends with the route for 41.
        Assert.Equal(40, tests[0].Length);
        Assert.Equal("Outshot = S9  D16, Score = 41", tests[0][39]);
        // The two in-leg tests run until a turn busts or checks out, suggesting routes on the way.
        Assert.Contains(tests[1], row => row.Contains(" - Outshot = "));
        Assert.Matches(@"Leg Score = (\d+) - Outshot|Leg Score = 0", tests[1].Last());
        Assert.Contains(tests[2], row => row.Contains("nextIndex = "));
        Assert.Matches(@"Running Score = (-1|0) ", tests[2].Last());
        // The eighth row and the last row of the fourth test both show the route for 170, with
        // nextIndex rising from 2 to 3 between them.
        Assert.Equal("T20  T20 - Outshot = T20  T20  Bull, Score = 170, nextIndex = 2", tests[3][7]);
        Assert.Equal("T20  T20  Bull - Outshot = T20  T20  Bull, Score = 170, nextIndex = 3", tests[3].Last());
    }

    [Fact]
    public void DartboardTestMarksTheNumbersAndTheCloseUpCameraMovesToTheNextNumber()
    {
        Host.Reset();
        DartboardController board = MatchHost.Board();
        var cam = new GameObject("Close-up Camera");
        cam.AddComponent<Camera>();
        CloseUpCamera closeUp = cam.AddComponent<CloseUpCamera>();
        Dartboard_Test test = Scene<Dartboard_Test>(s => {
            s.dartboard = board;
            s.closeUpCam = closeUp;
            s.focusNumberLabel = Label();
            s.spots = Enumerable.Range(0, 8).Select(i => new GameObject("Spot")).ToArray();
        });
        Host.Step(0.1f);
        // Spot 5 must sit at T20's board point, moved 0.1 along negative z.
        Assert.Equal(board.PointForNumber(new DartboardNumber("T20")) + new Vector3(0f, 0f, -0.1f), test.spots[5].transform.position);
        Assert.Equal("S1", test.focusNumberLabel.text);

        // Three more seconds move the focus from S1 to S2 on both the label and the close-up
        // camera. Two further seconds let the camera turn until it faces S2 to within half a
        // degree.
        Host.Step(3f);
        Assert.Equal("S2", test.focusNumberLabel.text);
        Assert.Equal("S2", closeUp.CurrentFocussedNumber.ToString());
        Host.Step(2f);
        Vector3 toS2 = (board.PointForNumber(new DartboardNumber("S2")) - cam.transform.position).normalized;
        Assert.True(Vector3.Angle(toS2, cam.transform.forward) < 0.5f);
    }

    [Fact]
    public void CollisionTestThrowsAtTheBristleThenAtTheWires()
    {
        Host.Reset();
        MatchHost.DartPrefabs();
        DartboardController board = MatchHost.Board();
        Collision_Test test = Scene<Collision_Test>(s => { s.dartboard = board; s.transform.position = new Vector3(0f, 0f, -100f); });
        Host.Step(3f);
        // The targets are in throw order. darts[i] is compared with aimed[i], so this depends on
        // the child darts coming back in the order they were thrown.
        string[] aimed = { "D20", "S20", "T20", "S25", "D25", "T3", "S3", "D3" };
        Dart[] darts = test.GetComponentsInChildren<Dart>();
        Assert.Equal(8, darts.Length);
        for (int i = 0; i < 8; i++)
        {
            Vector3 tip;
            Assert.Contains(darts[i].State, new[] { Dart.eDartState.StuckInBoard, Dart.eDartState.BounceOut });
            // Only a stuck dart whose tip lies on the board face is held to within 1 unit of its
            // target. Bounce-outs are allowed, but at most two of the eight.
            if (darts[i].State == Dart.eDartState.StuckInBoard && darts[i].IsTipIntersectingDartboardFace(out tip))
                Assert.True(Vector3.Distance(board.PointForNumber(new DartboardNumber(aimed[i])), tip) < 1f);
        }
        Assert.True(darts.Count(d => d.State == Dart.eDartState.StuckInBoard) >= 6);

        // Ten seconds on, the next test throws at points beside the ring wires and one past the board.
        var wire = new HashSet<Dart>();
        // The predicate always returns false, so RunUntil runs the full 18 seconds. Each frame it
        // records every dart that is playing the wire_hit clip.
        Host.RunUntil(() => {
            foreach (Dart d in test.GetComponentsInChildren<Dart>())
                if (d.GetComponents<AudioSource>().Any(a => a.clip.name == "wire_hit" && a.isPlaying)) wire.Add(d);
            return false; }, 18f);
        darts = test.GetComponentsInChildren<Dart>();
        // Seven darts remain. darts[6] must both end as a bounce-out and be among those that
        // sounded a wire hit.
        Assert.Equal(7, darts.Length);
        Assert.InRange(wire.Count, 2, 7);
        Assert.Equal(Dart.eDartState.BounceOut, darts[6].State);
        Assert.Contains(darts[6], wire);
    }

    // The player scenes' world: the board, the first-person camera, the input controller, and the
    // dart and player prefabs.
    static DartboardController PlayerWorld()
    {
        // A portrait screen of 1080 by 1920; the screen points that TouchThrow computes depend on
        // it.
        Host.SetScreen(1080, 1920, 400f);
        Physics.gravity = MatchHost.Gravity;
        MatchHost.DartPrefabs();
        MatchHost.PlayerPrefabs();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var cam = new GameObject("First Person Camera");
        // Screen below finds this camera through its tag.
        cam.tag = "FirstPersonCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<FirstPersonCameraController>();
        var input = new GameObject("Input Controller");
        input.tag = "InputController";
        input.AddComponent<InputController>();
        return MatchHost.Board();
    }

    static Vector2 Screen(Vector3 world)
    {
        return GameObject.FindGameObjectWithTag("FirstPersonCamera").GetComponent<Camera>().WorldToScreenPoint(world);
    }

    static void Touch(TouchPhase phase, Vector2 at)
    {
        Host.SetTouches(new Touch { phase = phase, position = at });
        Host.Step(0f);
    }

    // Aims (the point aimed at is 7 above the touch), then touches the hand and swipes up at the
    // ideal speed.
    internal static void TouchThrow(PlayerController player, Vector3 target, Action onHand = null)
    {
        Vector2 aim = Screen(target - new Vector3(0f, 7f, 0f));
        // A tap, began then ended at the same point, sets the aim before the throw.
        Touch(TouchPhase.Began, aim);
        Touch(TouchPhase.Ended, aim);
        Vector2 hand = Screen(player.hand.transform.position);
        Touch(TouchPhase.Began, hand);
        onHand?.Invoke();
        // The swipe starts 345 pixels below the hand's screen point and moves up in steps of 115
        // (to 230, 115 and 0 below), one frame per step.
        Touch(TouchPhase.Moved, hand - new Vector2(0f, 345f));
        for (int i = 2; i >= 0; i--)
            Touch(TouchPhase.Moved, hand - new Vector2(0f, 115f * i));
    }

    [Fact]
    public void PlayerTestPlaysA501LegToACheckoutAndStartsTheNext()
    {
        Host.Reset();
        DartboardController board = PlayerWorld();
        Player_Test test = Scene<Player_Test>(s => { s.dartboard = board; s.debugLabel = Label(); });
        Host.Step(0.1f);
        // The leg is held so the loop can stop once the player moves on to a new one.
        PlayerLegInfo leg = test.player.matchInfo.LastLeg;
        // Each dart at the checkout route's next number, else at T20.
        for (int darts = 0; darts < 60 && Host.RunUntil(() => test.player.state == PlayerController.eState.Look, 10f) && test.player.matchInfo.LastLeg == leg; darts++)
        {
            // The loop allows at most 60 darts. Before each, it waits up to 10 seconds for the
            // player to return to Look, and it stops when LastLeg is no longer the held leg.
            int next;
            // OutShotForTurn returns the checkout route for the leg's current score, and through
            // next the index of the route number this dart should take. When it returns null, the
            // dart goes at T20.
            OutShot route = OutShotManager.DefaultManager.OutShotForTurn(leg, out next);
            TouchThrow(test.player, board.PointForNumber(route != null ? route.numbers[next] : new DartboardNumber("T20")));
        }

        // The leg ended on the double that checked out, and a new 501 leg began.
        Assert.NotSame(leg, test.player.matchInfo.LastLeg);
        Assert.Equal(0, X01Scorer.RunningScore(leg));
        Assert.Equal(2, leg.LastThrow.numberHit.multiplier);
        Assert.Equal(501, X01Scorer.RunningScore(test.player.matchInfo.LastLeg));
    }

    [Fact]
    public void CPUPlayerTestPlaysX01LegsToACheckout()
    {
        Host.Reset();
        PlayerWorld();
        var cpu = Object.Instantiate(Resources.Load<GameObject>("Prefabs/CPU Player")).GetComponent<CPUPlayerController>();
        cpu.darts = new Dart[0];
        cpu.GetComponent<CPUPlayerAI>().cpuProfile = Bullsi.CPUProfile.BrianDawson.LoadConfig();
        // The starting score of 40 is checked on the following leg at the end of the test.
        Scene<CPUPlayer_Test>(s => { s.player = cpu; s.dartboard = Object.FindObjectOfType<DartboardController>(); s.startingScore = 40; });
        Host.Step(0.1f);
        PlayerLegInfo leg = cpu.matchInfo.LastLeg;
        // Console output is captured while waiting up to 300 seconds for a new leg to begin.
        string log = Log(() => Assert.True(Host.RunUntil(() => cpu.matchInfo.LastLeg != leg, 300f)));

        Assert.Equal(0, X01Scorer.RunningScore(leg));
        Assert.Equal(ePlayResult.Winner, leg.result);
        // The last "Number hit" line logged must name the finished leg's final throw. TrimEnd
        // strips the carriage return left by splitting on '\n' alone.
        Assert.Equal("Number hit = " + leg.LastThrow.numberHit, log.Split('\n').Last(l => l.StartsWith("Number hit")).TrimEnd());
        Assert.Equal(40, cpu.matchInfo.LastLeg.startingScore);
    }

    [Fact]
    public void CPUAIConfiguratorSummarisesTheShotsOfATargetTestAndAnX01Game()
    {
        Host.Reset();
        DartboardController board = MatchHost.Board();
        var main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        CPU_AI_Configurator test = Scene<CPU_AI_Configurator>(s => {
            s.cpuProfile = Bullsi.CPUProfile.BrianDawson.LoadConfig();
            s.ai = new GameObject("AI").AddComponent<CPUPlayerAI>();
            s.dartboard = board;
            s.spotTemplate = new GameObject("Spot");
            s.spotTemplate.AddComponent<MeshRenderer>();
            // Materials built with a null shader fill the hit and miss fields.
            s.hitMaterial = new Material((Shader)null);
            s.missMaterial = new Material((Shader)null);
            s.debugLabel = Label();
        });
        Host.Step(0.1f);
        // The single-target run must leave 108 active mesh renderers, the same 108 that appears as
        // the denominator of its one-dart average.
        test.RunSingleTargetTest();
        Assert.StartsWith("Brian Dawson\nSkill 1 Dart Avg = 22\n\nSet 1 Leg 1 - Score = ", test.debugLabel.text.Replace("\r", ""));
        Assert.Matches(@"1 Dart Avg = [\d.]+ \(\d+/108\)", test.debugLabel.text);
        Assert.Equal(108, Object.FindObjectsOfType<MeshRenderer>().Count(r => r.gameObject.activeSelf));

        // After the X01 restart the label must show a leg finished at 0, and the average must be
        // taken over 501 points.
        test.RestartX01GameTest();
        Assert.Contains("Score = 0, Running Score = 0", test.debugLabel.text);
        Assert.Matches(@"1 Dart Avg = [\d.]+ \(501/\d+\)", test.debugLabel.text);
    }

    [Fact]
    public void MCTestAnnouncesAScriptedMatch()
    {
        Host.Reset();
        MatchHost.Board();
        var player = new GameObject("Player");
        player.SetActive(false);
        // The player stays inactive until its darts field is set, the same order Scene uses.
        player.AddComponent<PlayerController>().darts = new Dart[0];
        player.SetActive(true);
        MC mc = MatchHost.Mc();
        mc.gameObject.SetActive(true);
        MC_Test test = Scene<MC_Test>(s => { s.player = player.GetComponent<PlayerController>(); s.mc = mc; s.debugLabel = Label(); });
        var said = new HashSet<string>();
        // The general label is sampled every frame because the MC replaces its text as the match
        // goes on.
        Assert.True(Host.RunUntil(() => {
            said.Add(mc.generalLabel.text.text);
            return test.debugLabel.text == "MatchWon"; }, 60f));
        // One more zero step after MatchWon lets the last announcement be recorded.
        Host.Step(0f);
        said.Add(mc.generalLabel.text.text);
        Assert.Contains("PLAYER 1\nTO\nTHROW FIRST", said);
        Assert.Contains("FIRST SET\nTO\nPLAYER 1", said);
        Assert.Contains("PLAYER 1\nWINS!", said);
    }

    [Fact]
    public void ActionReplayTestRunsItsThreeTurnsAndReplaysEach()
    {
        Host.Reset();
        MatchHost.DartPrefabs();
        DartboardController board = MatchHost.Board();
        ActionReplay_Test test = Scene<ActionReplay_Test>(s => {
            s.dartboard = board;
            s.replayLabel = Label();
            // The darts are made beside the template, at the thrower's place.
            Transform hand = new GameObject("Darts").transform;
            hand.position = new Vector3(0f, 0f, -100f);
            s.templateDart = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Dart"), hand).GetComponent<Dart>();
            s.arController = new GameObject("Action Replay").AddComponent<BullsiActionReplayController>();
        });
        bool shown = false;
        // shown is OR-ed every frame, so a replay label that appears and later hides still counts.
        // The predicate returns false, so all 22 seconds run.
        string log = Log(() => Host.RunUntil(() => { shown |= test.replayLabel.enabled; return false; }, 22f));
        Assert.True(shown);
        // The 180, the ring-wire bounce-outs (each dart at rest, stuck or on the floor) and the checkout.
        Assert.Equal(3, Regex.Matches(log, "Action replay finished").Count);
    }

    [Fact]
    public void GameUITestStepsTheScoreboardThroughAFakeMatch()
    {
        Host.Reset();
        MatchHost.UIScenes();
        Scene<GameUI_Test>(s => s.delay = 0.1f);
        Host.Step(3f);
        Scoreboard board = Object.FindObjectOfType<Scoreboard>();
        Assert.NotNull(board);
        Assert.Null(Object.FindObjectOfType<GameUIController>().exitButton);
        Assert.Equal(new[] { "Player 1 ", "Player 2 " }, board.nameLabels.Select(l => l.text));
        // Each score label must parse as an integer from 0 to 500.
        Assert.All(board.scoreLabels, l => Assert.InRange(int.Parse(l.text), 0, 500));
    }

    [Fact]
    public void UIObjectTestOpensTheMatchScreensAndTheAlerts()
    {
        MenuHost.Reset();
        MatchHost.UIScenes();
        // The asserts below expect the match name "501 Test Match" on the screens, not the name in
        // this config.
        MatchHost.Tournament(new MatchConfig { matchName = "Final" });
        UIObject_Test test = Scene<UIObject_Test>();
        test.ShowIntroScreen();
        test.ShowPauseScreen();
        test.ShowResultsScreen();
        test.ShowAlertBox();
        Host.Step(1f);
        var intro = Object.FindObjectOfType<IntroUIController>();
        Assert.Equal("501 Test Match", intro.GetComponent<MatchDetailsUI>().matchNameLabel.text);
        Assert.Equal("501 Test Match", Object.FindObjectOfType<PauseUIController>().mainScreen.GetComponent<MatchDetailsUI>().matchNameLabel.text);
        Assert.Equal(new[] { "Alex", "Sam" }, Object.FindObjectOfType<ResultsUIController>().GetComponent<ProfilesUI>().firstNameLabels.Select(l => l.text));
        AlertBox alert = Object.FindObjectOfType<AlertBox>();
        Assert.Equal("Play Again?", alert.titleLabel.text);
        // Pressing button 1 and stepping half a second must print the button's message to the
        // console.
        Assert.Contains("AlertBox button 1 pressed", Log(() => { alert.ButtonPushed(1); Host.Step(0.5f); }));

        // A tap while the intro shows dismisses it.
        Assert.True(test.WillObserveInput(Vector3.zero));
        // The comparison with null uses Unity's overloaded equality, which is true once the intro
        // object has been destroyed.
        test.InputEnded(Vector3.zero);
        Host.Step(0f);
        Assert.True(intro == null);
    }

    [Fact]
    public void PlayFabTestLogsInAGuestAndShowsTheCoinBanks()
    {
        MenuHost.Reset();
        CoinBank[] banks = Enumerable.Range(0, 3).Select(i => { var b = new GameObject("Bank").AddComponent<CoinBank>(); b.amountLabel = Label(b.transform); return b; }).ToArray();
        PlayFab_Test test = Scene<PlayFab_Test>(s => {
            s.staticCoinBanks = banks;
            s.loginButtons = new[] { new GameObject("Auto"), new GameObject("Local") };
            s.logoutButton = new GameObject("Logout");
            s.testButtons = new[] { new GameObject("Cloud Script"), new GameObject("Coins Validator") };
        });
        Host.Step(0.1f);
        // Before any login the banks show fixed amounts formatted with thousands separators, and
        // the test buttons stay hidden.
        Assert.Equal(new[] { "672", "1,528,930", "821,528,930" }, banks.Select(b => b.amountLabel.text));
        Assert.False(test.testButtons[0].activeSelf);

        test.LocalLoginButtonPushed();
        // After a local login the test buttons appear within 5 seconds. The logout button shows,
        // the local login button hides, and the first bank reads 0.
        Assert.True(Host.RunUntil(() => test.testButtons[1].activeSelf, 5f));
        Assert.True(test.logoutButton.activeSelf);
        Assert.False(test.loginButtons[1].activeSelf);
        Assert.NotNull(Object.FindObjectOfType<SupersonicAssistant>());
        Assert.Equal("0", banks[0].amountLabel.text);

        test.TestCoinsValidatorButtonPushed();
        RewardAlertBox reward = null;
        // The reward box is assigned inside the predicate, so the loop both finds it and keeps the
        // reference. One more step lets its footer be filled before it is read.
        Assert.True(Host.RunUntil(() => (reward = Object.FindObjectOfType<RewardAlertBox>()) != null, 5f));
        Host.Step(0.1f);
        Assert.Equal("+15", reward.footerLabel.text);

        // helloWorld logs its input and answers without a reward
        string log = Log(() => { test.TestCloudScriptButtonPushed(); Host.Step(1f); });
        Assert.Contains("TelnoLix", log);
        Assert.Contains("No reward given", log);
        Assert.DoesNotContain("Exception", log);
        // A function that fails answers with no result; its error is still printed
        PlayFab.PlayFabStandIn.FailCloudScript("helloWorld", "Refused");
        log = Log(() => { test.TestCloudScriptButtonPushed(); Host.Step(1f); });
        // A failed cloud call must still print its error text.
        Assert.Contains("Error: Refused", log);

        test.LogoutButtonPushed();
        // Logging out restores the login button and hides both the logout and test buttons.
        Assert.True(test.loginButtons[1].activeSelf && !test.logoutButton.activeSelf && !test.testButtons[0].activeSelf);
    }

    [Fact]
    public void TheSwingGizmoShowsItsImageOverTheSwipeArea()
    {
        Host.Reset();
        DartboardController board = PlayerWorld();
        Image image = new GameObject("Swing Rect").AddComponent<Image>();
        image.transform.SetParent(new GameObject("Canvas").AddComponent<Canvas>().transform, false);
        // On the touch player's prefab, as Player_Test makes its player from it.
        Resources.Load<GameObject>("Prefabs/Touch Player").AddComponent<Debug_SwingTouchInputGizmo>().swingInputRectImage = image;
        Player_Test test = Scene<Player_Test>(s => { s.dartboard = board; s.debugLabel = Label(); });
        // The player is created when the scene wakes, so the wait checks for null before reading
        // its state.
        Assert.True(Host.RunUntil(() => test.player != null && test.player.state == PlayerController.eState.Look, 5f));

        // The callback runs after the touch has begun on the hand and before the swipe. Its zero
        // step lets the player enter Backswing and the gizmo place the image over the swipe rect's
        // centre and size.
        TouchThrow(test.player, board.PointForNumber(new DartboardNumber("S20")), () => {
            Host.Step(0f);
            Rect swipe = test.player.swingInputRect;
            Assert.Equal(PlayerController.eState.Backswing, test.player.state);
            Assert.True(image.gameObject.activeSelf);
            Assert.Equal(swipe.center, image.rectTransform.anchoredPosition);
            Assert.Equal(swipe.size, image.rectTransform.sizeDelta);
        });
        // One step after the swipe the dart is launched, and the gizmo has hidden its image.
        Host.Step(0f);
        Assert.Equal(PlayerController.eState.LaunchedDart, test.player.state);
        Assert.False(image.gameObject.activeSelf);
    }
}
