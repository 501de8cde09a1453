/*
 * Stores the tournament name and one MatchState for each round started. Serialize writes a version
 * byte, a one-byte match count and then each match. The name is not written, so it always comes
 * from the config passed to the constructor.
 */
using System;
using System.Collections.Generic;
using static BitStore;

public class TournamentState : Serializable
{
	public string tournamentName;
	public List<MatchState> matchesStates = new List<MatchState>();
	
	public TournamentState(TournamentConfig config)
	{
		tournamentName = config.tournamentName;
	}
	
	public void Serialize(Writer writer)
	{
		// data structure version
		writer.WriteByteAlignedInteger(1, 1);
		
		// save state
		writer.WriteByteAlignedInteger((ulong) matchesStates.Count, 1);
		foreach (var state in matchesStates)
			state.Serialize(writer);
	}
	
	public void Restore(Reader reader)
	{
		var versionBeingLoaded = (int) reader.ReadByteAlignedInteger(1);
		
		RestoreVersion1(reader, versionBeingLoaded);
	}
	
	private void RestoreVersion1(Reader reader, int versionBeingLoaded)
	{
		var matchStateCount = (int) reader.ReadByteAlignedInteger(1);
		
		// Restore replaces any matches already in the list instead of adding to them.
		matchesStates.Clear();
		for(var i = 0; i < matchStateCount; i++)
		{
			var matchState = new MatchState();
			
			matchState.Restore(reader);
			
			matchesStates.Add(matchState);
		}
	}

	private void RestoreVersion2(Reader reader, int versionBeingLoaded)
	{
		if (versionBeingLoaded < 2)
			RestoreVersion1(reader, versionBeingLoaded);
		
		// future versions will restore here
	}
}
