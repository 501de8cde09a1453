/*
 * Derives a player's rank from trophies and tournament rounds, and supplies a progression with no
 * progress at all that other progressions can override.
 */
using UnityEngine;
using static Bullsi;

public class DefaultProgression: Progression
{
    #region RankEvaluating

    /// <summary>
    /// Tests ranks from highest to lowest and returns the first that holds; e.g. a World trophy
    /// with National round 5 gives Champion, and Local round 3 alone gives County.
    /// </summary>
    public static Rank RankForProgression(Progression progress)
    {
        // Evaluate ranks in reverse order
        if (progress.hasWonTrophy(Bullsi.Trophy.GeorgiesTankard))
            return Rank.Master;
        if (progress.hasWonTrophy(Bullsi.Trophy.World))
            return Rank.Champion;
        if (progress.highestRoundForTournament(Bullsi.Tournament.National) >= 4) // semifinal
            return Rank.International;
        if (progress.highestRoundForTournament(Bullsi.Tournament.County) >= 4) // semifinal
            return Rank.National;
        if (progress.highestRoundForTournament(Bullsi.Tournament.Local) >= 3) // quarterfinal
            return Rank.County;
        // no progress, default ranking
        return Rank.Club;
    }

    #endregion // RankEvaluating

    #region Progression implementation

    public virtual Rank rank
    {
        get { return DefaultProgression.RankForProgression(this); } // default rank
    }

    public virtual int highestRoundForTournament(Tournament tournament)
    {
        // Without overrides every round is 0 and no trophy is won, so the rank comes out as Club.
        return 0;
    }

    public virtual bool hasSaveDataForTournament(Tournament tournament)
    {
        return false;
    }

    public virtual bool hasWonTrophy(Trophy trophy)
    {
        return wonCountForTrophy(trophy) > 0;
    }

    public virtual int wonCountForTrophy(Trophy trophy)
    {
        return 0;
    }

    #endregion
}

public class OfflineProgression: DefaultProgression
{
}
