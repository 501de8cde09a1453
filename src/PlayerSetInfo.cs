/*
 * Holds one player's statistics for a single set, built by folding in each finished leg. AddLeg
 * closes the open leg through FinishLeg and then keeps the leg it is given, so the caller builds
 * the PlayerLegInfo, for example with its starting score. FinishLeg turns the leg's single
 * checkout value into hit, 100-plus and highest-checkout figures and adds the rest of its totals.
 * Serialize and Restore use the same field order as the leg and match levels, with mid-sized
 * widths and a presence bit for the open leg.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerSetInfo : BitStore.Serializable
{
    public                      ePlayResult result = ePlayResult.StillPlaying;

    public                      int totalLegsWon = 0;
    public                      int totalPointsScored = 0;
    public                      int totalDartsThrown = 0;
    public                      int totalTargetsHit = 0;

    public                      int totalDoublesAttemped = 0;
    public                      int totalDoublesHit = 0;
    public                      int totalTreblesAttemped = 0;
    public                      int totalTreblesHit = 0;

    public                      List<int>        dartsTotalThrown = new List<int>();
    public                      List<int>        dartsPointsScored = new List<int>();

    public                      int total180s = 0;
    public                      int total140sPlus = 0;
    public                      int total100sPlus = 0;

    public                      int totalCheckoutsAttempted = 0;
    public                      int totalCheckoutsHit = 0;
    public                      int total100PlusCheckouts = 0;
    public                      int highestCheckout = 0;

    /// <summary>
    /// Only the leg in progress is kept; earlier legs survive only through the sums above.
    /// </summary>
    private PlayerLegInfo       lastLeg = null;
    public PlayerLegInfo LastLeg { get { return lastLeg; } }


    #region Constructors
    public PlayerSetInfo()
    {
    } // PlayerSetInfo

    public PlayerSetInfo(BitStore.Reader reader)
    {
        Restore(reader);
    } // PlayerSetInfo
    #endregion Constructors


    #region Serialisation
    public void Serialize(BitStore.Writer writer)
    {
        writer.WriteByteAlignedInteger(1, 1);

        writer.WriteBits((uint)result, 3);
        writer.WriteBits((uint)totalLegsWon, 6);
        // 17 bits allow up to 131,071 points, and 18 bits allow up to 262,143 darts or hits.
        // Restore must mirror each width and its order.
        writer.WriteBits((uint)totalPointsScored, 17);
        writer.WriteBits((uint)totalDartsThrown, 18);
        writer.WriteBits((uint)totalTargetsHit, 18);
        writer.WriteBits((uint)totalDoublesAttemped, 18);
        writer.WriteBits((uint)totalDoublesHit, 18);
        writer.WriteBits((uint)totalTreblesAttemped, 18);
        writer.WriteBits((uint)totalTreblesHit, 18);

        // The 3-bit length allows up to 7 dart positions, each count stored in 16 bits.
        writer.WriteBits((uint)dartsTotalThrown.Count, 3);
        foreach(var num in dartsTotalThrown)
            writer.WriteBits((uint)num, 16);

        writer.WriteBits((uint)dartsPointsScored.Count, 3);
        foreach(var num in dartsPointsScored)
            writer.WriteBits((uint)num, 16);

        writer.WriteBits((uint)total180s, 10);
        writer.WriteBits((uint)total140sPlus, 10);
        writer.WriteBits((uint)total100sPlus, 11);

        writer.WriteBits((uint)totalCheckoutsAttempted, 14);
        writer.WriteBits((uint)totalCheckoutsHit, 6);
        writer.WriteBits((uint)total100PlusCheckouts, 6);
        writer.WriteBits((uint)highestCheckout, 8);

        // The flag bit comes first so Restore knows whether a nested leg, with its own version
        // tag, follows.
        writer.WriteBits((lastLeg != null ? (uint)1 : 0), 1);
        if(lastLeg != null)
           lastLeg.Serialize(writer);
    } // Serialize


    public void Restore(BitStore.Reader reader)
    {
        uint uniqueVersionTag = (uint)reader.ReadByteAlignedInteger(1);			// this is the first piece of data ALL saves should have

        RestoreVersion1(reader, (Int32)uniqueVersionTag);

    } // Restore

    private void RestoreVersion1(BitStore.Reader reader, int versionBeingLoaded)
    {
        result = (ePlayResult)reader.ReadBits(3);
        totalLegsWon = (int)reader.ReadBits(6);
        totalPointsScored = (int)reader.ReadBits(17);
        totalDartsThrown = (int)reader.ReadBits(18);
        totalTargetsHit = (int)reader.ReadBits(18);
        totalDoublesAttemped = (int)reader.ReadBits(18);
        totalDoublesHit = (int)reader.ReadBits(18);
        totalTreblesAttemped = (int)reader.ReadBits(18);
        totalTreblesHit = (int)reader.ReadBits(18);

        uint amntDartsTotalThrown = (uint)reader.ReadBits(3);
        dartsTotalThrown.Clear();
        for(int i = 0; i < amntDartsTotalThrown; ++i)
            dartsTotalThrown.Add((int)reader.ReadBits(16));

        uint amntDartsPointsScored = (uint)reader.ReadBits(3);
        dartsPointsScored.Clear();
        for(int i = 0; i < amntDartsPointsScored; ++i)
            dartsPointsScored.Add((int)reader.ReadBits(16));

        total180s = (int)reader.ReadBits(10);
        total140sPlus = (int)reader.ReadBits(10);
        total100sPlus = (int)reader.ReadBits(11);

        totalCheckoutsAttempted = (int)reader.ReadBits(14);
        totalCheckoutsHit = (int)reader.ReadBits(6);
        total100PlusCheckouts = (int)reader.ReadBits(6);
        highestCheckout = (int)reader.ReadBits(8);

        bool isLastLegAvailable = reader.ReadBits(1) == 1;
        // When the flag is 0, no leg data is read and lastLeg stays null.
        lastLeg = (!isLastLegAvailable) ? null : new PlayerLegInfo(reader);
    } // RestoreVersion1
    #endregion Serialisation


    public void AddLeg(PlayerLegInfo newLegInfo)
    {
        // The previous leg is merged before it is replaced, so its numbers are not dropped.
        FinishLeg();
        lastLeg = newLegInfo;
    } // AddLeg
    
    public void FinishLeg()
    {
        // Reads the leg's totals as they stand. A turn still open in that leg is not included
        // unless the leg's own FinishTurn ran first.
        PlayerLegInfo leg = LastLeg;
        if(leg == null)
            return;

        // Only a leg marked Winner counts as won.
        if(leg.result == ePlayResult.Winner)
            totalLegsWon += 1;

        totalPointsScored += leg.totalPointsScored;
        totalDartsThrown += leg.totalDartsThrown;
        totalTargetsHit += leg.totalTargetsHit;

        totalDoublesAttemped += leg.totalDoublesAttemped;
        totalDoublesHit += leg.totalDoublesHit;
        totalTreblesAttemped += leg.totalTreblesAttemped;
        totalTreblesHit += leg.totalTreblesHit;

        // Sums element by element on dart position, padding this list with zeros when the leg has
        // more positions.
        for(int i = 0; i < leg.dartsTotalThrown.Count; ++i)
        {
            if(i >= dartsTotalThrown.Count)
                dartsTotalThrown.Add(0);
            dartsTotalThrown[i] = dartsTotalThrown[i] + leg.dartsTotalThrown[i];
        }

        for(int i = 0; i < leg.dartsPointsScored.Count; ++i)
        {
            if(i >= dartsPointsScored.Count)
                dartsPointsScored.Add(0);
            dartsPointsScored[i] = dartsPointsScored[i] + leg.dartsPointsScored[i];
        }

        total180s += leg.total180s;
        total140sPlus += leg.total140sPlus;
        total100sPlus += leg.total100sPlus;

        totalCheckoutsAttempted += leg.totalCheckoutsAttempted;
        // A leg checkout of 120 adds one hit and one 100-plus checkout, and can raise
        // highestCheckout to 120. A checkout of 0 adds none of these.
        if(leg.checkout > 0)
            totalCheckoutsHit += 1;
        
        if(leg.checkout >= 100)
           total100PlusCheckouts += 1;

        highestCheckout = Mathf.Max(highestCheckout, leg.checkout);
        
        // Cleared so the same leg is not merged twice.
        lastLeg = null;
    } // FinishLeg
} // class PlayerSetInfo
