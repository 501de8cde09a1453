/*
 * Loops a scripted match through the MC calls in a fixed order (introduction, match start, leg
 * start and game on, turn score and replay, then set and match wins), with a label naming each
 * step. Each pass plays two sets of one leg with one random turn each.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static Bullsi;

public class MC_Test : MonoBehaviour {

	public PlayerController player;

	public MC mc;

	public Text debugLabel;

	/// <summary>
	/// Base pause in seconds; the introduction, game on and out shot steps wait twice this and the
	/// match win three times.
	/// </summary>
	private float stateDuration = 2;

	// Use this for initialization
	void Start () {
		// The inspector cannot set the player's profile (an interface), and the MC reads its name.
		player.profile = LocalProfile.CreatePlayer1();
		StartCoroutine(TestMC());
	}

	IEnumerator TestMC() {

		while (true) {

			mc.NewMatch();

			mc.IntroduceMatch();
			debugLabel.SetText("Introduce Match");
			yield return new WaitForSeconds(stateDuration * 2);

			mc.StartMatch(GameRules.X01);
			debugLabel.SetText("Start Match");
			yield return new WaitForSeconds(stateDuration);

			int totalSets = 2;

			for (int setCount = 1; setCount <= totalSets; setCount++) {

				int totalLegs = 1;
					
				for (int legCount = 1; legCount <= totalLegs; legCount++) {

					mc.StartLeg(GameRules.X01, player);
					debugLabel.SetText("Start Leg");
					yield return new WaitForSeconds(stateDuration);

					mc.GameOn();
					debugLabel.SetText("Game On");
					yield return new WaitForSeconds(stateDuration * 2);

					int totalTurns = 1;

					for (int turnCount = 0; turnCount < totalTurns; turnCount++) {

						// Random integer from 0 to 199; YouRequire is called only when
						// OutShotManager reports an out shot possible for it.
						int startingScore = Random.Range(0, 200);

						debugLabel.SetText("Start Turn, score = " + startingScore);

						if (OutShotManager.DefaultManager.IsOutShotPossibleForScore(startingScore)) {
							mc.YouRequire(player, startingScore);
							yield return new WaitForSeconds(stateDuration * 2);
						}

						// Gives -1 to 3; -1 is passed on as is, other values become 100, 120, 140
						// or 160, for example 2 gives 140.
						int points = Random.Range(-1, 4);

						if (points != -1) {
							points *= 20;
							points += 100;
						}

						mc.TurnPointsScored(player, points);
						debugLabel.SetText("Turn Points Scored " + points);
						yield return new WaitForSeconds(stateDuration);

						mc.ReplayTurn();
						debugLabel.SetText("Replay Turn");
						yield return new WaitForSeconds(stateDuration);
					}

					// Leg win calls run only for legs before the last of a set.
					if (legCount < totalLegs) {

						mc.WinningLegShot();
						debugLabel.SetText("Winning leg shot");
						yield return new WaitForSeconds(stateDuration);

						mc.LegWon(player, legCount);
						debugLabel.SetText("Leg Won, total legs played = " + legCount);
						yield return new WaitForSeconds(stateDuration);
					}
				}

				// Set win calls run only for sets before the last, so with two sets only set 1
				// reaches SetWon; the last set ends with the match win calls.
				if (setCount < totalSets) {

					mc.WinningSetShot();
					debugLabel.SetText("Winning set shot");
					yield return new WaitForSeconds(stateDuration);

					mc.SetWon(player, setCount);
					debugLabel.SetText("Set Won, total sets played = " + setCount);
					yield return new WaitForSeconds(stateDuration);
				}
			}

			mc.WinningMatchShot();
			debugLabel.SetText("Winning match shot");
			yield return new WaitForSeconds(stateDuration);

			mc.MatchWon(player);
			debugLabel.SetText("MatchWon");
			yield return new WaitForSeconds(stateDuration * 3);
		}
	}
}
