using UnityEngine;
using UnityEngine.SocialPlatforms;
using QUAVITO.Base;

namespace QUAVITO.ActionReplay
{
	/// <summary>
	/// Current state of the replay player.
	/// </summary>
	public enum eActionReplayPlayerStatus
	{
		Playing,
		Paused,
		Stopped
	}

	/// <summary>
	/// Messages the replay player sends on playback changes.
	/// </summary>
	public enum eActionReplayPlayerMsg
	{
		StartedPlayback,
		StoppedPlayback,
		PausedPlayback,
		ResumedPlayback
	}

}
