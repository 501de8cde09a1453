using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace QUAVITO.ActionReplay {
	/// <summary>
	/// Turns object state into regular key frames, plus sound and bookmark events, held in a
	/// sequence.
	/// </summary>
	public class ActionReplayRecorder {
		public ActionReplaySequence sequence;
		public bool isRecording;
		public float timeInterval;
		ActionReplayObject[] arObjects;
		ActionReplayAudioSource[] arAudioSources;

		// by default we capture frames at 15 fps, but this can be set
		public float CaptureFrameRate {
			get {
				return captureFrameRate;
			}
			set {
				// Negative rates are treated as 0; a rate of 0 makes the frame gap infinite, so
				// only the first and last frames are taken.
				captureFrameRate = Mathf.Max(0.0f, value);
			}
		}
		public float captureFrameRate = 15.0f;
		
		public void StartRecording(ActionReplaySequence Sequence, ActionReplayObject[] ARObjects, ActionReplayAudioSource[] ARAudioSources) {
            sequence = Sequence;
			// A new recording continues from the end of the existing frames, so one sequence can
			// hold several takes back to back.
			this.timeInterval = sequence.Duration;	// offset new recording to end of current sequence, allows multi-sequence sequences

            arObjects = ARObjects;
			arAudioSources = ARAudioSources;

			// compile the key frame data suppliers for the indicated sequence.  Note at some point we need to determine
			// whether a sequence should be recorded continuously or not (e.g. allow new keyframe data suppliers)
			
			// Create dictionary of DataRanges and store number of bytes required for a single keyframe
			// dictionary is keyed off action replay object identifier
			Dictionary<string, ActionReplaySequence.DataRange> dataSuppliers = new Dictionary<string, ActionReplaySequence.DataRange>();
			ActionReplaySequence.DataRange range;
			range.location = 0;
			range.length = 0;
			foreach (ActionReplayObject aro in arObjects) {
				int keyFrameDataSize = aro.DataSizeInActionReplayFrame();
				if (keyFrameDataSize > 0) {
					// Objects that write no data get no slot; others are packed in order, e.g.
					// sizes 12 and 8 give offsets 0 and 12.
					range.length = keyFrameDataSize;
					dataSuppliers[aro.Identifier()] = range;
					range.location += range.length;
				}
			}
			// The total passed here is the last offset plus the last length, which counts the
			// final slot twice (12+8+8 = 28 for the example).
			sequence.SetKeyFrameDataSuppliers(dataSuppliers, range.location + range.length);

			// start recording and record initial key frame
			this.isRecording = true;
			this.RecordKeyFrame(this.timeInterval);			
		}

		public void StopRecording() {
			if (!isRecording) {
				return;
			}

			this.isRecording = false;

			// record final key frame and mark the sequence as complete
			this.RecordKeyFrame(this.timeInterval);
			sequence.isComplete = true;

			// now clear any reference in bound ARSFX objects to this recorder
			foreach (ActionReplayAudioSource ars in arAudioSources) {
				if (ars.recorder == this) {
					ars.recorder = null;
				}
			}

			arObjects = null;
			arAudioSources = null;
		}

		public void InternalUpdate(float deltaTime) {
			if (!isRecording) {
				return;
			}

			timeInterval += deltaTime;

			// Reaching maxDuration ends the recording with a final frame at exactly that time.
			if (timeInterval >= sequence.maxDuration) {
				Debug.LogWarning("Action replay recorder timeInterval (" + timeInterval + ") is beyond max duration (" + this.sequence.maxDuration + ").  Finishing recording.");
				timeInterval = sequence.maxDuration;
				this.StopRecording();
				return;
			}

            // record a key frame for the time interval if enough time has passed (i.e. our frame rate is
            // at least some minimum value)
			if (timeInterval-sequence.Duration >= 1.0f/captureFrameRate) {
				RecordKeyFrame(timeInterval);
			}
		}

		void RecordKeyFrame(float timeInterval) {
			MemoryStream memStream = new MemoryStream(sequence.KeyFrameDataSize);
			BinaryWriter bw = new BinaryWriter(memStream);

			// Create our action replay frame and see who is interested in writing their data into our keyframe data stream
			foreach (ActionReplayObject aro in arObjects) {
				// ensure sequence will do something with the action replay object
				if (sequence.keyFrameDataSuppliers.ContainsKey(aro.Identifier())) {
					ActionReplaySequence.DataRange dataRange = sequence.keyFrameDataSuppliers[aro.Identifier()];
					bw.Seek(dataRange.location, SeekOrigin.Begin);
					aro.WriteActionReplayFrameData(bw);
				}
			}

			// GetBuffer hands over the stream's whole backing array, which may be longer than the
			// bytes written.
			byte[] keyFrameData = memStream.GetBuffer();

			ActionReplayFrame keyFrame = new ActionReplayFrame(timeInterval, keyFrameData);
			sequence.AddKeyFrame(keyFrame);			
		}

		public void RecordSFX(AudioSource audioSource) {
			ActionReplaySFX sfx = new ActionReplaySFX();
			// Sound events get the recorder's current time, which is the same time base the key
			// frames use.
			sfx.timeStamp = timeInterval;
			sfx.identifier = audioSource.name;
			sfx.volume = audioSource.volume;
			sfx.pitch = audioSource.pitch;
			sfx.isLooping = audioSource.loop;
			sequence.AddSFX(sfx);
		}

		// bookmarks live as long as their binding sequences
		public void SetBookmarkAtCurrentTimeInterval(string bookmarkName) {
			sequence.SetBookmark(bookmarkName, timeInterval);
		}

	} // ActionReplayRecorder

} // QUAVITO.ActionReplay
