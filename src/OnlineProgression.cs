/*
 * Tracks player progression for each tournament and trophy: the highest round reached, trophy win
 * counts and per-tournament save-state strings. It also holds one autosave slot. All entries are
 * keyed by the enum's integer value. Save and Load turn the first three into a string dictionary
 * and back, using JSON for the counters and raw strings for tournament saves. The autosave goes
 * separately through PlayerPrefs: Save writes it before building the dictionary, and Load reads it
 * before applying the input.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Bullsi;

public class OnlineProgression : DefaultProgression, DictionaryArchivable
{
	[Serializable]
	class WonTrophies
	{
		public SerializableDictionaryIntInt data = new SerializableDictionaryIntInt();
	}
	WonTrophies wonTrophies = new WonTrophies();

	[Serializable]
	class HighestRounds
	{
		public SerializableDictionaryIntInt data = new SerializableDictionaryIntInt();
	}
	HighestRounds highestRounds = new HighestRounds();

	/// <summary>
	/// This class is never passed to JsonUtility. Save and Load store each entry under its own key
	/// instead.
	/// </summary>
	class SavedTournaments
	{
		public Dictionary<int, string> data = new Dictionary<int, string>();
	}
	SavedTournaments savedTournaments = new SavedTournaments();

	[Serializable]
	class Autosave
	{
		/// <summary>
		/// A value of 0 means no autosave, and currentAutosaveTournament treats any value not above
		/// 0 as none.
		/// </summary>
		public int tournament = 0;
		public string state = null;
	}
	Autosave autosave = new Autosave();

	public override int highestRoundForTournament(Tournament tournament)
	{
		if (highestRounds.data.ContainsKey((int)tournament)) {
			return highestRounds.data[(int)tournament];
		}
		return 0;
	}

	/// <summary>
	/// An entry that is null, or emptied by EraseSaveStateForTournament, counts as having no save
	/// data.
	/// </summary>
	public override bool hasSaveDataForTournament(Tournament tournament)
	{
		if (savedTournaments.data.ContainsKey((int)tournament)) {
			string save = savedTournaments.data[(int)tournament];
			if (save != null) {
				return save.Length > 0;
			}
		}
		return false;
	}

	/// <summary>
	/// The stored value only ever rises. If 3 is stored, reaching round 2 keeps 3 and reaching
	/// round 5 stores 5. With no entry the baseline is 0, so a round of 0 or less is never stored.
	/// </summary>
	public void SetTournamentRoundReached(Tournament tournament, int roundReached)
	{
		int currentHighestRound = 0;
		if (highestRounds.data.ContainsKey((int)tournament)) {
			currentHighestRound =highestRounds.data[(int)tournament];
		}
		if (roundReached > currentHighestRound) {
			highestRounds.data[(int)tournament] = roundReached;
		}
	}

	public override int wonCountForTrophy(Trophy trophy)
	{
		if (wonTrophies.data.ContainsKey((int)trophy)) {
			return wonTrophies.data[(int)trophy];
		}
		return 0;
	}

	public void IncrementWonCountForTrophy(Trophy trophy)
	{
		// A missing key starts at 1; otherwise the count goes up by one.
		wonTrophies.data[(int)trophy] = !wonTrophies.data.ContainsKey((int)trophy) ? 1 : wonTrophies.data[(int)trophy] + 1;
	}

	public void SetSaveStateForTournament(Tournament tournament, string state)
	{
		savedTournaments.data[(int)tournament] = state;
	}

	public string GetSaveStateForTournament(Tournament tournament)
	{
		if (savedTournaments.data.ContainsKey((int)tournament)) {
			return savedTournaments.data[(int)tournament];
		} else {
			return null;
		}
	}

	public void EraseSaveStateForTournament(Tournament tournament)
	{
		// The key is kept with an empty string rather than removed. Save still writes it, and
		// hasSaveDataForTournament reports false for it.
		savedTournaments.data[(int)tournament] = String.Empty;
	}

	public void SetTournamentAutosave(Tournament tournament, string saveState)
	{
		autosave.tournament = (int)tournament;
		autosave.state = saveState;
	}

	public void ClearAutosave()
	{
		autosave.tournament = 0;
		// The state is set to empty rather than null, and currentAutosaveTournamentState returns
		// null for both.
		autosave.state = String.Empty;
	}

	public Tournament currentAutosaveTournament()
	{
		if (autosave.tournament > 0) {
			return (Tournament)autosave.tournament;
		} else {
			return Tournament.INVALID;
		}
	}

	public string currentAutosaveTournamentState()
	{
		if (autosave.state != null && autosave.state.Length > 0) {
			return autosave.state;
		} else {
			return null;
		}
	}

	private static class SaveKeys
	{
		public const string Trophies = "trophies";
		public const string HighestRounds = "hirounds";
		public const string Autosave = "Progression:local-autosave";

		/// <summary>
		/// For example, a tournament whose value is 3 gives "tournament-3".
		/// </summary>
		public static string Tournament(Tournament tournament)
		{
			return "tournament-" + (int)tournament;
		}
	}

	public Dictionary<string, string> Save()
	{
		SaveLocalData();

		Dictionary<string, string> serialized = new Dictionary<string, string>();
		// Empty collections are left out of the output. A later Load then keeps whatever is
		// already in memory for them.
		if (wonTrophies.data.Count > 0) {
			serialized[SaveKeys.Trophies] = JsonUtility.ToJson(wonTrophies);
		}

		if (highestRounds.data.Count > 0) {
			serialized[SaveKeys.HighestRounds] = JsonUtility.ToJson(highestRounds);
		}

		// Only entries whose key matches a defined Tournament value are written.
		foreach (Tournament tournament in Enum.GetValues(typeof(Tournament))) {
			if (savedTournaments.data.ContainsKey((int)tournament)) {
				serialized[SaveKeys.Tournament(tournament)] = savedTournaments.data[(int)tournament];
			}
		}

		return serialized;
	}

	public void Load(Dictionary<string, string> input)
	{
		// Keys missing from the input leave the current in-memory values untouched rather than
		// clearing them.
		LoadLocalData();

		if (input.ContainsKey(SaveKeys.Trophies)){
			// Replaces the whole object, so trophies absent from the JSON are dropped.
			wonTrophies = JsonUtility.FromJson<WonTrophies>(input[SaveKeys.Trophies]);
		}

		if (input.ContainsKey(SaveKeys.HighestRounds)) {
			highestRounds = JsonUtility.FromJson<HighestRounds>(input[SaveKeys.HighestRounds]);
		}

		foreach (Tournament tournament in Enum.GetValues(typeof(Tournament))) {
			if (input.ContainsKey(SaveKeys.Tournament(tournament))) {
				savedTournaments.data[(int)tournament] = input[SaveKeys.Tournament(tournament)];
			}
		}
	}

	void SaveLocalData()
	{
		// The autosave is kept only in PlayerPrefs on the device and never goes into the returned
		// dictionary.
		PlayerPrefs.SetString(SaveKeys.Autosave, JsonUtility.ToJson(autosave));
	}

	void LoadLocalData()
	{
		if (PlayerPrefs.HasKey(SaveKeys.Autosave)) {
			autosave = JsonUtility.FromJson<Autosave>(PlayerPrefs.GetString(SaveKeys.Autosave));
		}
	}
}
