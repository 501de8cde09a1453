/*
 * Holds one player's statistics for a whole match, built by folding in each finished set. AddSet
 * closes the open set through FinishSet before starting a new PlayerSetInfo, and FinishSet merges
 * that set's totals into this object and clears it. The LastLeg, LastTurn and LastThrow properties
 * walk down through the open set, leg and turn, returning null at the first missing level.
 * Serialize writes the totals in wider fields than the set and leg levels use, then a presence bit
 * and the open set, which in turn carries its open leg.
 */
using static Bullsi;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMatchInfo : BitStore.Serializable
{
    public                      ePlayResult result = ePlayResult.StillPlaying;

    public                      int totalSetsWon = 0;
    public                      int totalPointsScored = 0;
    public                      int totalDartsThrown = 0;
    public                      int totalTargetsHit = 0;

    public                      int totalDoublesAttemped = 0;
    public                      int totalDoublesHit = 0;
    public                      int totalTreblesAttemped = 0;
    public                      int totalTreblesHit = 0;

    public                      List<int>                dartsTotalThrown = new List<int>();
    public                      List<int>                dartsPointsScored = new List<int>();

    public                      int total180s = 0;
    public                      int total140sPlus = 0;
    public                      int total100sPlus = 0;

    public                      int totalCheckoutsAttempted = 0;
    public                      int totalCheckoutsHit = 0;
    public                      int total100PlusCheckouts = 0;
    public                      int highestCheckout = 0;

    /// <summary>
    /// Only the set in progress is kept; finished sets survive only as sums in the fields above.
    /// </summary>
    private PlayerSetInfo       lastSet  = null;
    public PlayerSetInfo LastSet  { get { return lastSet; } }

    public PlayerLegInfo LastLeg
    { 
        get
        {
            if(LastSet == null)
                return null;

            return LastSet.LastLeg;
        }
    }

    public PlayerTurnInfo LastTurn
    { 
        get
        {
            if(LastLeg == null)
                return null;

            return LastLeg.LastTurn;
        }
    }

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
    public PlayerMatchInfo()
    {
    } // PlayerMatchInfo


    public PlayerMatchInfo(BitStore.Reader reader)
    {
        Restore(reader);
    } // PlayerMatchInfo
    #endregion Constructors


    #region Serialisation
    public void Serialize(BitStore.Writer writer)
    {
        writer.WriteByteAlignedInteger(1, 1);

        writer.WriteBits((uint)result, 3);
        writer.WriteBits((uint)totalSetsWon, 4);
        // These are the widest fields of the three levels: 21 bits allow points totals up to
        // 2,097,151, and 22 bits allow counts up to 4,194,303.
        writer.WriteBits((uint)totalPointsScored, 21);
        writer.WriteBits((uint)totalDartsThrown, 22);
        writer.WriteBits((uint)totalTargetsHit, 22);
        writer.WriteBits((uint)totalDoublesAttemped, 22);
        writer.WriteBits((uint)totalDoublesHit, 22);
        writer.WriteBits((uint)totalTreblesAttemped, 22);
        writer.WriteBits((uint)totalTreblesHit, 22);

        // Each per-dart list keeps a 3-bit length, so at most 7 positions are stored, each in 20
        // bits.
        writer.WriteBits((uint)dartsTotalThrown.Count, 3);
        foreach(var num in dartsTotalThrown)
            writer.WriteBits((uint)num, 20);

        writer.WriteBits((uint)dartsPointsScored.Count, 3);
        foreach(var num in dartsPointsScored)
            writer.WriteBits((uint)num, 20);

        writer.WriteBits((uint)total180s, 14);
        writer.WriteBits((uint)total140sPlus, 14);
        writer.WriteBits((uint)total100sPlus, 15);

        writer.WriteBits((uint)totalCheckoutsAttempted, 18);
        writer.WriteBits((uint)totalCheckoutsHit, 10);
        writer.WriteBits((uint)total100PlusCheckouts, 10);
        writer.WriteBits((uint)highestCheckout, 8);

        // A single flag bit tells Restore whether a nested set follows. The set is written last so
        // it can be read straight after the flag.
        writer.WriteBits((lastSet != null ? (uint)1 : 0), 1);
        if(lastSet != null)
            lastSet.Serialize(writer);
    } // Serialize


    public void Restore(BitStore.Reader reader)
    {
        uint uniqueVersionTag = (uint)reader.ReadByteAlignedInteger(1);			// this is the first piece of data ALL saves should have

        RestoreVersion1(reader, (int)uniqueVersionTag);

    } // Restore

    private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
    {
        result = (ePlayResult)reader.ReadBits(3);
        totalSetsWon = (int)reader.ReadBits(4);
        totalPointsScored = (int)reader.ReadBits(21);
        totalDartsThrown = (int)reader.ReadBits(22);
        totalTargetsHit = (int)reader.ReadBits(22);
        totalDoublesAttemped = (int)reader.ReadBits(22);
        totalDoublesHit = (int)reader.ReadBits(22);
        totalTreblesAttemped = (int)reader.ReadBits(22);
        totalTreblesHit = (int)reader.ReadBits(22);

        uint amntDartsTotalThrown = (uint)reader.ReadBits(3);
        dartsTotalThrown.Clear();
        for(int i = 0; i < amntDartsTotalThrown; ++i)
            dartsTotalThrown.Add((int)reader.ReadBits(20));

        uint amntDartsPointsScored = (uint)reader.ReadBits(3);
        dartsPointsScored.Clear();
        for(int i = 0; i < amntDartsPointsScored; ++i)
            dartsPointsScored.Add((int)reader.ReadBits(20));

        total180s = (int)reader.ReadBits(14);
        total140sPlus = (int)reader.ReadBits(14);
        total100sPlus = (int)reader.ReadBits(15);

        totalCheckoutsAttempted = (int)reader.ReadBits(18);
        totalCheckoutsHit = (int)reader.ReadBits(10);
        total100PlusCheckouts = (int)reader.ReadBits(10);
        highestCheckout = (int)reader.ReadBits(8);

        // Reads the flag written by Serialize and only then the nested set, so an absent set
        // consumes no further bits.
        bool isLastSetAvailable = reader.ReadBits(1) == 1;
        lastSet = (!isLastSetAvailable) ? null : new PlayerSetInfo(reader);
    } // RestoreVersion1
    #endregion Serialisation


    public void AddSet()
    {
        // Folding in the previous set first means its numbers are kept when a new set begins.
        FinishSet();
        lastSet = new PlayerSetInfo();
    } // AddSet
    
    public void FinishSet()
    {
        PlayerSetInfo set = LastSet;
        // With no open set there is nothing to merge, so a second call changes nothing.
        if(set == null)
            return;

        // Only a set marked Winner counts toward totalSetsWon.
        if(set.result == ePlayResult.Winner)
            totalSetsWon += 1;

        totalPointsScored += set.totalPointsScored;
        totalDartsThrown += set.totalDartsThrown;
        totalTargetsHit += set.totalTargetsHit;

        totalDoublesAttemped += set.totalDoublesAttemped;
        totalDoublesHit += set.totalDoublesHit;
        totalTreblesAttemped += set.totalTreblesAttemped;
        totalTreblesHit += set.totalTreblesHit;

        // Adds element by element on dart position, extending this list with zeros when the set's
        // list is longer; for example, [5, 4] plus [3, 3, 2] gives [8, 7, 2].
        for(int i = 0; i < set.dartsTotalThrown.Count; ++i)
        {
            if(i >= dartsTotalThrown.Count)
                dartsTotalThrown.Add(0);
            dartsTotalThrown[i] = dartsTotalThrown[i] + set.dartsTotalThrown[i];
        }

        for(int i = 0; i < set.dartsPointsScored.Count; ++i)
        {
            if(i >= dartsPointsScored.Count)
                dartsPointsScored.Add(0);
            dartsPointsScored[i] = dartsPointsScored[i] + set.dartsPointsScored[i];
        }

        total180s += set.total180s;
        total140sPlus += set.total140sPlus;
        total100sPlus += set.total100sPlus;

        totalCheckoutsAttempted += set.totalCheckoutsAttempted;
        totalCheckoutsHit += set.totalCheckoutsHit;
        total100PlusCheckouts += set.total100PlusCheckouts;
        // The highest checkout is a maximum, not a sum: a stored 96 followed by a set with 121
        // leaves 121.
        highestCheckout = Mathf.Max(highestCheckout, set.highestCheckout);

        // Clearing the set stops a later FinishSet or AddSet from merging the same totals again.
        lastSet = null;
    } // FinishSet
} // class PlayerMatchInfo
