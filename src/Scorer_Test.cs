/*
 * Prints X01 scoring results for random legs made of single-value darts, and any key press
 * switches to the next test. RunTest calls a test method through MonoBehaviour.Invoke, using the
 * name stored in testNames. TestGameScore logs each turn's points hit, running score and score,
 * both before and after FinishTurn. TestTurnScore builds a whole leg first and then shows only its
 * last turn and the leg totals.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Scorer_Test : MonoBehaviour
{
	public UnityEngine.UI.Text label;
	public int	startingScore = 501;
	public int	totalTurns = 5;
	public int testIndex;

	public List<string> testNames = new List<string>();

	void Start()
	{
		// Invoke finds methods by these strings, so renaming TestGameScore or TestTurnScore means
		// changing the string too.
		testNames.Add( "TestGameScore" );
		testNames.Add( "TestTurnScore" );
		
		// Start always runs the first test; key presses then step on from testIndex.
		RunTest( 0 );
	}

	void Update()
	{
		if (Input.anyKeyDown)
		{
			testIndex += 1;
			// Wraps at the list length, so adding a name to testNames adds it to the cycle.
			if (testIndex >= testNames.Count) 
				testIndex = 0;

			RunTest( testIndex );
		}
	}

	void RunTest(int index)
	{
		Debug.Log( "Running " + testNames[index] );
		Invoke( testNames[index], 0 );
	}

	void TestGameScore()
	{
		PlayerMatchInfo matchInfo = new PlayerMatchInfo();
		matchInfo.AddSet();
		PlayerLegInfo legInfo = new PlayerLegInfo( startingScore );
		matchInfo.LastSet.AddLeg( legInfo );
		
		StringBuilder builder = new StringBuilder(1024);
		
		for (int i=0; i<totalTurns;++i)
		{
			legInfo.AddTurn( Bullsi.GameRules.X01 );
			PlayerTurnInfo turnInfo = legInfo.LastTurn;
			
			for (int j=0; j<MatchScorer.TotalTurnDarts; ++j)
			{
				turnInfo.AddThrow();
				PlayerThrowInfo throwInfo = turnInfo.LastThrow;
				
				throwInfo.numberHit = new DartboardNumber();
				throwInfo.numberHit.singleValue = Random.Range(1,20);
				// Multiplier fixed at 1, so the points hit by each dart equal its singleValue, 1
				// to 19.
				throwInfo.numberHit.multiplier = 1;
				
				builder.AppendFormat("{0}, ", ScoreFormatter.NumberDescription( throwInfo.numberHit ) );
			}

			builder.AppendFormat(  "  Turn Points hit = {0}", MatchScorer.TurnPointsHit(turnInfo) );
			builder.AppendFormat(  "  Running Score = {0}", X01Scorer.RunningScore( legInfo ) );
			builder.AppendFormat(  "  Score = {0}", X01Scorer.Score( legInfo ) );
			builder.AppendLine();
			builder.AppendLine();
			
			// The block after this repeats the same three values once the turn is finished, so the
			// open-turn and integrated figures can be compared.
			legInfo.FinishTurn( Bullsi.GameRules.X01 );
			
			builder.AppendLine( "Integrated turn score" );
			builder.AppendLine();
			builder.AppendFormat(  "  Turn Points hit = {0}", MatchScorer.TurnPointsHit(turnInfo) );
			builder.AppendFormat(  "  Running Score = {0}", X01Scorer.RunningScore( legInfo ) );
			builder.AppendFormat(  "  Score = {0}", X01Scorer.Score( legInfo ) );
			builder.AppendLine();
			builder.AppendLine();
		}
		
		label.text = builder.ToString();
		
		matchInfo.LastSet.FinishLeg();
		matchInfo.FinishSet();
	}
	
	void TestTurnScore()
	{
		OutputLeg( RandomLeg() );
	}
	
	PlayerLegInfo RandomLeg()
	{
		// Built without a match or set, unlike TestGameScore.
		PlayerLegInfo legInfo = new PlayerLegInfo( startingScore );

		for (int i=0; i<totalTurns;++i)
		{
			legInfo.AddTurn( Bullsi.GameRules.X01 );
			PlayerTurnInfo turnInfo = legInfo.LastTurn;
			
			for (int j=0; j<MatchScorer.TotalTurnDarts; ++j)
			{
				turnInfo.AddThrow();
				PlayerThrowInfo throwInfo = turnInfo.LastThrow;
				
				throwInfo.numberHit = new DartboardNumber();
				throwInfo.numberHit.singleValue = Random.Range(1,20);
				throwInfo.numberHit.multiplier = 1;
				
				// Records each dart as hitting what it aimed at.
				throwInfo.targetNumber = throwInfo.numberHit;
			}
			
			legInfo.FinishTurn( Bullsi.GameRules.X01 );
		}
		
		return legInfo;
	}
	
	void OutputLeg(PlayerLegInfo legInfo)
	{
		StringBuilder builder = new StringBuilder(1024);
		
		PlayerTurnInfo turnInfo = legInfo.LastTurn;
		
		// When LastTurn is null, for example with totalTurns set to 0, only the leg totals are
		// written.
		if (turnInfo != null)
		{
			foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
			{
				builder.AppendFormat("{0}, ", ScoreFormatter.NumberDescription( throwInfo.numberHit ) );
			}

			builder.AppendFormat(  "  Turn Points Hit = {0}", MatchScorer.TurnPointsHit(turnInfo) );
			builder.AppendFormat(  "  Turn Points Scored = {0}", X01Scorer.TurnPointsScored(legInfo) );
			builder.AppendLine();
			builder.AppendLine();
		}

		builder.AppendFormat(  "Score = {0}", X01Scorer.Score( legInfo ) );
		builder.AppendFormat(  "  Running Score = {0}", X01Scorer.RunningScore( legInfo ) );
		builder.AppendLine();
		
		label.text = builder.ToString();
	}
}
