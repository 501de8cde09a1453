using UnityEngine;
using System.IO;

namespace QUAVITO.ActionReplay {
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

	/// <summary>
	/// Plays a recorded sequence by feeding key frame data back to its objects; call InternalUpdate
	/// every frame to advance it.
	/// </summary>
	public class ActionReplayPlayer {

		public delegate void PlayerDelegate(ActionReplayPlayer player, eActionReplayPlayerMsg msg);

		// animation sequence
		public ActionReplaySequence sequence;
		// action replay objects we are animating
		ActionReplayObject[] arObjects;

		// playback data
		bool isAnimating;
		float playbackSpeed;
		float playbackTimePos;
		float totalRunningTime;	// running time of playback, if this exceeds max we stop playback
		public float maxRunningTime = 20.0f;	// default max run time
		
		public PlayerDelegate playerDelegate;

		/// <summary>
		/// Paused means a sequence and objects are still held but not animating; Stop clears the
		/// objects, which gives Stopped.
		/// </summary>
		public eActionReplayPlayerStatus Status {
			get {
				if (isAnimating) {
					return eActionReplayPlayerStatus.Playing;
				}
				else if (sequence != null && arObjects != null) {
					return eActionReplayPlayerStatus.Paused;
				}
				else {
					return eActionReplayPlayerStatus.Stopped;
				}
			}
		}

		public float PlaybackSpeed {
			get {
				return playbackSpeed;
			}
		}
		
		public float PlaybackTimePos {
			get {
				return playbackTimePos;
			}
		}
		
		public void PlaySequence(ActionReplaySequence Sequence, ActionReplayObject[] ARObjects, float PlaybackSpeed = 1.0f, float timeInterval = 0.0f) {

			// determine if we can operate
			if (this.Status == eActionReplayPlayerStatus.Playing) {
				return;
			}

            sequence = Sequence;
            arObjects = ARObjects;
			playbackSpeed = PlaybackSpeed;
			isAnimating = true;

			// Starting position is kept inside the recorded range, e.g. 12 into a 10 second
			// sequence begins at 10.
			playbackTimePos = Mathf.Clamp (timeInterval, 0.0f, sequence.Duration);

			totalRunningTime = 0.0f;
			// Overrides any maxRunningTime set before, so the time limit always comes from the
			// sequence.
			maxRunningTime = sequence.maxDuration;	// when we create our sequence with maxDuration, we know it will finish

			if (playerDelegate != null) {
				playerDelegate(this, eActionReplayPlayerMsg.StartedPlayback);
			}

			// issue a StartSequencePlayback message to each action replay object
			foreach (ActionReplayObject aro in arObjects) {
				// ensure sequence will do something with the action replay object
				if (sequence.keyFrameDataSuppliers.ContainsKey(aro.Identifier())) {
					aro.StartSequencePlayback();
				}
			}

			// notify keyframes right away
			if (sequence.FirstFrame != null) {
				// Objects show the first frame straight away, without waiting for the first
				// update.
				this.NotifyKeyFrame(sequence.FirstFrame);
			}
		}
		
		public void Stop() {
			if (this.Status == eActionReplayPlayerStatus.Stopped) {
				return;
			}

			isAnimating = false;

			// Calling Stop on a paused player still reaches the objects, because Status is Paused,
			// not Stopped.
			foreach (ActionReplayObject aro in arObjects) {
				aro.StopSequencePlayback();
			}

			arObjects = null;

			if (playerDelegate != null) {
				playerDelegate(this, eActionReplayPlayerMsg.StoppedPlayback);
			}
		}

		public void Pause() {
			if (this.Status != eActionReplayPlayerStatus.Playing) {
				return;
			}

			isAnimating = false;

			foreach (ActionReplayObject aro in arObjects) {
				aro.PauseSequencePlayback();
			}

			if (playerDelegate != null) {
				playerDelegate(this, eActionReplayPlayerMsg.PausedPlayback);
			}
		}

		public void Resume() {
			if (this.Status != eActionReplayPlayerStatus.Paused) {
				return;
			}

			isAnimating = true;

			foreach (ActionReplayObject aro in arObjects) {
				aro.ResumeSequencePlayback();
			}

			if (playerDelegate != null) {
				playerDelegate(this, eActionReplayPlayerMsg.ResumedPlayback);
			}
		}

		public void InternalUpdate(float deltaTime) {
			if (!isAnimating) {
				return;
			}

			// track how long we've been playing back, this might be important for edge cases
			totalRunningTime += deltaTime;
			// Total running time counts real time, whatever the speed, so slow or stuck playback
			// still ends after maxRunningTime.
			if (totalRunningTime > maxRunningTime) {
				Debug.LogWarning("ActionReplayPlayer totalRunningTime '" + totalRunningTime + "' has exceeded maxRunningTime '" + maxRunningTime + "', stopping playback.");
				totalRunningTime = maxRunningTime;
				this.Stop();
				return;
			}

			// best to bail now if the sequence has no frames
			if (sequence.TotalFrames == 0) {
				return;
			}


			// Moves by the global frame time, not the deltaTime argument; at speed 0.5 and 1/60 s
			// a frame it moves about 0.0083 s.
			playbackTimePos += Time.deltaTime * playbackSpeed;
			// Clamped to the last frame so a sequence still being recorded waits at its end
			// instead of stopping.
			playbackTimePos = Mathf.Clamp(playbackTimePos, 0.0f, sequence.LastFrame.timeInterval);

			ActionReplayFrame[] keyFrames = sequence.KeyFramesAtTimeInterval(playbackTimePos);
			if (keyFrames.Length == 1) {
				this.NotifyKeyFrame(keyFrames[0]);
			}
			else {
				// Weight 0 is the earlier frame and 1 the later; 0.25 is a quarter of the way to
				// the later frame.
				float weight = sequence.WeightBetweenKeyFrames(keyFrames, playbackTimePos);
				this.NotifyKeyFrames(keyFrames[0], keyFrames[1], weight);
			}
			
			// stop if we've reached the end of playback
			if (sequence.isComplete && playbackTimePos >= sequence.LastFrame.timeInterval) {
				this.Stop();
			}
		}

		void NotifyKeyFrame(ActionReplayFrame keyFrame) {				
			MemoryStream keyFrameDataStream = new MemoryStream(keyFrame.data, false);
			BinaryReader br = new BinaryReader(keyFrameDataStream);
						
			foreach (ActionReplayObject aro in arObjects) {
				// ensure sequence will do something with the action replay object
				if (sequence.keyFrameDataSuppliers.ContainsKey(aro.Identifier())) {
					ActionReplaySequence.DataRange dataRange = sequence.keyFrameDataSuppliers[aro.Identifier()];
					// Each object reads from its own offset, so its read order and size must match
					// what it wrote.
					keyFrameDataStream.Position = dataRange.location;
					aro.ReadActionReplayFrameData(br);
				}
			}
		}

		void NotifyKeyFrames(ActionReplayFrame keyFrame1, ActionReplayFrame keyFrame2, float weight) {
			MemoryStream keyFrameDataStream1 = new MemoryStream(keyFrame1.data, false);
			BinaryReader br1 = new BinaryReader(keyFrameDataStream1);

			MemoryStream keyFrameDataStream2 = new MemoryStream(keyFrame2.data, false);
			BinaryReader br2 = new BinaryReader(keyFrameDataStream2);

			foreach (ActionReplayObject aro in arObjects) {
				// ensure sequence will do something with the action replay object
				if (sequence.keyFrameDataSuppliers.ContainsKey(aro.Identifier())) {
					ActionReplaySequence.DataRange dataRange = sequence.keyFrameDataSuppliers[aro.Identifier()];
					keyFrameDataStream1.Position = dataRange.location;
					keyFrameDataStream2.Position = dataRange.location;
					aro.ReadActionReplayFrameData(br1, br2, weight);
				}
			}
		}

	} // ActionReplayPlayer

} // QUAVITO.ActionReplay
