using UnityEngine;

namespace QUAVITO.ActionReplay {
	/// <summary>
	/// One snapshot of every recorded object, packed into one byte array at the offsets the
	/// sequence assigns.
	/// </summary>
	public class ActionReplayFrame {
		// offset of the key frame into its sequence
		public float timeInterval;
		// key frame data written by the action replay objects
		public byte[] data;

		public ActionReplayFrame(float TimeInterval, byte[] Data) {
			timeInterval = TimeInterval;
			data = Data;
		}

	} // ActionReplayFrame

} // QUAVITO.ActionReplay
