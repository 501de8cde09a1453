using UnityEngine;

/// <summary>
/// Shared string constants that name the settings of a game specification. Readers and writers use
/// these keys, so changing a value changes which entry they address.
/// </summary>
public class SpecKeys {
	public const string gameID 				= "Game Identifier";
	public const string name 					= "Name";
	public const string rawSceneName 			= "Raw Scene Name";
	public const string startingScore 			= "Starting Score";
	public const string totalSets 				= "Total Sets";
	public const string totalLegsPerSet 		= "Total Legs Per Set";
	public const string minimumReplayScore		= "Minimum Replay Score";
	public const string totalPlayers 			= "Total Players";
}
