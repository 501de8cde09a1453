/*
 * Each test resets the host and builds only what it needs: NewBoard adds a DartboardController to
 * a fresh game object, and the other tests call static managers, load a CPU config, or fill match
 * records by hand with the Throw helper before asking the statistics classes for results. Board
 * points are in the board's own units, with (0, 0) scoring the bull.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shared rules and data: the shipped board, the checkout table, the CPU opponents, the text
/// and the statistics of a played leg.
/// </summary>
public class ScoringTests
{
    static DartboardController NewBoard()
    {
        Host.Reset();
        var board = new GameObject("Dartboard").AddComponent<DartboardController>();
        // Tagged like the board in a scene, so code that finds the board by its "Dartboard" tag
        // reaches this instance.
        board.gameObject.tag = "Dartboard";
        return board;
    }

    /// <summary>
    /// Straight up by 10.3 lands in the treble 20, 16.6 to the right lands in the double 6, and the
    /// centre is the bull, written D25.
    /// </summary>
    [Theory]
    [InlineData(0f, 10.3f, "T20")]
    [InlineData(16.6f, 0f, "D6")]
    [InlineData(0f, 0f, "D25")]
    public void APointOnTheShippedBoardScoresItsNumber(float x, float y, string expected)
    {
        var board = NewBoard();
        Assert.True(new DartboardNumber(expected).IsEqualToDartboardNumber(board.NumberAtPoint(new Vector2(x, y))));
    }

    [Fact]
    public void APointOffTheScoringAreaScoresNothing()
    {
        var board = NewBoard();
        // Twenty units up is past the double ring, so the result is the no-score number.
        Assert.True(board.NumberAtPoint(new Vector2(0f, 20f)).IsNoScore());
    }

    [Theory]
    [InlineData(170, 3, "T20 T20 Bull")]
    public void ACheckoutIsSuggestedFromTheShippedTable(int score, int darts, string route)
    {
        Host.Reset();
        OutShot outShot = OutShotManager.DefaultManager.OutShotForScore(score, darts);
        Assert.NotNull(outShot);
        // Each number in the route is written as its description and joined with spaces, so 170 in
        // three darts reads "T20 T20 Bull".
        Assert.Equal(route, string.Join(" ", outShot.numbers.ConvertAll(n => ScoreFormatter.NumberDescription(n))));
    }

    [Theory]
    [InlineData(169, 3)]
    [InlineData(100, 1)]
    public void NoCheckoutIsSuggestedForAScoreThatCannotFinish(int score, int darts)
    {
        Host.Reset();
        Assert.Null(OutShotManager.DefaultManager.OutShotForScore(score, darts));
    }

    [Fact]
    public void ACPUOpponentLoadsAndAimsAtItsTarget()
    {
        var board = NewBoard();
        CPUProfile profile = Bullsi.CPUProfile.GlenDurrant.LoadConfig();
        Assert.Equal("Glen", profile.firstName);
        // The config loads with its name and an average inside the possible 60 to 180 range.
        Assert.InRange(profile.threeDartAvg, 60f, 180f);

        var ai = new GameObject("CPU").AddComponent<CPUPlayerAI>();
        ai.cpuProfile = profile;
        // With 40 left and one dart just added to the turn, the CPU picks D20 as the finish and
        // aims at a point the board scores as D20.
        var leg = new PlayerLegInfo(40);
        leg.AddTurn(Bullsi.GameRules.X01);
        leg.LastTurn.AddThrow();

        DartboardNumber target = ai.CalcTargetNumber(leg);
        Assert.Equal("D20", ScoreFormatter.NumberDescription(target));
        Vector3 aim = ai.CalcTargetPointForNumber(target, leg.LastTurn);
        Assert.True(target.IsEqualToDartboardNumber(board.NumberAtPoint(aim)));
    }

    [Fact]
    public void TextTokensAreLocalised()
    {
        Host.Reset();
        var label = new GameObject("Label").AddComponent<Text>();
        label.LocaliseAndSetText("${ScoreBust} ${NoSuchKey}");
        // Unknown keys are left in the text as written.
        Assert.Equal("Bust ${NoSuchKey}", label.text);
        // The plural string comes back with its §{N} placeholder still unfilled.
        Assert.Equal("§{N} legs", label.GetLocalisedStringForKey("NLegs_Plural"));
    }

    static void Throw(PlayerTurnInfo turn, string target, string hit)
    {
        turn.AddThrow();
        turn.LastThrow.targetNumber = new DartboardNumber(target);
        turn.LastThrow.numberHit = new DartboardNumber(hit);
    }

    [Fact]
    public void APlayedLegGivesPerDartAveragesAndDoubles()
    {
        var match = new PlayerMatchInfo();
        match.AddSet();
        // From 141: T20, S20, S5 score 85, leaving 56; then S16 (40), S20 (20) and D10 finish. The
        // doubles aimed at are D20 and D10, one of them hit.
        var leg = new PlayerLegInfo(141);
        match.LastSet.AddLeg(leg);
        leg.AddTurn(Bullsi.GameRules.X01);
        Throw(leg.LastTurn, "T20", "T20");
        Throw(leg.LastTurn, "T20", "S20");
        Throw(leg.LastTurn, "T20", "S5");
        leg.AddTurn(Bullsi.GameRules.X01);
        Throw(leg.LastTurn, "T16", "S16");
        Throw(leg.LastTurn, "D20", "S20");
        Throw(leg.LastTurn, "D10", "D10");
        leg.FinishTurn(Bullsi.GameRules.X01);

        Assert.Equal(2, MatchStats.TotalDoublesAttempted(leg));
        Assert.Equal(1, MatchStats.TotalDoublesHit(leg));

        match.LastSet.FinishLeg();
        match.FinishSet();
        // Averages per dart position across both turns: (60 + 16) / 2 = 38, (20 + 20) / 2 = 20, (5
        // + 20) / 2 = 12.5.
        Assert.Equal(new float[] { 38f, 20f, 12.5f }, X01Stats.IndividualDartsAverage(match));
    }

    [Fact]
    public void ABustTurnAddsNoPointsToAnyDart()
    {
        var match = new PlayerMatchInfo();
        match.AddSet();
        // From 10, the T20 is a bust and scores nothing; the next turn's S2 scores 2. Both darts
        // are the first of their turn, so the single entry is 0 + 2.
        var leg = new PlayerLegInfo(10);
        match.LastSet.AddLeg(leg);
        leg.AddTurn(Bullsi.GameRules.X01);
        Throw(leg.LastTurn, "D5", "T20");
        leg.AddTurn(Bullsi.GameRules.X01);
        Throw(leg.LastTurn, "D5", "S2");

        Assert.Equal(new int[] { 2 }, X01Scorer.PointsScoredForIndividualDarts(match));
    }
}
