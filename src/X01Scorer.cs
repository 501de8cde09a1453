/*
 * Scores an X01 leg by counting down. The remaining score is the leg's starting score minus the
 * points scored, and the running score also takes off the current turn's throws and applies the
 * bust rules. Turn, leg, set and match points are built on top of these, and a bust turn adds no
 * points to the per-dart totals.
 */
using System;
using System.Collections.Generic;

public class X01Scorer : MatchScorer
{	
	/// <summary>
	/// Sentinel returned in place of a score or turn points when a turn busts.
	/// </summary>
	public const int Bust = -1;
	
	public X01Scorer()
	{
	}

	public static int Score( PlayerLegInfo legInfo )
	{
		// Remaining score before the current turn; for example, a start of 501 with 360 scored
		// gives 141.
		return legInfo.startingScore - legInfo.totalPointsScored;
	}
	
	public static int RunningScore( PlayerLegInfo legInfo )
	{
		int score = Score( legInfo );
		
		PlayerTurnInfo turnInfo = legInfo.LastTurn;
		if ( turnInfo == null ) {
			return score;
		}
		
		int turnScore = 0;
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			turnScore += Points( throwInfo );
		}
		
		score = score - turnScore;
		
		// Special case: It is bust, if player makes a zero score with a double
		// that normally would indication a checkout, but the checkout attempt was
		// not a double.
		if ( score == 0 ) {
			
			// A finish must end on a double: 40 remaining hit as two single 20s reaches 0 with a
			// last multiplier of 1, which is Bust.
			PlayerThrowInfo lastThrowInfo = turnInfo.LastThrow;
			if ( lastThrowInfo != null && 
			     lastThrowInfo.numberHit != null &&
			     lastThrowInfo.numberHit.multiplier != 2 ) {
			
				score = Bust;
			}
			
		}
		else if ( score <= 1 )
		{
			// Leaving 1 or going below zero busts; for example, 32 remaining hit with 20 then 13
			// gives -1 and so Bust.
			score = Bust;
		}
		
		return score;
	}
	
	public static int TurnPointsScored( PlayerLegInfo legInfo )
	{
		if ( legInfo.LastTurn == null ) {
			return 0;	
		}

		// A bust turn reports Bust instead of the points hit.
		if ( RunningScore( legInfo ) == Bust )
		{
			return Bust;
		}
		else
		{
			return MatchScorer.TurnPointsHit( legInfo.LastTurn );
		}
	}
	
	public static int LegPointsScored( PlayerLegInfo legInfo )
	{
		 // This equals the points scored before the current turn, because the live turn is not
		 // part of Score.
		 return legInfo.startingScore - Score( legInfo );
	}
	
	public static int SetPointsScored( PlayerSetInfo setInfo )
	{
		int numPoints = setInfo.totalPointsScored;
		
		if ( setInfo.LastLeg != null )
		{
			numPoints += LegPointsScored( setInfo.LastLeg );	
		}
		
		return numPoints;
	}
	
	public static int MatchPointsScored( PlayerMatchInfo matchInfo )
	{
		int numPoints = matchInfo.totalPointsScored;
		
		if ( matchInfo.LastSet != null )
		{
			numPoints += SetPointsScored( matchInfo.LastSet );	
		}
		
		return numPoints;
	}
	
	public static int[] PointsScoredForIndividualDarts( PlayerMatchInfo matchInfo )
	{
		List<int> totalPointsScoredList = new List<int>();
		totalPointsScoredList.AddRange( matchInfo.dartsPointsScored );
		
		PlayerSetInfo setInfo = matchInfo.LastSet;
		if ( setInfo != null )
		{
			// Add points scored from sets
			for ( int index = 0; index < setInfo.dartsPointsScored.Count; index++ )
			{
				if ( index >= totalPointsScoredList.Count )
				{
					totalPointsScoredList.Add( 0 );
				}
				totalPointsScoredList[ index ] += setInfo.dartsPointsScored[ index ];
			}
			
			PlayerLegInfo legInfo = setInfo.LastLeg;
			if ( legInfo != null )
			{
				// Add points scored from legs
				for ( int index = 0; index < legInfo.dartsPointsScored.Count; index++ )
				{
					if ( index >= totalPointsScoredList.Count )
					{
						totalPointsScoredList.Add( 0 );
					}
					totalPointsScoredList[ index ] += legInfo.dartsPointsScored[ index ];
				}

				// Add darts thrown from turns
				PlayerTurnInfo turnInfo = legInfo.LastTurn;
				
				// No need to award points if the turn is bust
				bool awardPoints = X01Scorer.RunningScore( legInfo ) != X01Scorer.Bust;
				
				if ( turnInfo != null && awardPoints ) 
				{
					for ( int index = 0; index < turnInfo.throws.Count; index++ )
					{
						PlayerThrowInfo throwInfo = turnInfo.throws[ index ];
						if ( throwInfo.numberHit != null )
						{
							if ( index >= totalPointsScoredList.Count )
							{
								totalPointsScoredList.Add( 0 );
							}
							totalPointsScoredList[ index ] += MatchScorer.Points( throwInfo );
						}
					}
				}
			}
		}
		
		return totalPointsScoredList.ToArray();
	}
}
