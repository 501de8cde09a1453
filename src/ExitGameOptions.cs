/*
 * Button handlers for the end-of-match options. Each one locates the TournamentController by its
 * tag and asks it to exit, launch the next match or finish the tournament.
 */
using UnityEngine;

using QUAVITO;
using QUAVITO.DataIO;

using static Bullsi;

public class ExitGameOptions : MonoBehaviour {

	public void ExitGameButtonPushed()
	{
		var tc = GameObject.FindGameObjectWithTag("TournamentController").GetComponent<TournamentController>();

		string title;
		string message;
		string cancelButtonText = "${CancelButton}";
		string exitOptionButtonText;

		// Persistent tournaments get save-and-exit wording; others get plain exit wording.
		if(tc.config.persistent)
		{
			title = "${ExitTournamentTitle}";
			message = "${ExitTournamentText}";
			exitOptionButtonText = "${Save&ExitButton}";
		}
		else
		{
			title = "${ExitGameTitle}";
			message = "${ExitGameText}";
			exitOptionButtonText = "${ExitButton}";
		}

		// autoDismiss is false, so cancel dismisses the box explicitly. Index 1, the exit option
		// passed as the secondary title, hands over to ExitTournament without closing the box
		// here.
		AlertBox.ShowNormal(title,message,cancelButtonText,exitOptionButtonText,delegate(AlertBox alertBox, int buttonIndex)
		{
			
			if(buttonIndex == 1)
			{
				tc.ExitTournament();
			}
			else
			{
				alertBox.Dismiss();
			}
			
		}, false);
	}

	public void NextMatchButtonPushed()
	{
		var tc = GameObject.FindGameObjectWithTag("TournamentController").GetComponent<TournamentController>();
		tc.LaunchNextMatch();
	}

	public void FinishGameButtonPushed()
	{
		var tc = GameObject.FindGameObjectWithTag("TournamentController").GetComponent<TournamentController>();
		tc.FinishTournament();
	}
}
