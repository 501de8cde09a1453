using System;
using static BitStore;
using QUAVITO;
using UnityEngine;
using Object = UnityEngine.Object;

public class TournamentController : MonoBehaviour
{
	// which save action to perform?
	private enum SaveAction
	{
		AutoSave,
		ClearAutoSave,
		TournamentSave,
		ClearTournamentSave
	}
	
	// our config file
	public TournamentConfig config;
	
	// our current state
	public TournamentState state;
	
	private static TournamentController instance;

	// instantiate our controller
	public static TournamentController CreateInstance(TournamentConfig newConfig)
	{
		// Only one controller exists at a time; a new one replaces and destroys the old.
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
		
		var controller = new GameObject("Tournament Controller");
		controller.tag = "TournamentController";
		
		instance = controller.AddComponent<TournamentController>();
		instance.config = newConfig;
		
		// The controller has to survive scene loads because each round loads the tournament scene.
		DontDestroyOnLoad(controller);
		
		return instance;
	}
	
	// begin a new tournament
	public void LaunchNewTournament()
	{
		state = new TournamentState(config);
		
		LaunchNextMatch();
	}
	
	// continue a saved tournament
	public void LaunchSavedTournament(string savedState)
	{
		state = new TournamentState(config);
		Utility.RestoreFromString(state, savedState);
		
		// Names are not part of the saved data, so they are filled back in from the config; this
		// assumes the save holds no more matches than the config has.
		for (var i = 0; i < state.matchesStates.Count; i++)
		{
			var match = state.matchesStates[i];
			
			match.tournamentName = config.tournamentName;
			match.matchName = config.matchConfigs[i].matchName;
		}
		
		SceneFader.FadeOutAndLoadScene(config.scene);
	}
	
	// now you are ready to launch the next match in this tournament (ie, the next round)
	public void LaunchNextMatch()
	{
		// The next round index is the count of matches already played, so this throws when called
		// after the last round.
		var index = state.matchesStates.Count;
		var nextMatchConfig = config.matchConfigs[index];
		
		var nextMatch = new MatchState(nextMatchConfig, state.tournamentName);
		state.matchesStates.Add(nextMatch);
		
		Bullsi.Tournament id = config.persistenceIdentifier;
		
		// update online profile, if necessary
		if (id != Bullsi.Tournament.INVALID)
		{
			var progress = ProfileManager.currentProfile.progress as OnlineProgression;
			if (progress != null)
				progress.SetTournamentRoundReached(id, state.matchesStates.Count);
		}
		
		SceneFader.FadeOutAndLoadScene(config.scene);
	}
	
	// call this to determine if you should be allowed to go to the next match or move on
	public bool IsPlayingLastRound()
	{
		// True once the number of started matches reaches the number configured.
		return state.matchesStates.Count >= config.matchConfigs.Length;
	}
	
	// call this to immediately save
	public void AutoSaveImmediately()
	{
		PerformSaveAction(SaveAction.AutoSave, true);
	}
	
	// call this if you want to exit immediately and save your tournament for the future
	public void ExitTournament()
	{
		// clear the autosave
		PerformSaveAction(SaveAction.ClearAutoSave, false);

		// save the tournament state
		PerformSaveAction(SaveAction.TournamentSave, true);

		// take you back to the menu
		SceneFader.FadeOutAndLoadScene(Bullsi.Scene.Title);

		// get rid of ourself
		DestroyObject(gameObject);
		instance = null;
	}
	
	// call this when a tournament is finished
	public void FinishTournament()
	{
		var playerWon = false;
		// The trophy only counts when the final round was reached and the first match info, taken
		// here as the player's, is a win.
		if (config.trophy != Bullsi.Trophy.NoTrophy &&
			IsPlayingLastRound() &&
			CurrentMatchState().matchInfos[0].result == ePlayResult.Winner)
		{
			var progress = ProfileManager.currentProfile.progress as OnlineProgression;
			if (progress != null)
				progress.IncrementWonCountForTrophy(config.trophy);

			playerWon = true;
		}

		// Both saves are dropped so a finished tournament cannot be resumed; the trophy is counted
		// first so that this save carries it.
		PerformSaveAction(SaveAction.ClearAutoSave, false);
		PerformSaveAction(SaveAction.ClearTournamentSave, true);

		SceneFader.FadeOutAndLoadScene(playerWon ? Bullsi.Scene.UIObject_Achievement : Bullsi.Scene.Carousel);
		
		// get rid of ourself
		DestroyObject(gameObject);
		instance = null;
	}

	public MatchState CurrentMatchState()
	{
		if (state == null)
			return null;
		if (state.matchesStates == null)
			return null;
		if (state.matchesStates.Count == 0)
			return null;
		return state.matchesStates[state.matchesStates.Count - 1];
	}

	#region Private Methods
	
	private void PerformSaveAction(SaveAction action, bool pushChangesOnline)
	{
		// Non-persistent tournaments and non-online profiles skip all saving silently.
		if (!config.persistent)
			return;
		
		var onlineProfile = ProfileManager.currentProfile as OnlineProfile;
		if (onlineProfile == null)
			return;
			
		var onlineState = onlineProfile.progress as OnlineProgression;
		if (onlineState == null)
			return;
			
		switch (action)
		{
			case SaveAction.AutoSave:
				onlineState.SetTournamentAutosave(config.persistenceIdentifier, Utility.SerializeToString(state));
				break;
			case SaveAction.ClearAutoSave:
				onlineState.ClearAutosave();
				break;
			case SaveAction.TournamentSave:
				onlineState.SetSaveStateForTournament(config.persistenceIdentifier, Utility.SerializeToString(state));
				break;
			case SaveAction.ClearTournamentSave:
				onlineState.EraseSaveStateForTournament(config.persistenceIdentifier);
				break;
		}
		
		if (pushChangesOnline)
			onlineProfile.Save(null, null);	// not hooking up a callback for this; keep any errors fairly silent for now
	}
	
	#endregion
}
