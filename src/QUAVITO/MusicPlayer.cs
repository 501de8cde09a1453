using UnityEngine;

namespace QUAVITO {
	/// <summary>
	/// One lasting music player; any copy created with a later scene passes on its playOnStart
	/// setting and is then destroyed.
	/// </summary>
	public class MusicPlayer : MonoBehaviour {

		// Local members
		AudioSource audioSource_;
		public bool playOnStart = false;
		float targetVolume;
		
		// The maximum volume for music
		public float maxVolume = 0.35f;
		
		// The unique singleton
		static MusicPlayer instance = null;
		
		// External access to our singleton
		public static MusicPlayer Instance {
			get {
				return instance;
			}
		}
		
		// If there's a first instance the set it as the singleton, otherwise destroy any subsequent objects.
		void Awake() {
			// The copy's setting is passed to the existing instance before the copy goes, so each
			// scene still chooses play or stop.
			if (instance != null && instance != this) {
				
				// Copy the subclass property into the singleton
				instance.playOnStart = this.playOnStart;
				instance.ConfigureForNewScene ();
				
				// Now destroy this
				Destroy (this.gameObject);
			} else {
				instance = this;
				instance.ConfigureForNewScene ();
				
				// Do not destroy this on global scene load
				DontDestroyOnLoad(this.gameObject);
			}
		}

		// Updates the scene based on properties imported from the subclass.
		private void ConfigureForNewScene() {
			// Update local members to match the new subclass
			audioSource_ = this.GetComponent<AudioSource>();
			if (playOnStart) {
				Play ();
			} else {
				Stop ();
			}
		}
		
		// Smooth volume adjusting...
		void Update() {
			// If we have no audio source for whatever reason we just return without doing anything
			if (audioSource_ == null) {
				return;
			}

			// Each frame counts for its own real time, so fading keeps its rate at any frame rate and
			// goes on while the game is paused.
			// Volume changes 0.2 per second, so fading in to 0.35 from silence takes about 1.75 s.
			float changeAmount = 0.2f * Time.unscaledDeltaTime;
			
			if (audioSource_.volume < targetVolume) {
				audioSource_.volume = Mathf.Min( audioSource_.volume + changeAmount, targetVolume );
			} else if (audioSource_.volume > targetVolume) {
				audioSource_.volume = Mathf.Max( audioSource_.volume - changeAmount, targetVolume );
			}
			
			// If our volume is zero, then go ahead and stop playing the music.
			if (audioSource_.volume <= 0 && targetVolume <= 0) {
				audioSource_.Pause();
			}
		}
		
		// Play the music
		public static void PlayMusic () {
			if (MusicPlayer.Instance != null) {
				MusicPlayer.Instance.Play();
			}
		}
		
		// Stop playing the music
		public static void StopMusic () {
			if (MusicPlayer.Instance != null) {
				MusicPlayer.Instance.Stop();
			}
		}
		
		// Play the music
		void Play () {
			// If we have no audio source for whatever reason we just return without doing anything
			if (audioSource_ == null) {
				return;
			}	
				
			// Play is skipped if already playing, so calling again only raises the target volume
			// and does not restart the track.
			if ( !audioSource_.isPlaying ) {	
				audioSource_.Play();
			}
			
			targetVolume = maxVolume;
		}
		
		// Stop playing the music
		void Stop () {
			// If we have no audio source for whatever reason we just return without doing anything
			if (audioSource_ == null) {
				return;
			}
			
			// Stop only sets the target to zero; Update fades out and then pauses.
			targetVolume = 0;
		}
		
	}
}
