/*
 * Tournament panel that shows Play when the tournament has no saved game, and Resume plus Restart
 * when it does. It reports whichever of Resume or Play is active as its primary button, so
 * PrimaryButton depends on ConfigureWithItem having run.
 */
using UnityEngine;

using QUAVITO;
using UnityEngine.UI;

public class TournamentItemPanel : CarouselItemPanel 
{
	public GameObject playButton;
	public GameObject resumeButton;
	public GameObject restartButton;
	
	public override void ConfigureWithItem(CarouselItem item)
	{
		base.ConfigureWithItem(item);

		var gameCarouselItem = item as GameCarouselItem;
		var tournamentConfig = gameCarouselItem.tournamentConfig;

		// enable or disable the play and resume buttons based on whether the tournament has any saved game state

		bool hasSavedState = false;

		var progress = ProfileManager.currentProfile.progress as OnlineProgression;
		
		// Profiles whose progress is not OnlineProgression count as having no save, so only Play
		// appears.
		if(progress != null)
		{
			hasSavedState = progress.hasSaveDataForTournament(tournamentConfig.persistenceIdentifier);
		}

		playButton.SetActive(!hasSavedState);
		resumeButton.SetActive(hasSavedState);
		restartButton.SetActive(hasSavedState);
	}

	public override GameObject PrimaryButton()
	{
		if(resumeButton.activeSelf)
		{
			return resumeButton;
		}

		return playButton;
	}
}
