using UnityEngine;
using System.Collections.Generic;
using QUAVITO.ActionReplay;

/// <summary>
/// Records each thrown dart into its own sequence, from the moment it starts moving until its throw
/// finishes, and plays a turn back one dart after another. A throw finds its sequence through
/// replaySequenceGUID.
/// </summary>
public class BullsiActionReplayController : MonoBehaviour
{
	// safeguard: a dart's flight to rest takes a few seconds at most
	const float maxSequenceDuration = 10.0f;

	ActionReplayRecorder recorder = new ActionReplayRecorder();
	ActionReplayPlayer player = new ActionReplayPlayer();

	// recorded sequences and the objects recorded in them, keyed off sequence guid
	Dictionary<string, ActionReplaySequence> sequences = new Dictionary<string, ActionReplaySequence>();
	Dictionary<string, ActionReplayObject[]> sequenceObjects = new Dictionary<string, ActionReplayObject[]>();

	// the sequence of the throw in progress
	ActionReplaySequence throwSequence;

	// sequences of the turn being replayed, still to play
	Queue<string> replayGUIDs = new Queue<string>();
	BullsiActionReplayControllerObserver replayObserver;
	bool isPlayingReplay;

	void Awake()
	{
		player.playerDelegate = PlayerMessage;
	}

	void Update()
	{
		recorder.InternalUpdate(Time.deltaTime);
		player.InternalUpdate(Time.deltaTime);
	}

	#region RECORDING

	public void NewThrow(PlayerThrowInfo throwInfo)
	{
		throwSequence = new ActionReplaySequence(maxSequenceDuration);
		sequences[throwSequence.guid] = throwSequence;
		throwInfo.replaySequenceGUID = throwSequence.guid;
	}

	public void StartedMovingDart(Dart dart)
	{
		ActionReplayObject[] arObjects = new ActionReplayObject[] { dart.GetComponent<BullsiActionReplayObject>() };
		sequenceObjects[throwSequence.guid] = arObjects;
		recorder.StartRecording(throwSequence, arObjects, new ActionReplayAudioSource[0]);
	}

	// the sequence is complete once recording stops, here or earlier at its max duration
	public void FinishThrow(PlayerThrowInfo throwInfo)
	{
		recorder.StopRecording();
	}

	#endregion

	#region PLAYBACK

	/// <summary>
	/// True when every throw of the turn has a completely recorded sequence.
	/// </summary>
	public bool CanPlayActionReplayForTurn(PlayerTurnInfo turnInfo)
	{
		if (turnInfo.throws.Count == 0)
			return false;

		foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
		{
			ActionReplaySequence sequence;
			if (throwInfo.replaySequenceGUID == null || !sequences.TryGetValue(throwInfo.replaySequenceGUID, out sequence) || !sequence.isComplete)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Plays the turn's darts back in throw order; the observer is told as it starts and after the
	/// last dart. Normal, the only type, plays at the speed the darts flew.
	/// </summary>
	public void PlayActionReplayForTurn(PlayerTurnInfo turnInfo, eActionReplayType type = eActionReplayType.Normal, BullsiActionReplayControllerObserver observer = null)
	{
		replayGUIDs.Clear();
		foreach (PlayerThrowInfo throwInfo in turnInfo.throws)
			replayGUIDs.Enqueue(throwInfo.replaySequenceGUID);

		replayObserver = observer;
		isPlayingReplay = true;
		if (replayObserver != null)
			replayObserver.ActionReplayPlaybackStarted(this);

		// the replay view's camera follows the turn, where the scene has one
		GameObject replayCamera = GameObject.FindGameObjectWithTag(Tags.actionReplayCamera);
		if (replayCamera != null)
			replayCamera.GetComponent<ActionReplayCamera>().PlayActionReplayForTurn(turnInfo);

		PlayNextSequence();
	}

	public bool IsPlayingActionReplay()
	{
		return isPlayingReplay;
	}

	void PlayNextSequence()
	{
		if (replayGUIDs.Count == 0)
		{
			isPlayingReplay = false;
			if (replayObserver != null)
				replayObserver.ActionReplayPlaybackFinished(this);
			return;
		}

		string guid = replayGUIDs.Dequeue();
		player.PlaySequence(sequences[guid], sequenceObjects[guid]);
	}

	// the player stops itself at the end of each sequence: the next dart follows
	void PlayerMessage(ActionReplayPlayer arPlayer, eActionReplayPlayerMsg msg)
	{
		if (msg == eActionReplayPlayerMsg.StoppedPlayback && isPlayingReplay)
			PlayNextSequence();
	}

	#endregion
}
