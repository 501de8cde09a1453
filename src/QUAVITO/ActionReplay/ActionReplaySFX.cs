/*
 * Holds one recorded sound's source name, time offset into its sequence, volume, pitch and looping
 * flag.
 */
using UnityEngine;

namespace QUAVITO.ActionReplay {
	public class ActionReplaySFX {
		public string identifier;
		public float timeStamp;
		public float volume;
		public float pitch;
		public bool isLooping;

	} // ActionReplaySFX

} // QUAVITO.ActionReplay
