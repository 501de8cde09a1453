/// <summary>
/// Scores darts by multiplying a board number's single value by its multiplier, counting a throw
/// with no number hit as zero, and summing every throw in a turn into the turn's total.
/// </summary>
public class MatchScorer
{
    public const int TotalTurnDarts = 3;

    public static int Points(DartboardNumber number)
    {
        return number.singleValue * number.multiplier;
    }

    public static int Points(PlayerThrowInfo throwInfo)
    {
        if (throwInfo.numberHit != null)
        {
            return Points(throwInfo.numberHit);
        }

        return 0;
    }

    public static int TurnPointsHit(PlayerTurnInfo turnInfo)
    {
        int points = 0;

        foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
        {
            points += Points(throwInfo);
        }

        return points;
    }
}
