using UnityEngine;
using System.Collections.Generic; // List
using System.Text;


// A collection of tools that simplify access to X01 match statistics
public class X01Stats : MatchStats
{
    /************************
     * 
     * One Dart Average
     * 
     * *********************/

    // The match-wide one-dart average
    public static float OneDartAverage( PlayerMatchInfo matchInfo )
    {
        // The score comes from points actually scored, so a turn that busts adds darts here
        // without adding points and pulls the average down.
        int score = X01Scorer.MatchPointsScored( matchInfo );
        int dartsThrown = MatchStats.TotalDartsThrown( matchInfo );

        // Don't divide by zero
        if ( score == 0 || dartsThrown == 0 )
            return 0;

        // Cast to float in case of integer division
        return ((float)score) / ((float)dartsThrown);
    }

    // The set-wide one-dart average
    public static float OneDartAverage( PlayerSetInfo setInfo )
    {
        int score = X01Scorer.SetPointsScored( setInfo );
        int dartsThrown = MatchStats.TotalDartsThrown( setInfo );

        // Don't divide by zero
        if ( score == 0 || dartsThrown == 0 )
            return 0;

        // Cast to float in case of integer division
        return ((float)score) / ((float)dartsThrown);
    }

    // The leg-wide one-dart average
    public static float OneDartAverage( PlayerLegInfo legInfo )
    {
        int score = X01Scorer.LegPointsScored( legInfo );
        int dartsThrown = MatchStats.TotalDartsThrown( legInfo );
        
        // Don't divide by zero
        if( score == 0 || dartsThrown == 0 )
            return 0;

        // Cast to float in case of integer division
        return ((float)score) / ((float)dartsThrown);
    }

    // Returns a collection of one-dart averages ordered from first to last dart
    public static float[] IndividualDartsAverage( PlayerMatchInfo matchInfo )
    {
        // Index 0 holds the first dart of each turn, index 1 the second, index 2 the third.
        int[] dartScores = X01Scorer.PointsScoredForIndividualDarts( matchInfo );
        int[] dartCounts = MatchStats.TotalIndividualDartsThrown( matchInfo );

        // Collect the individual averages
        int minCount = Mathf.Min( dartScores.Length, dartCounts.Length );
        // The result always has at least three entries, so callers can index darts 1 to 3 without
        // a length check.
        List<float> averages = new List<float>();
        for (int i = 0; i < minCount; i++)
        {
            // Cast to float in case of integer division
            averages.Add ( ((float)dartScores[i]) / ((float)dartCounts[i]) );
        }

        // We may need extra zeros in the case player threw no darts
        while (averages.Count < MatchScorer.TotalTurnDarts)
        {
            averages.Add (0);
        }

        // Return the resulting list of averages
        return averages.ToArray();
    }

    /************************
    * 
    * Three Dart Average
    * 
    * *********************/

    // The match-wide three-dart average
    public static float ThreeDartAverage( PlayerMatchInfo matchInfo )
    {
        // A three-dart average is the one-dart average scaled by three, e.g. 300 points over 15
        // darts gives 20 per dart and 60 per turn.
        return OneDartAverage( matchInfo ) * 3;
    }

    // The set-wide three-dart average
    public static float ThreeDartAverage( PlayerSetInfo setInfo )
    {
        return OneDartAverage( setInfo ) * 3;
    }

    // The leg-wide three-dart average
    public static float ThreeDartAverage( PlayerLegInfo legInfo )
    {
        return OneDartAverage( legInfo ) * 3;
    }

    /************************
    * 
    * 180s
    * 
    * *********************/
    public static int Total180s( PlayerMatchInfo matchInfo )
    {
        // The stored match total covers closed sets only, and the open set's total covers closed
        // legs only, so each level adds the running figure of the level below.
        int totalFor180s = matchInfo.total180s;
        
        // The match total calculation doesn't include statistics for the currently open set so we
        // Add it to the result if this GameInfo defines a pending set.
        if (null != matchInfo.LastSet)
        {
            // add the 180s for the set info, and all subsequent members
            totalFor180s += Total180s (matchInfo.LastSet);
        }
        
        return totalFor180s;
    } 
    
    // Total 180s for the set
    public static int Total180s( PlayerSetInfo setInfo )
    {
        int totalFor180s = setInfo.total180s;
        
        // If the set info includes a leg, then add this to the total.
        if (null != setInfo.LastLeg)
        {
            // Add total 180s for the leg, and any subsequent members
            totalFor180s += Total180s (setInfo.LastLeg);
        }
        
        return totalFor180s;
    }
    
    // Total 180s for the leg
    public static int Total180s( PlayerLegInfo legInfo )
    {
        // The turn in progress is counted once it totals exactly 180, so a reading taken mid-turn
        // includes it before it is folded into the stored total.
        int totalFor180s = legInfo.total180s;
        
        // The legInfo only records running statistics for the turn, so we need to calculate the 
        // result and add it to whatever we recorded.
        if (180 == X01Scorer.TurnPointsScored( legInfo ))
        {
            totalFor180s++;
        }
        
        return totalFor180s;
    }

    /************************
    * 
    * 140 Plus
    * 
    * *********************/
    public static int Total140sPlus( PlayerMatchInfo matchInfo )
    {
        int totalFor140sPlus = matchInfo.total140sPlus;
        
        // The match total calculation doesn't include statistics for the currently open set so we
        // Add it to the result if this GameInfo defines a pending set.
        if (null != matchInfo.LastSet)
        {
            // add the 140s for the set info, and all subsequent members
            totalFor140sPlus += Total140sPlus (matchInfo.LastSet);
        }
        
        return totalFor140sPlus;
    } 
    
    // Total 140s for the set
    public static int Total140sPlus( PlayerSetInfo setInfo )
    {
        int totalFor140sPlus = setInfo.total140sPlus;
        
        // If the set info includes a leg, then add this to the total.
        if (null != setInfo.LastLeg)
        {
            // Add total 140s for the leg, and any subsequent members
            totalFor140sPlus += Total140sPlus (setInfo.LastLeg);
        }
        
        return totalFor140sPlus;
    }
    
    // Total 140s for the leg
    public static int Total140sPlus( PlayerLegInfo legInfo )
    {
        int totalFor140sPlus = legInfo.total140sPlus;
        
        // The legInfo only records running statistics for the turn, so we need to calculate the 
        // result and add it to whatever we recorded.
        int points = X01Scorer.TurnPointsScored( legInfo );
        // The bands do not overlap: 180 counts only as a 180 and 140 to 179 only here, so a turn
        // is never counted in two columns.
        if (points >= 140 && points < 180)
        {
            totalFor140sPlus++;
        }
        
        return totalFor140sPlus;
    }

    /************************
    * 
    * 100 Plus
    * 
    * *********************/
    public static int Total100sPlus( PlayerMatchInfo matchInfo )
    {
        int totalFor100sPlus = matchInfo.total100sPlus;
        
        // The match total calculation doesn't include statistics for the currently open set so we
        // Add it to the result if this GameInfo defines a pending set.
        if (null != matchInfo.LastSet)
        {
            // add the 100s for the set info, and all subsequent members
            totalFor100sPlus += Total100sPlus (matchInfo.LastSet);
        }
        
        return totalFor100sPlus;
    } 
    
    // Total 100s for the set
    public static int Total100sPlus( PlayerSetInfo setInfo )
    {
        int totalFor100sPlus = setInfo.total100sPlus;
        
        // If the set info includes a leg, then add this to the total.
        if (null != setInfo.LastLeg)
        {
            // Add total 100s for the leg, and any subsequent members
            totalFor100sPlus += Total100sPlus (setInfo.LastLeg);
        }
        
        return totalFor100sPlus;
    }
    
    // Total 100s for the leg
    public static int Total100sPlus( PlayerLegInfo legInfo )
    {
        int totalFor100sPlus = legInfo.total100sPlus;
        
        // The legInfo only records running statistics for the turn, so we need to calculate the 
        // result and add it to whatever we recorded.
        int points = X01Scorer.TurnPointsScored( legInfo );
        // 100 to 139 only, so totals for 100+, 140+ and 180 can be added together without double
        // counting.
        if (points >= 100 && points < 140)
        {
            totalFor100sPlus++;
        }
        
        return totalFor100sPlus;
    }

    // Compile match checkout stats for all contained sets
    public static void CheckoutStats( PlayerMatchInfo matchInfo, out int totalAttempted, out int totalHit, out float hitRatio, out int highestCheckout, out int total100Plus )
    {
        // Running total for the set (includes any un-added statistics in the lastLeg property)
        totalAttempted = matchInfo.totalCheckoutsAttempted;
        // Match figures exclude the open set, and the set figures exclude the open leg, so all
        // three levels are combined here.
        totalHit = matchInfo.totalCheckoutsHit;
        total100Plus = matchInfo.total100PlusCheckouts;
        highestCheckout = matchInfo.highestCheckout;
        
        // If present, tally the running checkout statistics for the turn as well
        PlayerSetInfo set = matchInfo.LastSet;
        if (null != set)
        {
            // Add in statistics from the current set
            totalAttempted += set.totalCheckoutsAttempted;
            totalHit += set.totalCheckoutsHit;
            total100Plus += set.total100PlusCheckouts;
            highestCheckout = Mathf.Max( highestCheckout, set.highestCheckout );
            
            // If present, tally the running checkout statistics for the leg as well
            PlayerLegInfo leg = set.LastLeg;
            if (null != leg)
            {
                // Read the leg checkout stats
                int runningAttempted = 0;
                int runningCheckout = 0;
                // For a leg, the second out value is the checkout score once the leg has been won
                // and zero before, not a hit count.
                X01Stats.CheckoutStats( leg, out runningAttempted, out runningCheckout );
                
                // Record the running number of attempted checkouts on this leg
                totalAttempted += runningAttempted;
                
                // If the leg was won, then record that as a hit and record highest checkout
                if (runningCheckout > 0)
                {
                    totalHit++;
                    // The highest checkout is the winning turn's score, e.g. a 121 finish raises
                    // the highest from 100 to 121 and counts once as 100+.
                    highestCheckout = Mathf.Max( highestCheckout, runningCheckout );

                    // If the checkout is also a 100+ or higher, record this too.
                    if (runningCheckout >= 100)
                    {
                        total100Plus++;
                    }
                }
            }
        }
        
        // Calculate the overall average
        hitRatio = 0;
        // With no attempts the ratio stays 0 rather than dividing by zero; 3 hits from 12 attempts
        // gives 0.25.
        if (totalHit > 0 && totalAttempted > 0)
        {
            hitRatio = ((float)totalHit) / ((float)totalAttempted);
        }
    }   
    
    // Compile leg checkout stats
    public static void CheckoutStats( PlayerLegInfo legInfo, out int totalAttempted, out int checkout )
    {
        // First get the recorded data so far.
        totalAttempted = legInfo.totalCheckoutsAttempted;
        // A positive checkout means the leg is already won and its attempt count final, so the
        // current turn is not counted again.
        checkout = legInfo.checkout;
        
        // If the indicated checkout is greater than zero then we have already determined the 
        // checkout attempts total and we'll just return it.
        if (checkout > 0)
        {
            return;
        }
        
        // Next, we need to tally additional statistics if we're possibly in the middle
        // of a turn. First see if a current turn is defined.
        PlayerTurnInfo turnInfo = legInfo.LastTurn;
        if (null == turnInfo)
        {
            return;
        }
        
        // Start with the score  
        int score = X01Scorer.Score( legInfo );
        
        // Next check to see if a checkout shot is possible for the indicated score...if not then just return.
        if (!OutShotManager.DefaultManager.IsOutShotPossibleForScore( score ))
        {
            return;
        }
        
        // Compile the checkout dartboard numbers
        foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
        {
            // Just continue if the target number has no value.
            if ( null == throwInfo.targetNumber || null == throwInfo.numberHit)
            {
                continue;
            }
            
            // A dart is an attempt only when its target alone would finish the remaining score,
            // e.g. aiming at a 40 double with 40 left.
            int points;
            
            // If the target number is checkable for the indicated score...
            if (OutShotManager.DefaultManager.IsCheckoutPossibleForScore( score ))
            {
                // See if this thow WAS a checkout possibility
                points = MatchScorer.Points(throwInfo.targetNumber);
                if (points == score)
                {
                    // Count the total checkouts attempted
                    totalAttempted++;
                    
                    // Check to see if the actual throw was also a hit...
                    if (throwInfo.numberHit.IsEqualToDartboardNumber( throwInfo.targetNumber ))
                    {
                        // Record the checkout and return.
                        checkout = MatchScorer.TurnPointsHit(turnInfo);
                        return;
                    }
                }
            }
            
            // Subract the number of points actually hit and continue to the next dart
            points = MatchScorer.Points(throwInfo);
            // Subtracting what was hit, not what was aimed at, keeps later darts checked against
            // the score actually left.
            score -= points;
        }
    }
    
    /// <summary>
    /// Builds a readable block of text for logs; the set and leg numbers are 1-based, counting the
    /// open set and leg.
    /// </summary>
    public static string Debug_Summary( PlayerMatchInfo matchInfo )
    {
        // Compile the statistics
        StringBuilder info = new StringBuilder( 1024 );
        
        // Report on the set and leg
        info.AppendFormat( "Set {0} ", 1 + TotalSetsPlayed( new PlayerMatchInfo[] { matchInfo } ) );
        info.AppendFormat( "Leg {0} - ", 1 + TotalLegsPlayedInLastSet( new PlayerMatchInfo[] { matchInfo } ) );
        info.AppendFormat( "Score = {0}", X01Scorer.Score( matchInfo.LastLeg ) );
        info.AppendFormat( ", Running Score = {0}", X01Scorer.RunningScore(matchInfo.LastLeg ) );
        info.AppendLine();
        info.AppendLine();
        
        // Dart Averages
        info.AppendFormat( "1 Dart Avg = {0} ({1}/{2})", OneDartAverage( matchInfo ), X01Scorer.MatchPointsScored( matchInfo ), MatchStats.TotalDartsThrown( matchInfo ) );
        info.AppendLine();
        info.AppendLine();
        
        // Individual dart statsistics
        float[] averages = IndividualDartsAverage( matchInfo );
        int[] dartCounts = MatchStats.TotalIndividualDartsThrown( matchInfo );
        int[] dartScores = X01Scorer.PointsScoredForIndividualDarts( matchInfo );
        // Loops over dartCounts, so the averages array (padded to three) must be at least as long
        // as the counts array.
        for (int i = 0; i < dartCounts.Length; i++)
        {
            info.AppendFormat( "Dart {0}: Avg = {1} ({2}/{3})", i+1, averages[i], dartScores[i], dartCounts[i] );
            info.AppendLine();
        }
        info.AppendLine();
        
        // Checkout statistics 
        int totalAttempted = 0, totalHit = 0, total100Plus = 0, highest = 0;
        float ratio;
        X01Stats.CheckoutStats (matchInfo, out totalAttempted, out totalHit, out ratio, out highest, out total100Plus);
        info.AppendFormat ( "Match Checkout Ratio = {0}% ({1}/{2}) ", ratio * 100, totalHit, totalAttempted );
        info.AppendFormat ( ", Highest = {0}", highest );
        info.AppendLine();
        info.AppendLine();
        
        // Return the compiled statistics
        return info.ToString();
    }
}
