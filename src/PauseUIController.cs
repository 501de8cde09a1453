/*
 * Fills and toggles the pause screen. Configure passes the match state to the details, profile and
 * stats panels, and shows the stats only under X01 rules. It then picks exit or save-and-exit from
 * the tournament config's persistent flag. Show, Hide and IsVisible just switch the object's
 * active state.
 */
using UnityEngine;

public class PauseUIController : MonoBehaviour {
	public GameObject mainScreen;
	public GameObject exitButton;
	public GameObject saveExitButton;

	public void Configure(MatchState matchState) {
		MatchDetailsUI detailsUI = mainScreen.GetComponent<MatchDetailsUI>();
		detailsUI.ConfigureWithMatchState(matchState);
		
		ProfilesUI profilesUI = mainScreen.GetComponent<ProfilesUI>();
		profilesUI.ConfigureWithProfiles(matchState.profiles.ToArray());

		// Passing true also searches inactive children, so a stats panel switched off by an
		// earlier non-X01 Configure is still found.
		MatchStatsUI statsUI = mainScreen.GetComponentInChildren<MatchStatsUI>(true);
		if (statsUI != null) {
			if (matchState.gameRules == Bullsi.GameRules.X01) {
				statsUI.gameObject.SetActive(true);
				statsUI.ConfigureWithMatchInfos(matchState.matchInfos);
			} else {
				statsUI.gameObject.SetActive(false);
			}
		}

		// An object tagged TournamentController must exist, and exactly one of the two buttons
		// ends up active.
		var tournamentController = GameObject.FindGameObjectWithTag("TournamentController").GetComponent<TournamentController>();
		exitButton.SetActive(tournamentController.config.persistent == false);
		saveExitButton.SetActive(tournamentController.config.persistent == true);
	}
	
	public void Show() {
		gameObject.SetActive(true);
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	public bool IsVisible() {
		return gameObject.activeSelf;
	}
	
	public void ResumeButtonPushed() {
		GameObject gameControlObject = GameObject.FindGameObjectWithTag("GameController");
		// Without a GameController object the screen just hides itself.
		if (gameControlObject != null) {
			GameController controller = gameControlObject.GetComponent<GameController>();
			controller.UnPauseGame();
		} else {
			Hide();
		}
	}

	public void HowToPlayButtonPushed() {
	}
}
