/*
 * Declares what a replayable object must provide: an identifier, a per-frame data size, binary
 * read and write of its frame state, and start, stop, pause and resume of sequence playback.
 */
using UnityEngine;
using System.IO;


namespace QUAVITO.ActionReplay
{
	public interface ActionReplayObject
	{

		string 			Identifier				();
		int 			DataSizeInActionReplayFrame	();

		void 			ReadActionReplayFrameData	( BinaryReader reader );
		void 			ReadActionReplayFrameData	( BinaryReader reader1, BinaryReader reader2, float weight );

		void 			WriteActionReplayFrameData	( BinaryWriter writer );

		void			StartSequencePlayback		();
		void			StopSequencePlayback		();
		void			PauseSequencePlayback		();
		void			ResumeSequencePlayback		();

	}

}
