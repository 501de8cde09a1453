/*
 * Fills the end-of-match results screen and chooses which buttons to offer. Details, profiles and
 * stats all come from components on this object. A final round, or a loss by player 0, shows only
 * the finish button. Otherwise the next and save-and-exit buttons are shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultsUIController : MonoBehaviour {
	public GameObject nextButton;
	public GameObject saveExitButton;
	public GameObject finishButton;
	
	public void Configure(MatchState matchState) {
		MatchDetailsUI detailsUI = GetComponent<MatchDetailsUI>();
		detailsUI.ConfigureWithMatchState(matchState);
		
		ProfilesUI profilesUI = GetComponent<ProfilesUI>();
		profilesUI.ConfigureWithProfiles(matchState.profiles.ToArray());
		
		MatchStatsUI statsUI = GetComponent<MatchStatsUI>();
		statsUI.ConfigureWithMatchInfos(matchState.matchInfos);

		var tournamentController = GameObject.FindGameObjectWithTag("TournamentController").GetComponent<TournamentController>();
		bool isFinal = tournamentController.IsPlayingLastRound();
		if (!isFinal) {
			// if the player lost the match then this is also treated as the final
			isFinal = (matchState.matchInfos[0].result == ePlayResult.Loser);
		}
		// Exactly one path is offered: finish when final, otherwise next together with
		// save-and-exit.
		nextButton.SetActive(!isFinal);
		saveExitButton.SetActive(!isFinal);
		finishButton.SetActive(isFinal);
	}
}
