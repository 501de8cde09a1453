/*
 * Tracks one player's running statistics for a single leg, folding each finished turn into its
 * totals. Callers start turns with AddTurn, which first closes any open turn through FinishTurn,
 * so at most one turn is held in lastTurn at a time. FinishTurn takes per-turn counts from
 * MatchStats and from the scorer for the given rules, then clears lastTurn. Serialize and Restore
 * store the totals and the per-dart lists in a fixed bit layout but not the open turn, which
 * Restore leaves null.
 */
using static Bullsi;
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerLegInfo : BitStore.Serializable
{
    public                      int startingScore = -1;
    public                      ePlayResult result = ePlayResult.StillPlaying;

    public                      int totalTurnsTaken = 0;
    public                      int totalPointsScored = 0;
    public                      int totalDartsThrown = 0;
    public                      int totalTargetsHit = 0;

    public                      int totalDoublesAttemped = 0;
    public                      int totalDoublesHit = 0;
    public                      int totalTreblesAttemped = 0;
    public                      int totalTreblesHit = 0;

    /// <summary>
    /// Entry i counts how many turns had at least i + 1 darts thrown; for example, turns of 3 and 2
    /// darts give [2, 2, 1].
    /// </summary>
    public                      List<int>        dartsTotalThrown = new List<int>();
    /// <summary>
    /// Entry i sums the points of the dart thrown in position i across non-bust X01 turns.
    /// </summary>
    public                      List<int>        dartsPointsScored = new List<int>();

    public                      int total180s = 0;
    public                      int total140sPlus = 0;
    public                      int total100sPlus = 0;

    public                      int totalCheckoutsAttempted = 0;
    /// <summary>
    /// Set from the X01 checkout stats on each finished turn. PlayerSetInfo.FinishLeg treats any
    /// value above 0 as a hit checkout.
    /// </summary>
    public                      int checkout = 0;

    private PlayerTurnInfo      lastTurn = null;
    public PlayerTurnInfo LastTurn { get { return lastTurn; } }

    public PlayerThrowInfo LastThrow
    { 
        get
        {
            if(LastTurn == null)
                return null;

            return LastTurn.LastThrow;
        }
    }

    #region Constructors
    public PlayerLegInfo(BitStore.Reader reader)
    {
        Restore(reader);
    } // PlayerLegInfo

    public PlayerLegInfo(int StartingScore)
    {
        startingScore = StartingScore;
    } // PlayerLegInfo
    #endregion Constructors


    #region Serialisation
    public void Serialize(BitStore.Writer writer)
    {
        writer.WriteByteAlignedInteger(1, 1);

        // The widths bound the stored values: 11 bits hold up to 2047, 10 bits up to 1023 and 12
        // bits up to 4095. Restore must read the same widths in the same order.
        writer.WriteBits((uint)startingScore, 11);
        writer.WriteBits((uint)result, 3);
        writer.WriteBits((uint)totalTurnsTaken, 10);
        writer.WriteBits((uint)totalPointsScored, 11);
        writer.WriteBits((uint)totalDartsThrown, 12);
        writer.WriteBits((uint)totalTargetsHit, 12);
        writer.WriteBits((uint)totalDoublesAttemped, 12);
        writer.WriteBits((uint)totalDoublesHit, 12);
        writer.WriteBits((uint)totalTreblesAttemped, 12);
        writer.WriteBits((uint)totalTreblesHit, 12);

        // The list length takes 3 bits, so up to 7 entries are stored, each in 10 bits.
        writer.WriteBits((uint)dartsTotalThrown.Count, 3);
        foreach(var num in dartsTotalThrown)
            writer.WriteBits((uint)num, 10);

        writer.WriteBits((uint)dartsPointsScored.Count, 3);
        foreach(var num in dartsPointsScored)
            writer.WriteBits((uint)num, 10);

        writer.WriteBits((uint)total180s, 4);
        writer.WriteBits((uint)total140sPlus, 4);
        writer.WriteBits((uint)total100sPlus, 5);

        writer.WriteBits((uint)totalCheckoutsAttempted, 8);
        writer.WriteBits((uint)checkout, 8);
    } // Serialize


    public void Restore(BitStore.Reader reader)
    {
        uint uniqueVersionTag = (uint)reader.ReadByteAlignedInteger(1);			// this is the first piece of data ALL saves should have

        RestoreVersion1(reader, (Int32)uniqueVersionTag);

    } // Restore

    private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
    {
        startingScore = (int)reader.ReadBits(11);
        result = (ePlayResult)reader.ReadBits(3);
        totalTurnsTaken = (int)reader.ReadBits(10);
        totalPointsScored = (int)reader.ReadBits(11);
        totalDartsThrown = (int)reader.ReadBits(12);
        totalTargetsHit = (int)reader.ReadBits(12);
        totalDoublesAttemped = (int)reader.ReadBits(12);
        totalDoublesHit = (int)reader.ReadBits(12);
        totalTreblesAttemped = (int)reader.ReadBits(12);
        totalTreblesHit = (int)reader.ReadBits(12);

        uint amntDartsTotalThrown = (uint)reader.ReadBits(3);
        dartsTotalThrown.Clear();
        for(int i = 0; i < amntDartsTotalThrown; ++i)
            dartsTotalThrown.Add((int)reader.ReadBits(10));

        uint amntDartsPointsScored = (uint)reader.ReadBits(3);
        dartsPointsScored.Clear();
        for(int i = 0; i < amntDartsPointsScored; ++i)
            dartsPointsScored.Add((int)reader.ReadBits(10));

        total180s = (int)reader.ReadBits(4);
        total140sPlus = (int)reader.ReadBits(4);
        total100sPlus = (int)reader.ReadBits(5);

        totalCheckoutsAttempted = (int)reader.ReadBits(8);
        checkout = (int)reader.ReadBits(8);

        // The open turn is not part of the save, so a turn in progress at save time is not there
        // after loading.
        lastTurn = null;
    } // RestoreVersion1
    #endregion Serialisation


    /// <summary>
    /// Closes the open turn first so its darts are counted before a fresh PlayerTurnInfo replaces
    /// it.
    /// </summary>
    public void AddTurn(GameRules rules)
    {
        FinishTurn(rules);
        lastTurn = new PlayerTurnInfo();
    } // AddTurn
    
    public void FinishTurn(GameRules rules)
    {
        PlayerTurnInfo turn = lastTurn;
        // With no open turn this returns at once, so calling FinishTurn twice counts the turn only
        // once.
        if(turn == null)
            return;

        totalDartsThrown += MatchStats.TotalDartsThrown(turn);
        totalTargetsHit += MatchStats.TotalTargetsHit(turn);
        totalDoublesAttemped += MatchStats.TotalDoublesAttempted(turn);
        totalDoublesHit += MatchStats.TotalDoublesHit(turn);
        totalTreblesAttemped += MatchStats.TotalTreblesAttempted(turn);
        totalTreblesHit += MatchStats.TotalTreblesHit(turn);

        for (int i = 0; i < MatchStats.TotalDartsThrown(turn); ++i)
        {
            if (i >= dartsTotalThrown.Count)
                dartsTotalThrown.Add(0);
            dartsTotalThrown[i] = dartsTotalThrown[i] + 1;
        }

        int turnPointsScored = 0;
        switch (rules)
        {
            case GameRules.X01:
                int tca;
                int co;
                // The checkout figures are assigned from CheckoutStats rather than added, so each
                // finished turn overwrites the previous values.
                X01Stats.CheckoutStats(this, out tca, out co);
                totalCheckoutsAttempted = tca;
                checkout = co;
                turnPointsScored = X01Scorer.TurnPointsScored(this);
                // A bust from the scorer skips the point totals for this turn, though the turn still
                // counts below.
                if (turnPointsScored != X01Scorer.Bust)
                {
                    totalPointsScored += turnPointsScored;

                    // Per-dart point scoring
                    int j = 0;
                    // Walks the turn's throws by position, growing the list as needed. For
                    // example, throws whose Points are 20, 60 and 5 add 20, 60 and 5 to entries 0,
                    // 1 and 2.
                    foreach (PlayerThrowInfo pti in lastTurn.throws)
                    {
                        if (j >= dartsPointsScored.Count)
                            dartsPointsScored.Add(0);
                        dartsPointsScored[j] = dartsPointsScored[j] + MatchScorer.Points(pti);
                        j++;
                    }
                }
                break;
            case GameRules.Practice:
                // Practice points only feed the 180/140/100 counts below and are not added to
                // totalPointsScored.
                turnPointsScored = PracticeScorer.TurnPointsScored(this);
                break;
        }
        // Exactly one bucket is bumped: 180 counts only as a 180, other scores of 140 or more as
        // 140-plus, and 100–139 as 100-plus; for example, 135 increments total100sPlus. Rules
        // other than X01 and Practice leave the score at 0, so no bucket is bumped.
        if (turnPointsScored == 180)
            ++total180s;
        else if (turnPointsScored >= 140)
            ++total140sPlus;
        else if (turnPointsScored >= 100)
            ++total100sPlus;

        // Counts the turn even when the X01 scorer reported a bust.
        totalTurnsTaken += 1;
        lastTurn = null;
    } // FinishTurn
} // class PlayerLegInfo
