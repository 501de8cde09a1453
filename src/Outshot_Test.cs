/*
 * Drives four on-screen checks of OutShotManager, and any key press moves to the next one. The
 * checks list the first 40 stored outshots, play random X01 legs from 501 and from 200 with the
 * suggested checkout after each turn or dart, and replay fixed dart sequences against a 170 start.
 * Every test writes its rows through LabelAtIndex, which clones defaultLabel on demand into a
 * column anchored at the top of the screen. RunTest resets all existing labels first. The leg
 * tests build their records by hand in the order AddSet, AddLeg, AddTurn, AddThrow, then read
 * X01Scorer before and after FinishTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Outshot_Test : MonoBehaviour
{
	public OutShotManager	outshotManager;
	public int				testIndex;
	public UnityEngine.UI.Text		defaultLabel;

	//----------------------------------------------------------------
	private List<UnityEngine.UI.Text> 	labels;
	//----------------------------------------------------------------

	void Awake()
	{
		labels = new List<UnityEngine.UI.Text>();
		// Overwrites any manager assigned in the inspector with OutShotManager.DefaultManager, so
		// the serialized field has no effect at run time.
		outshotManager = OutShotManager.DefaultManager;
	}

	void Start()
	{
		// The first test shown is whichever index testIndex holds from the inspector.
		RunTest( testIndex );
	}

	void Update()
	{
		if (Input.anyKeyDown)
		{
			// Cycles 0, 1, 2, 3, 0, which matches the four cases in RunTest; a larger inspector
			// value such as 7 becomes 8 and wraps to 0 on the first key press.
			testIndex += 1;
			if (testIndex > 3) 
				testIndex = 0;
			
			RunTest( testIndex );
		}
	}

	UnityEngine.UI.Text LabelAtIndex(int index)
	{
		// Creates every missing label up to index, not only the one requested, so an index skipped
		// by a caller still gets an empty label and each row stays in the slot its index gives it.
		while (index >= labels.Count)
		{
			// Create a new label
			int count = labels.Count;
			UnityEngine.UI.Text newLabel = Instantiate<UnityEngine.UI.Text>( defaultLabel );
			newLabel.name = "Label " + count.ToString();
			newLabel.SetEmpty();
			
			// Parent them to the same container as the default label
			newLabel.transform.SetParent( defaultLabel.transform.parent );
			// Make their layout along the top of the screen
			newLabel.rectTransform.anchorMin = new Vector2( 0f, 1.0f );
			newLabel.rectTransform.anchorMax = new Vector2( 1f, 1.0f );
			// Offset by their array index
			newLabel.rectTransform.offsetMin = new Vector2( 10f, -30f + -30f * count );
			newLabel.rectTransform.offsetMax = new Vector2( -10f, 0f + -30f * count );
			
			// The new label lands at position count, the same number used for its name and offset.
			labels.Add( newLabel );
		}
		
		return labels[index];
	}
	
	void ClearLabels()
	{
		foreach (UnityEngine.UI.Text label in labels)
		{
			label.SetEmpty();
		}
	}
	
	/// <summary>
	/// An index outside 0 to 3 matches no case and leaves the labels cleared.
	/// </summary>
	void RunTest(int index)
	{
		ClearLabels();
		switch (index)
		{
			case 0: TestOutshots1(); break;
			case 1: TestOutshots2(); break;
			case 2: TestOutshots3(); break;
			case 3: TestOutshots4(); break;
		}
	}

	void TestOutshots1()
	{
		// One row for each of the first 40 entries in the manager's outshots list.
		for (int i=0; i<40; ++i)
		{
			OutShot outshot = outshotManager.outshots[i];
			
			UnityEngine.UI.Text label = LabelAtIndex(i);
			label.SetText( "Outshot = " + outshot.ToString() + ", Score = " + outshot.score );
		}	
	}

	void TestOutshots2() // In-leg outshot test
	{
		// A one-set, one-leg match from 501 gives the scorers a leg to work on.
		PlayerMatchInfo matchInfo = new PlayerMatchInfo();
		matchInfo.AddSet();
		PlayerLegInfo legInfo = new PlayerLegInfo( 501 );
		matchInfo.LastSet.AddLeg( legInfo );

		int labelIndex = 0;
		int runningScore;
		
		do 
		{
			legInfo.AddTurn( Bullsi.GameRules.X01 );
			PlayerTurnInfo turnInfo = legInfo.LastTurn;
			
			UnityEngine.UI.Text label = LabelAtIndex(labelIndex);
			string text = string.Empty;
			
			for (int i=0; i<MatchScorer.TotalTurnDarts; ++i)
			{
				turnInfo.AddThrow();
				PlayerThrowInfo throwInfo = turnInfo.LastThrow;
				
				throwInfo.numberHit = new DartboardNumber();
				// Integer Random.Range excludes its upper bound, so each dart is 1 to 19 with
				// multiplier 1 or 2.
				throwInfo.numberHit.singleValue = Random.Range(1,20);
				throwInfo.numberHit.multiplier = Random.Range(1,3);
				
				text += ScoreFormatter.NumberDescription( throwInfo.numberHit ) + ", ";
			}
			
			runningScore = X01Scorer.RunningScore( legInfo );
			legInfo.FinishTurn( Bullsi.GameRules.X01 );
			text += "Leg Score = " + X01Scorer.Score( legInfo );
			
			// Uses the leg score after FinishTurn has folded this turn in, and asks for a checkout
			// with a full TotalTurnDarts darts.
			OutShot outshot = outshotManager.OutShotForScore( X01Scorer.Score( legInfo ), MatchScorer.TotalTurnDarts );
			
			if (outshot != null)
			{
				text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score;
			}
			
			else
			{
				text += ", No outshot";
			}
			
			label.SetText( text );
			
			// Ends on the turn that busts or checks out, read before FinishTurn closes it.
			++labelIndex;
		} while (runningScore > 0);
	}

	void TestOutshots3() // In-leg outshot test
	{
		PlayerMatchInfo matchInfo = new PlayerMatchInfo();
		matchInfo.AddSet();
		// Starts from 200 so a leg reaches checkout range within a few turns.
		PlayerLegInfo legInfo = new PlayerLegInfo( 200 );
		matchInfo.LastSet.AddLeg( legInfo );
		
		int labelIndex = 0;
		int runningScore;
		
		do 
		{
			legInfo.AddTurn( Bullsi.GameRules.X01 );
			PlayerTurnInfo turnInfo = legInfo.LastTurn;

			// Leg score
			int legScore = X01Scorer.Score( legInfo );
			UnityEngine.UI.Text label = LabelAtIndex(labelIndex);
			label.SetText( "Leg Score = " + legScore );
			++labelIndex;
			
			// Outshot
			label = LabelAtIndex(labelIndex);
			OutShot outshot = outshotManager.OutShotForScore( legScore, MatchScorer.TotalTurnDarts );
			if (outshot != null)
			{
				label.SetText( "Outshot = " + outshot.ToString() + ", Score = " + outshot.score );
			}
			else
			{
				label.SetText( "No Outshot" );
			}
			++labelIndex;

			for (int i=0; i<MatchScorer.TotalTurnDarts; ++i)
			{
				label = LabelAtIndex(labelIndex);
				string text = string.Empty;

				turnInfo.AddThrow();
				PlayerThrowInfo throwInfo = turnInfo.LastThrow;
				
				throwInfo.numberHit = new DartboardNumber();
				throwInfo.numberHit.singleValue = Random.Range(1,20);
				throwInfo.numberHit.multiplier = Random.Range(1,3);
				
				text += turnInfo.ToString();
				text += ", Running Score = " + X01Scorer.RunningScore( legInfo );
				
				int nextIndex;
				// Asked after every dart with the partial turn in place, so the printed outshot
				// and nextIndex show how the suggestion follows the darts already thrown.
				outshot = outshotManager.OutShotForTurn( legInfo, out nextIndex );
				if (outshot != null)
				{
					text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score + ", nextIndex = " + nextIndex;
				}
				else
				{
					text += " - No outshot";
				}

				label.SetText( text );
				++labelIndex;
			}
			
			runningScore = X01Scorer.RunningScore( legInfo );
			legInfo.FinishTurn( Bullsi.GameRules.X01 );
			++labelIndex;
			
		} while (runningScore > 0);

		// Closes the leg before the set once the loop has reached a running score of zero or less.
		matchInfo.LastSet.FinishLeg();
		matchInfo.FinishSet();
	}
	
	void TestOutshots4() // In-leg outshot test
	{
		PlayerMatchInfo matchInfo = new PlayerMatchInfo();
		matchInfo.AddSet();
		// A 170 start with a single turn whose darts are replaced between cases tests
		// OutShotForTurn against fixed sequences instead of random ones.
		PlayerLegInfo legInfo = new PlayerLegInfo( 170 );
		matchInfo.LastSet.AddLeg( legInfo );
		
		int labelIndex = 0;
		UnityEngine.UI.Text label;
		string text;

		// Leg score
		int legScore = X01Scorer.Score( legInfo );
		label = LabelAtIndex(labelIndex);
		text = "Leg Score = " + legScore;
		label.SetText( text );
		++labelIndex;
		
		//---------------
		legInfo.AddTurn( Bullsi.GameRules.X01 );
		PlayerTurnInfo turnInfo = legInfo.LastTurn;
		
		turnInfo.AddThrow();
		PlayerThrowInfo throwInfo = turnInfo.LastThrow;
		
		// In darts notation D25 is the double bull (50) and T20 is treble 20 (60), so the cases
		// total 50, 110, 110, 120 and finally 60 + 60 + 50 = 170, the whole starting score.
		throwInfo.numberHit = new DartboardNumber( "D25" );
		
		label = LabelAtIndex(labelIndex);
		
		text = turnInfo.ToString();
		
		int nextIndex;
		OutShot outshot = outshotManager.OutShotForTurn( legInfo, out nextIndex );
		if (outshot != null)
		{
			text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score + ", nextIndex = " + nextIndex;
		}
		else
		{
			text += " - No outshot";
		}
		
		label.SetText( text );
		++labelIndex;
		// The second increment leaves a blank row between cases.
		++labelIndex;
		//---------------

		// Leg score
		label = LabelAtIndex(labelIndex);
		text = "Leg Score = " + legScore;
		label.SetText( text );
		++labelIndex;
		
		// This is the same turn, because no AddTurn has been called. Clearing its throws lets each
		// case start empty instead of adding to the previous case's darts.
		turnInfo = legInfo.LastTurn;
		
		turnInfo.throws.Clear();
		turnInfo.AddThrow(); // T20
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "T20" );
		
		turnInfo.AddThrow(); // D25
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "D25" );
		
		label = LabelAtIndex(labelIndex);
		
		text = turnInfo.ToString();
		
		outshot = outshotManager.OutShotForTurn( legInfo, out nextIndex );
		if (outshot != null)
		{
			text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score + ", nextIndex = " + nextIndex;
		}
		else
		{
			text += " - No outshot";
		}
		
		label.SetText( text );
		++labelIndex;
		++labelIndex;
		//---------------

		// Leg score
		label = LabelAtIndex(labelIndex);
		text = "Leg Score = " + legScore;
		label.SetText( text );
		++labelIndex;

		turnInfo = legInfo.LastTurn;
		
		turnInfo.throws.Clear();
		turnInfo.AddThrow(); // D25
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "D25" );
		
		turnInfo.AddThrow(); // T20
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "T20" );
		
		label = LabelAtIndex(labelIndex);
		
		text = turnInfo.ToString();
		
		outshot = outshotManager.OutShotForTurn( legInfo, out nextIndex );
		if (outshot != null)
		{
			text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score + ", nextIndex = " + nextIndex;
		}
		else
		{
			text += " - No outshot";
		}
		
		label.SetText( text );
		++labelIndex;
		++labelIndex;
		//---------------

		// Leg score
		label = LabelAtIndex(labelIndex);
		text = "Leg Score = " + legScore;
		label.SetText( text );
		++labelIndex;

		turnInfo = legInfo.LastTurn;
		
		turnInfo.throws.Clear();
		turnInfo.AddThrow(); // T20
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "T20" );
		
		turnInfo.AddThrow(); // T20
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "T20" );
		
		label = LabelAtIndex(labelIndex);
		
		text = turnInfo.ToString();
		
		outshot = outshotManager.OutShotForTurn( legInfo, out nextIndex );
		if (outshot != null)
		{
			text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score + ", nextIndex = " + nextIndex;
		}
		else
		{
			text += " - No outshot";
		}
		
		label.SetText( text );
		++labelIndex;
		++labelIndex;
		//---------------

		// Leg score
		label = LabelAtIndex(labelIndex);
		text = "Leg Score = " + legScore;
		label.SetText( text );
		++labelIndex;

		turnInfo = legInfo.LastTurn;
		
		turnInfo.throws.Clear();
		turnInfo.AddThrow(); // T20
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "T20" );
		
		turnInfo.AddThrow(); // T20
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "T20" );
		
		turnInfo.AddThrow(); // D25
		throwInfo = turnInfo.LastThrow;
		throwInfo.numberHit = new DartboardNumber( "D25" );
		
		label = LabelAtIndex(labelIndex);
		
		text = turnInfo.ToString();
		
		outshot = outshotManager.OutShotForTurn( legInfo, out nextIndex );
		if (outshot != null)
		{
			text += " - Outshot = " + outshot.ToString() + ", Score = " + outshot.score + ", nextIndex = " + nextIndex;
		}
		else
		{
			text += " - No outshot";
		}
		
		label.SetText( text );
		++labelIndex;
		
		//---------------
		legInfo.FinishTurn( Bullsi.GameRules.X01 );
		
		// FinishTurn runs only after the last case, then the leg and the set are closed in that
		// order.
		matchInfo.LastSet.FinishLeg();
		matchInfo.FinishSet();
	}
}
