/*
 * Derives player statistics for a match by adding stored totals to the in-progress item at each
 * level. Every level follows the same path: a match's stored total plus its LastSet's figure, a
 * set's stored total plus its LastLeg's figure, a leg's stored total plus its LastTurn's figure,
 * and a turn's figure counted directly from its throws. The stored fields are therefore expected
 * to leave out the last child, or it would be counted twice. Hit rates divide the hit total by the
 * attempted total at the same level, and the array methods sum figures over all players.
 */
using System;
using System.Collections.Generic;
using QUAVITO.DataIO;

public class MatchStats
{
	/// <summary>
	/// Sums every player's sets won, so a set counts as played only once some player's set has the
	/// result Winner; two players with 3 and 2 sets won give 5.
	/// </summary>
	public static int TotalSetsPlayed( PlayerMatchInfo[] matchInfos )
	{
		int numSets = 0;
		foreach ( PlayerMatchInfo matchInfo in matchInfos )
		{	
			numSets += TotalSetsWon( matchInfo );
		}
		
		return numSets;
	}
	
	/// <summary>
	/// Sums the legs each player has won inside their own LastSet; a player whose LastSet is null
	/// contributes nothing.
	/// </summary>
	public static int TotalLegsPlayedInLastSet( PlayerMatchInfo[] matchInfos )
	{
		int numLegs = 0;
		foreach ( PlayerMatchInfo matchInfo in matchInfos )
		{
			PlayerSetInfo setInfo = matchInfo.LastSet;
			if ( setInfo != null )
			{	
				numLegs += TotalLegsWon( setInfo );
			}
		}
		
		return numLegs;
	}
	
	/// <summary>
	/// Counts turns in each player's LastLeg; through TotalTurnsTaken, a last turn with no dart
	/// thrown yet is left out.
	/// </summary>
	public static int TotalTurnsPlayedInLastLeg( PlayerMatchInfo[] matchInfos )
	{
		int numTurns = 0;
		foreach ( PlayerMatchInfo matchInfo in matchInfos )
		{
			PlayerLegInfo legInfo = matchInfo.LastLeg;
			if ( legInfo != null )
			{	
				numTurns += TotalTurnsTaken( legInfo );
			}
		}
		
		return numTurns;
	}
	
	/// <summary>
	/// Adds the match's stored dart count to the live count of its last set, which recurses through
	/// the last leg into the last turn's thrown darts.
	/// </summary>
	public static int TotalDartsThrown( PlayerMatchInfo matchInfo )
	{
		int numDarts = matchInfo.totalDartsThrown;
		if ( matchInfo.LastSet != null )
		{
			numDarts += TotalDartsThrown( matchInfo.LastSet );
		}
		return numDarts;
	}
	
	/// <summary>
	/// Builds one count per dart position within a turn by adding the match, last set and last leg
	/// lists position by position, then one for each thrown dart of the last turn. Example: match
	/// [10,10,8], set [2,2], leg [1] and a turn whose first two throws have landed give [12,12,8],
	/// then [13,12,8], then [14,13,8].
	/// </summary>
	public static int[] TotalIndividualDartsThrown( PlayerMatchInfo matchInfo )
	{
		// The match list is copied into a new list, so the additions below leave the stored list
		// unchanged.
		List<int> totalDartsList = new List<int>();
		totalDartsList.AddRange( matchInfo.dartsTotalThrown );
		
		PlayerSetInfo setInfo = matchInfo.LastSet;
		if ( setInfo != null )
		{
			// Add darts thrown from sets
			for ( int index = 0; index < setInfo.dartsTotalThrown.Count; index++ )
			{
				// When the running list is shorter, a zero slot is appended before adding, so
				// lists of different lengths can be merged.
				if ( index >= totalDartsList.Count )
				{
					totalDartsList.Add( 0 );
				}
				totalDartsList[ index ] += setInfo.dartsTotalThrown[ index ];
			}
			
			PlayerLegInfo legInfo = setInfo.LastLeg;
			if ( legInfo != null )
			{
				// Add darts thrown from legs
				for ( int index = 0; index < legInfo.dartsTotalThrown.Count; index++ )
				{
					if ( index >= totalDartsList.Count )
					{
						totalDartsList.Add( 0 );
					}
					totalDartsList[ index ] += legInfo.dartsTotalThrown[ index ];
				}

				// Add darts thrown from turns
				PlayerTurnInfo turnInfo = legInfo.LastTurn;
				if ( turnInfo != null )
				{
					for ( int index = 0; index < turnInfo.throws.Count; index++ )
					{
						PlayerThrowInfo throwInfo = turnInfo.throws[ index ];
						// A throw counts only once numberHit is set, and its position in the turn
						// picks the slot it adds to.
						if ( throwInfo.numberHit != null )
						{
							if ( index >= totalDartsList.Count )
							{
								totalDartsList.Add( 0 );
							}
							totalDartsList[ index ] += 1;
						}
					}
				}
			}
		}
		
		return totalDartsList.ToArray();
	}
	
	/// <summary>
	/// The last set adds one only when its result is Winner, so a set still in play adds nothing
	/// until it is decided.
	/// </summary>
	public static int TotalSetsWon( PlayerMatchInfo matchInfo )
	{
		int numSets = matchInfo.totalSetsWon;
		
		if ( matchInfo.LastSet != null && matchInfo.LastSet.result == ePlayResult.Winner )
		{
			numSets++;	
		}
		
		return numSets;
	}

	/// <summary>
	/// Double attempts are the stored match total plus the last set's total, which recurses down to
	/// the last turn's throws.
	/// </summary>
	public static int TotalDoublesAttempted( PlayerMatchInfo matchInfo )
	{
		int numDoublesAttempted = matchInfo.totalDoublesAttemped;
		
		if ( matchInfo.LastSet != null )
		{
			numDoublesAttempted += TotalDoublesAttempted( matchInfo.LastSet );	
		}
		
		return numDoublesAttempted;
	}
	
	public static int TotalDoublesHit( PlayerMatchInfo matchInfo )
	{
		int numDoublesHit = matchInfo.totalDoublesHit;
		
		if ( matchInfo.LastSet != null )
		{
			numDoublesHit += TotalDoublesHit( matchInfo.LastSet );	
		}
		
		return numDoublesHit;
	}
	
	/// <summary>
	/// Match-level rate of hits over attempts; for example, 3 hits in 8 attempts give 0.375.
	/// </summary>
	public static float DoublesHitRate( PlayerMatchInfo matchInfo )
	{
		int numDoublesAttempted = TotalDoublesAttempted( matchInfo );
		// With no attempts the rate is 0, which avoids a float division by zero that would give
		// NaN.
		if ( numDoublesAttempted == 0 ) {
			return 0.0f;
		}
		
		int numDoublesHit = TotalDoublesHit( matchInfo );
		
		// Both counts are cast to float first, because integer division would truncate 3 / 8 to 0.
		float doublesHitRate = (float)numDoublesHit / (float)numDoublesAttempted;
		
		return doublesHitRate;
	}
	
	public static int TotalTreblesAttempted( PlayerMatchInfo matchInfo )
	{
		int numTreblesAttempted = matchInfo.totalTreblesAttemped;
		
		if ( matchInfo.LastSet != null )
		{
			numTreblesAttempted += TotalTreblesAttempted( matchInfo.LastSet );	
		}
		
		return numTreblesAttempted;
	}
	
	public static int TotalTreblesHit( PlayerMatchInfo matchInfo )
	{
		int numTreblesHit = matchInfo.totalTreblesHit;
		
		if ( matchInfo.LastSet != null )
		{
			numTreblesHit += TotalTreblesHit( matchInfo.LastSet );	
		}
		
		return numTreblesHit;
	}
	
	/// <summary>
	/// Trebles follow the same hits-over-attempts rule as doubles and return 0 when nothing was
	/// attempted.
	/// </summary>
	public static float TreblesHitRate( PlayerMatchInfo matchInfo )
	{
		int numTreblesAttempted = TotalTreblesAttempted( matchInfo );
		if ( numTreblesAttempted == 0 ) {
			return 0.0f;
		}
		
		int numTreblesHit = TotalTreblesHit( matchInfo );
		
		float treblesHitRate = (float)numTreblesHit / (float)numTreblesAttempted;
		
		return treblesHitRate;
	}
	
	public static int TotalDartsThrown( PlayerSetInfo setInfo )
	{
		int numDarts = setInfo.totalDartsThrown;
		if ( setInfo.LastLeg != null )
		{
			numDarts += TotalDartsThrown( setInfo.LastLeg );
		}
		return numDarts;
	}
	
	/// <summary>
	/// This is TotalSetsWon one level down: the last leg adds one only once its result is Winner.
	/// </summary>
	public static int TotalLegsWon( PlayerSetInfo setInfo )
	{
		int numLegs = setInfo.totalLegsWon;
		
		if ( setInfo.LastLeg != null && setInfo.LastLeg.result == ePlayResult.Winner )
		{
			numLegs++;	
		}
		
		return numLegs;
	}
	
	public static int TotalDoublesAttempted( PlayerSetInfo setInfo )
	{
		int numDoublesAttempted = setInfo.totalDoublesAttemped;
		
		if ( setInfo.LastLeg != null )
		{
			numDoublesAttempted += TotalDoublesAttempted( setInfo.LastLeg );	
		}
		
		return numDoublesAttempted;
	}
	
	public static int TotalDoublesHit( PlayerSetInfo setInfo )
	{
		int numDoublesHit = setInfo.totalDoublesHit;
		
		if ( setInfo.LastLeg != null )
		{
			numDoublesHit += TotalDoublesHit( setInfo.LastLeg );	
		}
		
		return numDoublesHit;
	}
	
	/// <summary>
	/// This set-level rate uses only this set's totals and its last leg, not the whole match.
	/// </summary>
	public static float DoublesHitRate( PlayerSetInfo setInfo )
	{
		int numDoublesAttempted = TotalDoublesAttempted( setInfo );
		if ( numDoublesAttempted == 0 ) {
			return 0.0f;
		}
		
		int numDoublesHit = TotalDoublesHit( setInfo );
		
		float doublesHitRate = (float)numDoublesHit / (float)numDoublesAttempted;
		
		return doublesHitRate;
	}
	
	public static int TotalTreblesAttempted( PlayerSetInfo setInfo )
	{
		int numTreblesAttempted = setInfo.totalTreblesAttemped;
		
		if ( setInfo.LastLeg != null )
		{
			numTreblesAttempted += TotalTreblesAttempted( setInfo.LastLeg );	
		}
		
		return numTreblesAttempted;
	}
	
	public static int TotalTreblesHit( PlayerSetInfo setInfo )
	{
		int numTreblesHit = setInfo.totalTreblesHit;
		
		if ( setInfo.LastLeg != null )
		{
			numTreblesHit += TotalTreblesHit( setInfo.LastLeg );	
		}
		
		return numTreblesHit;
	}
	
	public static float TreblesHitRate( PlayerSetInfo setInfo )
	{
		int numTreblesAttempted = TotalTreblesAttempted( setInfo );
		if ( numTreblesAttempted == 0 ) {
			return 0.0f;
		}
		
		int numTreblesHit = TotalTreblesHit( setInfo );
		
		float treblesHitRate = (float)numTreblesHit / (float)numTreblesAttempted;
		
		return treblesHitRate;
	}
	
	/// <summary>
	/// The last turn is counted only after at least one of its darts has landed, so a turn that has
	/// just started does not raise the count. For example, 4 stored turns plus a turn with one dart
	/// thrown give 5.
	/// </summary>
	public static int TotalTurnsTaken( PlayerLegInfo legInfo )
	{
		int numTurns = legInfo.totalTurnsTaken;
		
		if ( legInfo.LastTurn != null && TotalDartsThrown( legInfo.LastTurn ) > 0 )
		{
			numTurns++;	
		}
		
		return numTurns;
	}
	
	public static int TotalDartsThrown( PlayerLegInfo legInfo )
	{
		int numDarts = legInfo.totalDartsThrown;
		if ( legInfo.LastTurn != null )
		{
			numDarts += TotalDartsThrown( legInfo.LastTurn );
		}
		return numDarts;
	}
	
	public static int TotalDoublesAttempted( PlayerLegInfo legInfo )
	{
		int numDoublesAttempted = legInfo.totalDoublesAttemped;
		
		if ( legInfo.LastTurn != null )
		{
			numDoublesAttempted += TotalDoublesAttempted( legInfo.LastTurn );	
		}
		
		return numDoublesAttempted;
	}
	
	public static int TotalDoublesHit( PlayerLegInfo legInfo )
	{
		int numDoublesHit = legInfo.totalDoublesHit;
		
		if ( legInfo.LastTurn != null )
		{
			numDoublesHit += TotalDoublesHit( legInfo.LastTurn );	
		}
		return numDoublesHit;
	}
	
	public static float DoublesHitRate( PlayerLegInfo legInfo )
	{
		int numDoublesAttempted = TotalDoublesAttempted( legInfo );
		if ( numDoublesAttempted == 0 ) {
			return 0.0f;
		}
		
		int numDoublesHit = TotalDoublesHit( legInfo );
		
		float doublesHitRate = (float)numDoublesHit / (float)numDoublesAttempted;
		
		return doublesHitRate;
	}
	
	public static int TotalTreblesAttempted( PlayerLegInfo legInfo )
	{
		int numTreblesAttempted = legInfo.totalTreblesAttemped;
		
		if ( legInfo.LastTurn != null )
		{
			numTreblesAttempted += TotalTreblesAttempted( legInfo.LastTurn );	
		}
		
		return numTreblesAttempted;
	}
	
	public static int TotalTreblesHit( PlayerLegInfo legInfo )
	{
		int numTreblesHit = legInfo.totalTreblesHit;
		
		if ( legInfo.LastTurn != null )
		{
			numTreblesHit += TotalTreblesHit( legInfo.LastTurn );	
		}
		
		return numTreblesHit;
	}
	
	public static float TreblesHitRate( PlayerLegInfo legInfo )
	{
		int numTreblesAttempted = TotalTreblesAttempted( legInfo );
		if ( numTreblesAttempted == 0 ) {
			return 0.0f;
		}
		
		int numTreblesHit = TotalTreblesHit( legInfo );
		
		float treblesHitRate = (float)numTreblesHit / (float)numTreblesAttempted;
		
		return treblesHitRate;
	}
		
	/// <summary>
	/// Counts throws whose numberHit is set; throw slots with no number hit yet are skipped.
	/// </summary>
	public static int TotalDartsThrown( PlayerTurnInfo turnInfo )
	{
		int numDartsThrown = 0;
		
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			if ( throwInfo.numberHit != null )
			{
				numDartsThrown = numDartsThrown + 1;
			}
		}
		
		return numDartsThrown;
	}
	
	/// <summary>
	/// Counts throws that landed on the number they were aimed at, as judged by
	/// IsEqualToDartboardNumber; throws with no target or no number hit are skipped.
	/// </summary>
	public static int TotalTargetsHit( PlayerTurnInfo turnInfo )
	{
		int numHits = 0;
		
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			if ( throwInfo.targetNumber == null || throwInfo.numberHit == null ) {
				continue;
			}
			
			if ( throwInfo.numberHit.IsEqualToDartboardNumber( throwInfo.targetNumber ) )
			{
				numHits = numHits + 1;
			}
		}
		
		return numHits;
	}
	
	/// <summary>
	/// A double counts as attempted from its target alone, whether or not numberHit is set yet.
	/// </summary>
	public static int TotalDoublesAttempted( PlayerTurnInfo turnInfo )
	{
		int numDoublesAttempted = 0;
		
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			if ( throwInfo.targetNumber == null ) {
				continue;
			}
			
			// Multiplier 2 marks a double target, just as multiplier 3 marks a treble in the
			// treble methods below.
			if ( throwInfo.targetNumber.multiplier == 2 )
			{
				numDoublesAttempted = numDoublesAttempted + 1;
			}
		}
		
		return numDoublesAttempted;
	}
	
	public static int TotalDoublesHit( PlayerTurnInfo turnInfo )
	{
		int numHits = 0;
		
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			if ( throwInfo.targetNumber == null || throwInfo.numberHit == null ) {
				continue;
			}
			
			// A double is hit only when it was the target and the number hit equals it, so a dart
			// aimed at a double that lands elsewhere counts only as an attempt.
			if ( throwInfo.targetNumber.multiplier == 2 &&
			     throwInfo.numberHit.IsEqualToDartboardNumber( throwInfo.targetNumber ) )
			{
				numHits = numHits + 1;
			}
		}
		
		return numHits;
	}
	
	/// <summary>
	/// Uses the same rule as doubles, with multiplier 3: any throw aimed at a treble is an attempt.
	/// </summary>
	public static int TotalTreblesAttempted( PlayerTurnInfo turnInfo )
	{
		int numTreblesAttempted = 0;
		
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			if ( throwInfo.targetNumber == null ) {
				continue;
			}
			
			if ( throwInfo.targetNumber.multiplier == 3 )
			{
				numTreblesAttempted = numTreblesAttempted + 1;
			}
		}
		
		return numTreblesAttempted;
	}
	
	/// <summary>
	/// A treble hit needs a treble target and a matching number hit.
	/// </summary>
	public static int TotalTreblesHit( PlayerTurnInfo turnInfo )
	{
		int numHits = 0;
		
		foreach ( PlayerThrowInfo throwInfo in turnInfo.throws )
		{
			if ( throwInfo.targetNumber == null || throwInfo.numberHit == null ) {
				continue;
			}
			
			if ( throwInfo.targetNumber.multiplier == 3 &&
			     throwInfo.numberHit.IsEqualToDartboardNumber( throwInfo.targetNumber ) )
			{
				numHits = numHits + 1;
			}
		}
		
		return numHits;
	}
}
