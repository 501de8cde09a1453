/// <summary>
/// The result of a leg, set or match for one player; stored in 3 bits.
/// </summary>
public enum ePlayResult
{
    StillPlaying = 0,
    Winner = 1,
    Loser = 2,
    Draw = 3
}
