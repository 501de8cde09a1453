/*
 * Runs a darts match as a chain of coroutines. Each pass readies new set and leg records when
 * needed, chooses whose turn it is from the counts of turns, legs and sets played, and announces
 * the start. It then repeats throws until the rule set's scoring ends the turn. After announcing
 * the outcome it collects the darts, closes the turn, leg and set records, autosaves and may show
 * an advert, looping until the active player's match result is decided. The ActivePlayer setter
 * keeps touch-driven players registered as input observers, and the umpire, as an observer itself,
 * lets a Submit press skip the skippable pauses while it holds input focus.
 */
using static Bullsi;
using System.Collections;
using System.Collections.Generic;
using QUAVITO.Monetisation;
using UnityEngine;

public class Umpire : MonoBehaviour, InputObserver {
    protected InputController inputController;
    protected GameController gameController;
    protected PlayerController activePlayer;

    void Awake() {
        inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }
    /// <summary>
    /// Rotates who throws. The index adds the turns played in the current leg, the legs played in
    /// the current set and the sets played, each taken modulo the player count, so the starting
    /// player moves on with every leg and set. With 2 players, 3 turns, 1 leg and 0 sets the sum is
    /// 1 + 1 + 0 = 2, which reduces to 0. matchInfos and gameController.players must be in the same
    /// order, because an index computed from one picks from the other.
    /// </summary>
    PlayerController CalcActivePlayer(PlayerMatchInfo[] matchInfos) {
        var totalPlayers = matchInfos.Length;
        int idx = (MatchStats.TotalTurnsPlayedInLastLeg(matchInfos) % totalPlayers) +
                  (MatchStats.TotalLegsPlayedInLastSet(matchInfos) % totalPlayers) +
                  (MatchStats.TotalSetsPlayed(matchInfos) % totalPlayers);

        // The sum is at most 3 × (n − 1), so this loop subtracts at most twice to bring it into
        // range.
        while (idx >= totalPlayers) {
            idx -= totalPlayers;
        }
        return gameController.players[idx];
    }
    public int ActivePlayerIndex {
        get { return gameController.players.IndexOf(ActivePlayer); }
    }
    public PlayerController ActivePlayer {
        get {
            return activePlayer;
        }
        // Any previous player is removed whatever its type, but only touch-driven players are
        // added, so assigning null just unregisters the current one.
        set {
            if (activePlayer != null) {
                inputController.orderedInputObservers.Remove(activePlayer);
            }
            activePlayer = value;
            if (activePlayer != null && activePlayer is TouchPlayerController) {
                inputController.orderedInputObservers.Add(activePlayer);
            }
        }
    }

    public void StartMatch() {
        StartCoroutine(MatchLoop());
    }
    public void FinishMatch() {
        gameController.FinishedPlayingMatch();
    }
    private IEnumerator MatchLoop() {
        UmpireDebugLog("Match Loop");

        var matchState = gameController.tournamentController.CurrentMatchState();
        var gameUI = gameController.GameUI;
        var players = gameController.players;
        var closeupCam = gameController.closeUpCamera;
        var matchInfos = matchState.matchInfos;
        yield return new WaitForSecondsOrClick(0.1f, ShouldBypassDelay);       

        do {
            // Must run before CalcActivePlayer, so that the turn, leg and set counts it reads
            // already include any set or leg being started now.
            ReadyAllMatchInfosForNextTurn();

            this.ActivePlayer = CalcActivePlayer(matchInfos);
            ActivePlayer.NewTurn(matchState.gameRules);

            gameController.DisplayView(GameController.eViewMode.FirstPersonThrow);
            if (closeupCam.gameObject.activeSelf) {
                closeupCam.FocusOnNumber(new DartboardNumber("S20"), false);
            }

            // At the start of a leg the UI is configured with -1 as the player index before the
            // announcements, and again with the real index after them.
            if (IsNewLeg(matchInfos)) {
                gameUI.ConfigureWithMatchInfos(matchState.gameRules, matchInfos, -1);
            }
            yield return StartCoroutine(AnnounceStart());

            gameUI.ConfigureWithMatchInfos(matchState.gameRules, matchInfos, ActivePlayerIndex);            

            // Captured before the throws, so the replay and the turn announcement refer to this
            // turn even after its records are closed later in the pass.
            var lastTurn = ActivePlayer.matchInfo.LastTurn;
            var turnPointsScored = 0;
            var isTurnOver = false;
            // Runs one pass per dart, and scoring decides after each dart whether the turn
            // continues.
            do {
                yield return StartCoroutine(RunToEndOfThrow());
                ProcessScore(ActivePlayer.matchInfo, out isTurnOver, out turnPointsScored);
            } while (!isTurnOver);
            
            yield return StartCoroutine(AnnounceFinish(lastTurn, turnPointsScored));

            ActivePlayer.CollectDartsFromDartboard();
            
            // Runs after the announcements and before the autosave, so the saved state already has
            // this turn's records closed.
            FinishAllMatchInfosForTurn();

            gameController.tournamentController.AutoSaveImmediately();
            yield return StartCoroutine(AdvertBreak());
        } while (ActivePlayer.matchInfo.result == ePlayResult.StillPlaying);
        this.ActivePlayer = null;

        FinishMatch();
    }

    /// <summary>
    /// Uses the first player's records as a sample, relying on every player's set and leg moving
    /// together, since scoring sets results on all of them. A missing or finished set starts a new
    /// set for every player. A missing or finished leg starts a new leg at the match's starting
    /// score.
    /// </summary>
    private void ReadyAllMatchInfosForNextTurn() {
        var matchState = gameController.tournamentController.CurrentMatchState();
        var sampleMatchInfo = matchState.matchInfos[0];

        var players = gameController.players;
        if ((sampleMatchInfo.LastSet == null) || (sampleMatchInfo.LastSet.result != ePlayResult.StillPlaying)) {
            foreach (var player in players) {
                player.NewSet();
            }
        }
        if ((sampleMatchInfo.LastLeg == null) || (sampleMatchInfo.LastLeg.result != ePlayResult.StillPlaying)) {
            foreach (var player in players) {
                player.NewLeg(new PlayerLegInfo(matchState.startingScore));
            }
        }
    }
    /// <summary>
    /// Closes records from the inside out for each player: first the turn within the last leg, then
    /// the leg within its set once the leg has a result, then the set within the match once the set
    /// has a result.
    /// </summary>
    private void FinishAllMatchInfosForTurn() {
        var matchState = gameController.tournamentController.CurrentMatchState();
        var matchInfos = matchState.matchInfos;
        var players = gameController.players;

        foreach (var matchInfo in matchInfos) {
            var pSetInfo = matchInfo.LastSet;
            if (pSetInfo != null) {
                var pLegInfo = pSetInfo.LastLeg;
                if (pLegInfo != null) {
                    if (pLegInfo.LastTurn != null) {
                        Debug.Log("FinishAllMatchInfosForTurn, turnInfo = " + pLegInfo.LastTurn);
                        pLegInfo.FinishTurn(matchState.gameRules);
                    }
                    if (pLegInfo.result != ePlayResult.StillPlaying) {
                        pSetInfo.FinishLeg();
                    }
                }
            }
            if (pSetInfo.result != ePlayResult.StillPlaying) {
                matchInfo.FinishSet();
            }
        }
    }

    private IEnumerator AnnounceStart() {
        var mc = gameController.mc;
        var matchState = gameController.tournamentController.CurrentMatchState();


        // Each announcement stage waits 3 seconds unless skipped, and a match start and a leg
        // start can both play in one call.
        if (IsNewMatch(matchState.matchInfos)) {
            UmpireDebugLog("Start Match");

            mc.StartMatch(matchState.gameRules);

            yield return new WaitForSecondsOrClick(3.0f, ShouldBypassDelay);
        }
        if (IsNewLeg(matchState.matchInfos)) {
            UmpireDebugLog("Start Leg");

            mc.StartLeg(matchState.gameRules, ActivePlayer);

            yield return new WaitForSecondsOrClick(3.0f, ShouldBypassDelay);
            
            mc.GameOn();
            yield return new WaitForSecondsOrClick(3.0f, ShouldBypassDelay);
        }

        UmpireDebugLog("Start Turn");

        // In X01, the score left at the start of the turn is announced only when an outshot exists
        // for it.
        if (matchState.gameRules == GameRules.X01) {
            int startingScore = X01Scorer.Score(ActivePlayer.matchInfo.LastLeg);
            bool outshotAvailable = OutShotManager.DefaultManager.IsOutShotPossibleForScore(startingScore);
            if (outshotAvailable) {
                mc.YouRequire(ActivePlayer, startingScore);
                yield return new WaitForSecondsOrClick(3.0f, ShouldBypassDelay);
            }
        }
    }
    private IEnumerator RunToEndOfThrow() {
        var matchState = gameController.tournamentController.CurrentMatchState();
        var arController = gameController.arController;
        var mc = gameController.mc;
        var gameUI = gameController.GameUI;
        var closeupCam = gameController.closeUpCamera;
        var matchInfos = matchState.matchInfos;
        var legInfo = ActivePlayer.matchInfo.LastLeg;
        var turnInfo = ActivePlayer.matchInfo.LastTurn;

        UmpireDebugLog("Start Throw");

        // NewThrow must come first, so that LastThrow below is the record just created, which the
        // replay controller then follows.
        ActivePlayer.NewThrow();
        var throwInfo = ActivePlayer.matchInfo.LastThrow;
        arController.NewThrow(throwInfo);
        ActivePlayer.StartThrow();
        mc.StartThrow();

        // When the close-up camera is active, it frames the next number of the current outshot, if
        // there is one.
        if (closeupCam.gameObject.activeSelf) {
            int next;
            OutShot outshot = OutShotManager.DefaultManager.OutShotForTurn(legInfo, out next);
            if (outshot != null) {
                closeupCam.FocusOnNumber(outshot.numbers[next], animated: true);
            }
        }

        UmpireDebugLog("Position Dart");

        bool isThrowOver = false;
        // Polls every 0.1 seconds while the player aims, and refocuses the camera whenever the
        // throw's target number differs from the one in focus.
        do {
            if (closeupCam.gameObject.activeSelf && throwInfo.targetNumber != null 
                && !closeupCam.CurrentFocussedNumber.IsEqualToDartboardNumber(throwInfo.targetNumber)) {
                closeupCam.SmartFocusOnNumberForTurn(throwInfo.targetNumber, turnInfo, true);
            }

            if (ActivePlayer.ActiveDart.HasLaunched())
                isThrowOver = true;

            yield return new WaitForSeconds(0.1f);
        } while (!isThrowOver);

        UmpireDebugLog("Dart Launched");

        arController.StartedMovingDart(ActivePlayer.ActiveDart);

        gameUI.ConfigureWithMatchInfos(matchState.gameRules, matchInfos, ActivePlayerIndex);

        // Allows about 50 polls. When the limit runs out, the player is told the throw time
        // expired, and the throw is then scored like any other.
        float flightTimeLimit = 5.0f;
        bool isFlightOver = false;
        while (!isFlightOver) {
            if (ActivePlayer.ActiveDart.HasHitDartboard()) {
                isFlightOver = true;
            }
            // Each pass waits 0.1 seconds, so the limit counts down by that much.
            flightTimeLimit -= 0.1f;
            if (flightTimeLimit <= 0.0f) {
                Debug.LogWarning("Flight time limit expired");
                isFlightOver = true;
                ActivePlayer.ThrowTimeLimitExpired();
            }
            yield return new WaitForSeconds(0.1f);
        }

        // Defaults to no score at the tip's position. Only a dart stuck in the board whose tip
        // crosses the board face takes the number at the crossing point.
        throwInfo.numberHit = DartboardNumber.NoScore();
        throwInfo.pointHit = ActivePlayer.ActiveDart.tipPointPosition;
        Vector3 intersectionPoint;
        if (ActivePlayer.ActiveDart.State == Dart.eDartState.StuckInBoard && ActivePlayer.ActiveDart.IsTipIntersectingDartboardFace(out intersectionPoint)) {
            throwInfo.numberHit = gameController.dartboard.NumberAtPoint(intersectionPoint);
            throwInfo.pointHit = intersectionPoint;
        }

        UmpireDebugLog("Number hit = " + ScoreFormatter.NumberDescription(throwInfo.numberHit));

        if (closeupCam.gameObject.activeSelf) {
            gameController.closeUpCamera.SmartFocusOnNumberForTurn(throwInfo.numberHit, turnInfo, true);
        }
        UmpireDebugLog("Throw Finished");

        ActivePlayer.FinishThrow();
        arController.FinishThrow(ActivePlayer.matchInfo.LastThrow);

        gameUI.ConfigureWithMatchInfos(matchState.gameRules, matchInfos, ActivePlayerIndex);
    }

    /// <summary>
    /// Dispatches on the current rule set; with any rule set other than X01 or Practice, both
    /// outputs keep their defaults of false and 0.
    /// </summary>
    private void ProcessScore(PlayerMatchInfo matchInfo, out bool isTurnOver, out int turnPointsScored) {
        isTurnOver = false;
        turnPointsScored = 0;
        var matchState = gameController.tournamentController.CurrentMatchState();
        switch (matchState.gameRules) {
            case GameRules.X01:
                ProcessX01Score(matchInfo, out isTurnOver, out turnPointsScored);
                break;
            case GameRules.Practice:
                ProcessPracticeScore(matchInfo, out isTurnOver, out turnPointsScored);
                break;
        }
    }
    /// <summary>
    /// A running score of 0 ends the leg in a win, and the leg result may roll up into set and
    /// match results. A bust ends the turn with no winner, and three darts always
    /// end it.
    /// </summary>
    private void ProcessX01Score(PlayerMatchInfo activeMatchInfo, out bool isTurnOver, out int turnPointsScored) {
        isTurnOver = false;
        turnPointsScored = X01Scorer.TurnPointsScored(activeMatchInfo.LastLeg);
        var matchState = gameController.tournamentController.CurrentMatchState();
        PlayerMatchInfo[] matchInfos = matchState.matchInfos;
        var runningScore = X01Scorer.RunningScore(activeMatchInfo.LastLeg);
        if (runningScore == 0) {
            isTurnOver = true;
            foreach (var matchInfo in matchInfos) {
                if (matchInfo == activeMatchInfo) {
                    matchInfo.LastLeg.result = ePlayResult.Winner;
                } else {
                    matchInfo.LastLeg.result = ePlayResult.Loser;
                }
            }
            // A set needs a strict majority of legs: with 5 legs per set, 5 / 2 = 2, so the third
            // leg won takes it. The match uses totalSets the same way.
            if (MatchStats.TotalLegsWon(activeMatchInfo.LastSet) > (matchState.totalLegsPerSet / 2)) {
                foreach (var matchInfo in matchInfos) {
                    if (matchInfo == activeMatchInfo) {
                        matchInfo.LastSet.result = ePlayResult.Winner;
                    } else {
                        matchInfo.LastSet.result = ePlayResult.Loser;
                    }
                }
                if (MatchStats.TotalSetsWon(activeMatchInfo) > (matchState.totalSets / 2)) {
                    foreach (var matchInfo in matchInfos) {
                        if (matchInfo == activeMatchInfo) {
                            matchInfo.result = ePlayResult.Winner;
                        } else {
                            matchInfo.result = ePlayResult.Loser;
                        }
                    }
                }
            }
        } else if (runningScore == X01Scorer.Bust) {
            // A bust ends the turn at once, even with darts left, and sets no result.
            isTurnOver = true;
        } else if (activeMatchInfo.LastTurn.throws.Count >= MatchScorer.TotalTurnDarts) {
            // The dart limit ends the turn only when the thrower neither won nor bust.
            isTurnOver = true;
        }
    }
    private void ProcessPracticeScore(PlayerMatchInfo matchInfo, out bool isTurnOver, out int turnPointsScored) {
        var matchState = gameController.tournamentController.CurrentMatchState();
        isTurnOver = false;
        turnPointsScored = PracticeScorer.TurnPointsScored(matchInfo.LastLeg);

        // Sets no results; it only ends the turn after TotalTurnDarts throws and closes it here.
        if (matchInfo.LastTurn.throws.Count >= MatchScorer.TotalTurnDarts) {
            isTurnOver = true;
            matchInfo.LastLeg.FinishTurn(matchState.gameRules);
        }
    }

    /// <summary>
    /// Announces only the largest decided unit: a match win also decides its set and leg, so the
    /// first matching branch is the one announced.
    /// </summary>
    private IEnumerator AnnounceFinish(PlayerTurnInfo lastTurn, int turnPointsScored) {
        if (ActivePlayer.matchInfo.result != ePlayResult.StillPlaying) {
            yield return StartCoroutine(AnnounceMatchFinish(lastTurn));
        } else if (ActivePlayer.matchInfo.LastSet.result != ePlayResult.StillPlaying) {
            yield return StartCoroutine(AnnounceSetFinish(lastTurn));
        } else if (ActivePlayer.matchInfo.LastLeg.result != ePlayResult.StillPlaying) {
            yield return StartCoroutine(AnnounceLegFinish(lastTurn));
        } else {
            yield return StartCoroutine(AnnounceTurnFinish(lastTurn, turnPointsScored));
        }
    }
    /// <summary>
    /// None of these pauses can be skipped. A replay, if possible, starts after one second, the win
    /// is announced a second later while it plays, and the coroutine returns only once the replay
    /// has ended.
    /// </summary>
    private IEnumerator AnnounceMatchFinish(PlayerTurnInfo lastTurn) {
        UmpireDebugLog("Match Finished");

        var arController = gameController.arController;
        var mc = gameController.mc;

        mc.WinningMatchShot();
        yield return new WaitForSeconds(1.0f);

        if (arController.CanPlayActionReplayForTurn(lastTurn)) {
            gameController.DisplayView(GameController.eViewMode.ActionReplay);
            arController.PlayActionReplayForTurn(lastTurn);
        }
        yield return new WaitForSeconds(1.0f);


        mc.MatchWon(ActivePlayer);
        yield return new WaitForSeconds(2.0f);

        while (arController.IsPlayingActionReplay()) {
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Follows the same sequence as the match finish, announcing the set won together with the
    /// count of sets played.
    /// </summary>
    private IEnumerator AnnounceSetFinish(PlayerTurnInfo lastTurn) {
        UmpireDebugLog("Set Finished");

        var matchState = gameController.tournamentController.CurrentMatchState();
        var arController = gameController.arController;
        var mc = gameController.mc;
        var matchInfos = matchState.matchInfos;

        mc.WinningSetShot();
        yield return new WaitForSeconds(1.0f);

        if (arController.CanPlayActionReplayForTurn(lastTurn)) {
            gameController.DisplayView(GameController.eViewMode.ActionReplay);
            arController.PlayActionReplayForTurn(lastTurn);
        }
        yield return new WaitForSeconds(1.0f);

        mc.SetWon(ActivePlayer, MatchStats.TotalSetsPlayed(matchInfos));
        yield return new WaitForSeconds(2.0f);

        while (arController.IsPlayingActionReplay()) {
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Follows the same sequence again for a leg, passing the count of legs played in the current
    /// set.
    /// </summary>
    private IEnumerator AnnounceLegFinish(PlayerTurnInfo lastTurn) {
        UmpireDebugLog("Leg Finished");

        var matchState = gameController.tournamentController.CurrentMatchState();
        var arController = gameController.arController;
        var mc = gameController.mc;
        var matchInfos = matchState.matchInfos;

        mc.WinningLegShot();
        yield return new WaitForSeconds(1.0f);

        if (arController.CanPlayActionReplayForTurn(lastTurn)) {
            gameController.DisplayView(GameController.eViewMode.ActionReplay);
            arController.PlayActionReplayForTurn(lastTurn);
        }
        yield return new WaitForSeconds(1.0f);

        mc.LegWon(ActivePlayer, MatchStats.TotalLegsPlayedInLastSet(matchInfos));
        yield return new WaitForSeconds(2.0f);

        while (arController.IsPlayingActionReplay()) {
            yield return new WaitForSeconds(0.1f);
        }
    }
    private IEnumerator AnnounceTurnFinish(PlayerTurnInfo lastTurn, int turnPointsScored) {
        UmpireDebugLog("Turn Finished");

        var matchState = gameController.tournamentController.CurrentMatchState();
        var arController = gameController.arController;
        var mc = gameController.mc;
        var legInfo = ActivePlayer.matchInfo.LastLeg;

        mc.TurnPointsScored(ActivePlayer, turnPointsScored);
        yield return new WaitForSeconds(1.0f);

        // A replay plays only when the turn scored at least minimumReplayScore and the controller
        // can replay it. A 1-second skippable pause follows the replay, against 2 seconds when
        // there is no replay.
        if (turnPointsScored >= matchState.minimumReplayScore && arController.CanPlayActionReplayForTurn(lastTurn)) {
            mc.ReplayTurn();
            gameController.DisplayView(GameController.eViewMode.ActionReplay);
            arController.PlayActionReplayForTurn(lastTurn);

            while (arController.IsPlayingActionReplay()) {
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSecondsOrClick(1.0f, ShouldBypassDelay);
        } else {
            yield return new WaitForSecondsOrClick(2.0f, ShouldBypassDelay);
        }
    }
    /// <summary>
    /// Shows an interstitial only between legs: an advert must be ready, the match must still be
    /// running, and the first player's last leg must be missing or finished.
    /// </summary>
    private IEnumerator AdvertBreak() {
        var matchState = gameController.tournamentController.CurrentMatchState();
        var matchInfo = matchState.matchInfos[0];
        if (AdmobController.IsReadyToShowInterstitialAdvert() && matchInfo.result == ePlayResult.StillPlaying) {
            if (matchInfo.LastLeg == null || matchInfo.LastLeg.result != ePlayResult.StillPlaying) {
                var origTime = Time.timeScale;
                // A time scale of 0 freezes scaled time, which is why the wait below uses
                // WaitForSecondsRealtime; a scaled WaitForSeconds would never elapse. The
                // completion callback restores the previous scale.
                Time.timeScale = 0.0f;

                var advertFinished = false;
                AdmobController.ShowInterstitialAd(() => {
                    advertFinished = true;
                    Time.timeScale = origTime;
                });
                while (!advertFinished) {
                    yield return new WaitForSecondsRealtime(0.1f);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only if no player has thrown a dart in the match, its last set or its last leg.
    /// An empty array also gives true.
    /// </summary>
    public static bool IsNewMatch(PlayerMatchInfo[] matchInfos) {
        foreach (var matchInfo in matchInfos) {
            if (MatchStats.TotalDartsThrown(matchInfo) > 0) return false;
            var pSetInfo = matchInfo.LastSet;
            if (pSetInfo != null) {
                if (MatchStats.TotalDartsThrown(pSetInfo) > 0) return false;
                var pLegInfo = matchInfo.LastLeg;
                if (pLegInfo != null) {
                    if (MatchStats.TotalDartsThrown(pLegInfo) > 0) return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Any one player with a decided result makes the match count as finished.
    /// </summary>
    public static bool IsMatchFinished(PlayerMatchInfo[] matchInfos) { 
        foreach (var matchinfo in matchInfos) {
            if (matchinfo.result != ePlayResult.StillPlaying) { 
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true when no player's last leg holds a dart, and a player with no leg yet counts as
    /// new.
    /// </summary>
    public static bool IsNewLeg(PlayerMatchInfo[] matchInfos) {
        foreach (var matchInfo in matchInfos) {
            var pLegInfo = matchInfo.LastLeg;
            if (pLegInfo != null) {
                if (MatchStats.TotalDartsThrown(pLegInfo) > 0) return false;
            }
        }
        return true;
    }



    //------------------------------------------------
    // Input Controller Observer / Input handling
    //------------------------------------------------

    protected void UmpireDebugLog(string msg) {
    }
    /// <summary>
    /// Passed to every WaitForSecondsOrClick pause. Returns true only in the frame the Submit
    /// button is released, and only while the umpire holds input focus.
    /// </summary>
    protected bool ShouldBypassDelay() {
        if (Input.GetButtonUp("Submit")) {
            if (inputController.IsObserverInFocus(this, Vector3.zero)) {
                UmpireDebugLog("Bypassing with click as we have input focus");
                return true;
            } else {
                UmpireDebugLog("Can't bypass with click as we don't have input focus");
            }
        }
        return false;
    }
    /// <summary>
    /// The umpire claims input when no player is active or the active player is in backswing, and
    /// otherwise leaves input to other observers.
    /// </summary>
    public bool WillObserveInput(Vector3 inputPos) {
        if(ActivePlayer == null) {
            return true;
        }
        if(ActivePlayer.state == PlayerController.eState.Backswing) {
            return true;
        }
        return false;
    }
    public void InputBegan(Vector3 inputPos) { }
    public void InputMoved(Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime) { }
    public void InputEnded(Vector3 inputPos) { }
    public void TouchCancelled() { }
    public void TouchStationary() { }
    public void tvOS_PadClickDown() { }
    public void tvOS_PadClick() { }
    public void tvOS_PadClickUp() { }
    public void ActionReplayPlaybackStarted(BullsiActionReplayController controller) { }
    public void ActionReplayPlaybackFinished(BullsiActionReplayController controller) { }
}
