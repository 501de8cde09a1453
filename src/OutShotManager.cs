using System;
using System.Collections;
using System.Collections.Generic;
using QUAVITO.DataIO;

public class OutShotManager
{
    /// <summary>
    /// Built lazily on first use of DefaultManager and shared from then on.
    /// </summary>
    static OutShotManager defaultManager;

    public List<OutShot> outshots;

    public OutShotManager(string filename)
    {
        Hashtable outshotsDict = null;
        PListManager.ParsePListFileInResourceFolder(filename, ref outshotsDict);

        outshots = new List<OutShot>();

        // The list is kept in file order, and OutShotForScore returns the first match, so routes
        // earlier in the file win.
        ArrayList outshotsArray = (ArrayList)outshotsDict["Outshots"];

        foreach (Hashtable outShotSpec in outshotsArray)
        {
            OutShot outShot = new OutShot(outShotSpec);
            outshots.Add(outShot);
        }
    }

    public static OutShotManager DefaultManager  
    {
        get
        {
			if ( defaultManager == null ) {
				defaultManager = new OutShotManager( "XML Files/default_outshots" );
			}
			
            return defaultManager;
        }
    }

    /// <summary>
    /// Checks only whether a remaining score can be finished in three darts with a double last:
    /// nothing above 170, no 1 or less, and not the listed scores below 170 that have no such
    /// route.
    /// </summary>
    public bool IsOutShotPossibleForScore( int score )
    {
		if (score > 170)
        	return false;
		if (score == 169)
        	return false;
		if (score == 168)
        	return false;
		if (score == 166)
        	return false;
		if (score == 165)
        	return false;
		if (score == 163)
        	return false;
		if (score == 162)
        	return false;
		if (score == 159)
        	return false;
		if (score <= 1)
        	return false;
		
		return true;
    }

    /// <summary>
    /// True only for even scores from 2 to 40 and for 50, the scores a single dart can finish.
    /// </summary>
    public bool IsCheckoutPossibleForScore(int score)
    {
		if (score > 50)
        	return false;
		if (score <= 1)
	    	return false;
		if (score == 49)
	    	return false;
		if (score == 48)
	    	return false;
		if (score == 47)
	    	return false;
		if (score == 46)
	    	return false;
		if (score == 45)
	    	return false;
		if (score == 44)
	    	return false;
		if (score == 43)
	    	return false;
		if (score == 42)
	    	return false;
		if (score == 41)
	    	return false;
		if ((score % 2) > 0)
        	return false;

		return true;
    }

    public OutShot OutShotForScore(int score, int totalDarts)
    {
		if ( !IsOutShotPossibleForScore( score ) ) {
			return null;	
		}
		
        foreach (OutShot outshot in outshots)
        {
            // A route fits when it uses no more darts than are left, so asking with 3 can also
            // return a one or two dart route.
            if (outshot.score == score && outshot.numbers.Count <= totalDarts)
            {
                return outshot;
            }
        }

        return null;
    }
    /// <summary>
    /// Finds the route that still fits the darts already thrown in the last turn.
    /// nextOutShotNumberIndex is the position in that route of the next dart to throw, and is 0
    /// whenever null is returned.
    /// </summary>
    public OutShot OutShotForTurn(PlayerLegInfo legInfo, out int nextOutShotNumberIndex)
    {
		nextOutShotNumberIndex = 0;
		
		int score = X01Scorer.Score( legInfo );
		if ( !IsOutShotPossibleForScore( score ) )
		{
			return null;	
		}
		
		if ( legInfo.LastTurn == null )
		{
			return null;
		}
		
		List< DartboardNumber > thrownNumbers = new List< DartboardNumber >( legInfo.LastTurn.NumbersHit() );
		
        // Each pass tries the score as it stood one dart earlier with one dart fewer. When the
        // thrown darts don't fit, the first one is dropped and its points taken off, e.g. 100 with
        // T20 thrown becomes 40 for two darts.
        for ( int dartsToUse = MatchScorer.TotalTurnDarts; dartsToUse > 0; dartsToUse-- ) 
		{
			OutShot outshot = OutShotForScore( score, dartsToUse );
			
			// A score with no stored route for this many darts ends the search, since fewer darts
			// can't reach it either.
			if ( outshot == null )
			{
				return null;
			}
			
			if ( IsOutShotValidForThrownNumbers( outshot, thrownNumbers ) ) 
			{
				nextOutShotNumberIndex = thrownNumbers.Count;
				return outshot;
			} 
			
			// Not a valid outshot, but remove some darts and see whether some part of remaining 
			// darts can correspond to an outshot that is possible to finish (that could have
			// been hit with the remaining darts in mind)
			if ( thrownNumbers.Count > 0 ) {
				DartboardNumber dartboardNumber = thrownNumbers[ 0 ];
                score = score - MatchScorer.Points( dartboardNumber );
				thrownNumbers.RemoveAt( 0 );
			}
        }

        return null;
    }
	
	bool IsOutShotValidForThrownNumbers( OutShot outshot, List< DartboardNumber > thrownNumbers )
	{
		// No thrown numbers, means it is definitely a valid outshot
		if ( thrownNumbers.Count == 0 ) {
			return true;
		}

		// Thrown darts are matched in any order, but the last dart of the route may only appear as
		// the final thrown dart, once the darts before it have been thrown.
		DartboardNumber lastOutShotNumber = outshot.numbers[ outshot.numbers.Count - 1 ];
		
		List< DartboardNumber > outshotNumbers = new List< DartboardNumber >( outshot.numbers );
		
		// Make sure each number in the outshot is in thrown numbers
		int thrownIndex = 0;
		foreach ( DartboardNumber dartboardNumber in thrownNumbers )
		{
			bool foundOutshotNumber = false;
			
			for ( int outshotIndex = 0; outshotIndex < outshotNumbers.Count; outshotIndex++ )
			{
				DartboardNumber outshotDartboardNumber = outshotNumbers[ outshotIndex ];
				
				// If the current one is the last outshot number and we found it too soon
				// then we are invalid in our finish. (It can't be taster than the outshot requests, as
				// thrown numbers would not be a part of the outshot.)
				if ( dartboardNumber.IsEqualToDartboardNumber( lastOutShotNumber ) )
				{
					if ( thrownIndex != thrownNumbers.Count - 1 ) {
						return false;
					}
					
					if ( thrownIndex < outshot.numbers.Count - 1 ) {
						return false;
					}
				}
				
				if ( outshotDartboardNumber.IsEqualToDartboardNumber( dartboardNumber ) )
				{
					foundOutshotNumber = true;
					
					// Remove from outshot list so we don't use it again
					// to fulfil corresponding number in thrown list
					outshotNumbers.Remove( outshotDartboardNumber );
					break;
				}
			}
			
			if ( !foundOutshotNumber )
			{
				return false;
			}
			
			thrownIndex++;
		}
		
		return true;
	}
}
