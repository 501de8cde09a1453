using UnityEngine;

[CreateAssetMenu(menuName = "Tournament")]
public class TournamentConfig : ScriptableObject 
{
	[Header("Tournament Persistence")]
	[Tooltip("Whether the tournament can be saved and continued later")]
	public bool persistent;
	/// <summary>
	/// Only used when saving is enabled; INVALID skips the online round progress update.
	/// </summary>
	[Tooltip("A unique key used to save the tournament")]
	public Bullsi.Tournament persistenceIdentifier;
	
	[Header("Tournament Config")]
	public string tournamentName;
	public Bullsi.Scene scene;
	/// <summary>
	/// NoTrophy means no trophy is awarded when the tournament ends.
	/// </summary>
	public Bullsi.Trophy trophy;
	public MatchConfig[] matchConfigs;
}
