/*
 * Holds one checkout: a target score and up to three darts, read from a spec table's "Dart 1" to
 * "Dart 3" entries and stopping at the first missing entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUAVITO.DataIO;

public class OutShot 
{	
	public int score;
	public List< DartboardNumber > numbers;
	
	public OutShot( Hashtable  spec )
	{
		score = (int) spec[ "Score" ];

		numbers = new List< DartboardNumber >();

		for ( int i = 1; i <= 3; i++ )
		{
			string dartName = (string) spec[ "Dart " + i ];

			if ( dartName == null )
			{
				break;
			}

			DartboardNumber dartboardNumber = new DartboardNumber( dartName );

			numbers.Add( dartboardNumber );
		}

		int testScore = 0;
		foreach ( DartboardNumber dartboardNumber in numbers )
		{
			testScore += MatchScorer.Points( dartboardNumber );
		}
		
		// A mismatch between the darts' points and the score is only logged, and the outshot is
		// still built.
		if ( testScore != score )
		{
			Debug.Log( "Numbers in outshot (" + ToString() + ") don't add up to score value '" + score + "'" );
		}
	}
	
	public override string ToString()
	{
		string numbersString = string.Empty;

		int junkIndex = 0; 
		foreach( DartboardNumber number in numbers )
		{
			// Numbers are joined with two spaces between them.
			if ( junkIndex > 0 )
			{
				numbersString += "  ";	
			}
			numbersString += number.ToString();
			
			junkIndex++;
		}
		
		return numbersString;
	}
}
