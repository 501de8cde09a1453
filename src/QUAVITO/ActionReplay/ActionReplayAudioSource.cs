/*
 * Plays its AudioSource, first logging the sound into the bound recorder's sequence while that
 * recorder is recording.
 */
using UnityEngine;

namespace QUAVITO.ActionReplay {
	public class ActionReplayAudioSource: MonoBehaviour {

		public ActionReplayRecorder recorder;
		public AudioSource audioSource;

		public void Play() {
			if (recorder != null && recorder.isRecording) { 
				recorder.RecordSFX(audioSource);
			}
			audioSource.Play();
		}

	} // ActionReplayAudioSource

} // QUAVITO.ActionReplay
