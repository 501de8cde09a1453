/*
 * Plays endless X01 legs from 501 with one touch-controlled player, to exercise throwing and
 * scoring on a live dartboard. TurnLoop opens the match and set. For each leg it runs throws
 * through RunToEndOfThrow until the turn's darts are used or the running score reaches zero, then
 * pauses and collects the darts. RunToEndOfThrow polls the active dart every 0.1 seconds, first
 * for launch and then for a board hit. It writes the hit number and point into the throw record
 * before FinishThrow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player_Test : MonoBehaviour
{
	public InputController inputController;

	public Profile profile;
	public TouchPlayerController player;
	public DartboardController dartboard;

	public UnityEngine.UI.Text debugLabel;

	void Awake()
	{
		Application.targetFrameRate = 60;

		// Requires a scene object tagged InputController that carries that component.
		inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
	}

	// Use this for initialization
	void Start()
	{
		profile = LocalProfile.CreatePlayer1();

		// The as cast gives null if CreateInstance returns a different controller type.
		player = PlayerController.CreateInstance( profile ) as TouchPlayerController;
		player.transform.parent = transform;
		player.debugLabel = debugLabel; 

		inputController.orderedInputObservers.Add( player );

		StartCoroutine( TurnLoop() );
	}
	
	IEnumerator TurnLoop()
	{
		player.NewMatch( new PlayerMatchInfo() );
		player.NewSet();
		yield return new WaitForEndOfFrame();
		
		while (true) // Play loop
		{
			player.NewLeg( new PlayerLegInfo( 501 ) );
			
			bool legIsFinished = false;
			while (!legIsFinished)
			{
				player.NewTurn( Bullsi.GameRules.X01 );
				bool turnIsFinished = false;
				while (!turnIsFinished && !legIsFinished)
				{
					// A checkout ends the leg mid-turn, and the inner loop then stops without
					// throwing the remaining darts.
					yield return StartCoroutine( RunToEndOfThrow() );
					
					turnIsFinished = MatchStats.TotalDartsThrown( player.matchInfo.LastTurn ) >= MatchScorer.TotalTurnDarts;
					legIsFinished = (X01Scorer.RunningScore( player.matchInfo.LastLeg ) == 0);
				}
				
				// The pause follows every turn, including the one that finishes a leg.
				yield return new WaitForSecondsOrClick( 5f, ShouldBypassDelay );
				player.CollectDartsFromDartboard();
			}
		}
	}

	private IEnumerator RunToEndOfThrow()
	{
		player.NewThrow();
		
		// Captured right after NewThrow so the result is written to this dart's record.
		PlayerThrowInfo lastThrow = player.matchInfo.LastThrow;

		player.StartThrow();
		
		bool isThrowOver = false;
		
		do
		{
			if (player.ActiveDart.HasLaunched())
			{
				isThrowOver = true;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		while( !isThrowOver );
		
		// At 0.1 per pass, 2 seconds allows about 20 checks before the throw is timed out.
		float flightTimeLimit = 2f;
		bool  isFlightOver = false;
		
		while( !isFlightOver )
		{
			if (player.ActiveDart.HasHitDartboard())
			{
				isFlightOver = true;
			}
			
			// Each pass waits 0.1 seconds, so the limit counts down by that much.
			flightTimeLimit -= 0.1f;
			if (flightTimeLimit <= 0)
			{
				Debug.LogWarning( "Flight time limit expired" );
				isFlightOver = true;
				player.ThrowTimeLimitExpired();
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// Record score
		lastThrow.numberHit = DartboardNumber.NoScore();
		lastThrow.pointHit	= player.ActiveDart.tipPointPosition;
		
		Vector3 intersectionPoint;
		if (player.ActiveDart.State == Dart.eDartState.StuckInBoard && player.ActiveDart.IsTipIntersectingDartboardFace( out intersectionPoint ))
		{
			lastThrow.numberHit = dartboard.NumberAtPoint(intersectionPoint);
			lastThrow.pointHit = intersectionPoint;
		}

		player.FinishThrow();
	}
	
	private bool ShouldBypassDelay()
	{
		return Input.GetButtonUp( "Submit" );
	}
}
