/*
 * Drives the game UI with a simulated two-player X01 match so its display can be watched step by
 * step. Awake loads the UI object, and only the load callback sets up the match state and starts
 * the coroutine. The coroutine builds sets, legs, turns and random throws, passing the whole match
 * info to the UI after each step and pausing with a wait that receives ShouldBypassDelay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Bullsi;
using QUAVITO.DataIO;

public class GameUI_Test : MonoBehaviour {

	private GameUIController gameUI;

	private MatchState matchState;

	/// <summary>
	/// Seconds between UI updates, limited in the inspector to 0.1 to 5.
	/// </summary>
	[Range(0.1f, 5)]
	public float delay = 0.5f;

	void Awake () {

		// Setup waits for this callback because SetupMatchState calls Configure on gameUI, which
		// is null until the object has loaded.
		AuxObjectLoader.LoadObject(Scene.UIObject_GameUI.GetStringValue(), delegate(GameObject loadedObject) {

			gameUI = loadedObject.GetComponent<GameUIController>();

			StartTest();
		});
	}

	private void SetupMatchState() {

		matchState = new MatchState();
		matchState.profiles = new List<Profile>();
		matchState.gameRules = GameRules.X01;
			
		matchState.matchName = "X01 Test Match";
		matchState.startingScore = 501;

		matchState.totalLegsPerSet = 3;
		matchState.totalSets = 3;

		matchState.minimumReplayScore = 50;

		LocalProfile profile = new LocalProfile();
		profile.firstName = "Player 1";

		matchState.profiles.Add(profile);

		profile = new LocalProfile();
		profile.firstName = "Player 2";

		matchState.profiles.Add(profile);

		gameUI.Configure(matchState);
	}

	private void StartTest() {
		SetupMatchState();
		StartCoroutine(TestGameUI());
	}

	/// <summary>
	/// Runs 3 sets of 3 legs, each with 10 turns per player, then ends; a set or leg is added
	/// before LastSet or LastLeg is read and closed after its loop.
	/// </summary>
	private IEnumerator TestGameUI() {

		PlayerMatchInfo[] matchInfos = new PlayerMatchInfo[2];

		matchInfos[0] = new PlayerMatchInfo();
		matchInfos[1] = new PlayerMatchInfo();

		for (int setIndex = 0; setIndex < 3; setIndex++) {

			matchInfos[0].AddSet();
			matchInfos[1].AddSet();

			Debug.Log("Start of set " + (setIndex + 1));

			for (int legIndex = 0; legIndex < 3; legIndex++) {

				matchInfos[0].LastSet.AddLeg(new PlayerLegInfo(matchState.startingScore));
				matchInfos[1].LastSet.AddLeg(new PlayerLegInfo(matchState.startingScore));

				Debug.Log("Start of leg " + (legIndex + 1));

				// Active player index -1 is passed at the start of each leg, before any turn.
				gameUI.ConfigureWithMatchInfos(GameRules.X01, matchInfos, -1);

				yield return new WaitForSecondsOrClick(delay, ShouldBypassDelay);

				for (int turnIndex = 0; turnIndex < 10; turnIndex++) {

					for (int activePlayerIndex = 0; activePlayerIndex < matchInfos.Length; activePlayerIndex++) {

						PlayerMatchInfo matchInfo = matchInfos[activePlayerIndex];

						matchInfo.LastLeg.AddTurn(matchState.gameRules);

						PlayerTurnInfo turnInfo = matchInfo.LastTurn;

						Debug.Log("Start of turn");

						gameUI.ConfigureWithMatchInfos(GameRules.X01, matchInfos, activePlayerIndex);

						yield return new WaitForSecondsOrClick(delay, ShouldBypassDelay);

						for (int throwIndex = 0; throwIndex < MatchScorer.TotalTurnDarts; throwIndex++) {

							turnInfo.AddThrow();

							PlayerThrowInfo throwInfo = turnInfo.LastThrow;

							throwInfo.numberHit = new DartboardNumber();

							// Unity's integer Random.Range excludes the upper bound, so values are
							// 1 to 19 and multipliers 1 or 2.
							throwInfo.numberHit.singleValue = Random.Range(1, 20);
							throwInfo.numberHit.multiplier = Random.Range(1, 3);

							Debug.Log("Player " + (activePlayerIndex + 1) + " threw " + throwInfo.numberHit.ToString() + " with dart " + (throwIndex + 1));

							gameUI.ConfigureWithMatchInfos(GameRules.X01, matchInfos, activePlayerIndex);

							yield return new WaitForSecondsOrClick(delay, ShouldBypassDelay);
						}

						// Closes the turn once all of its darts are recorded.
						matchInfo.LastLeg.FinishTurn(GameRules.X01);
					}
				}

				matchInfos[0].LastSet.FinishLeg();
				matchInfos[1].LastSet.FinishLeg();
			}

			matchInfos[0].FinishSet();
			matchInfos[1].FinishSet();
		}

	}

	/// <summary>
	/// True only on the frame the Submit button is released.
	/// </summary>
	bool ShouldBypassDelay() {
		return Input.GetButtonUp("Submit");
	}
}
