using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUAVITO.ActionReplay {
	/// <summary>
	/// A timeline of key frames, sound events and bookmarks; key frames must be added in time order
	/// for lookups to work.
	/// </summary>
	public class ActionReplaySequence {
		
		public struct DataRange {
			public int location;
			public int length;
		}
		
		public readonly string guid;
		
		// array of keyframes, ordered by time interval
		List<ActionReplayFrame> keyFrames = new List<ActionReplayFrame>();
		
		// array of SFX keyed to sequence
		List<ActionReplaySFX> sfxObjects = new List<ActionReplaySFX>();
		
		// dict of timeIntervals, keyed off bookmark name
		Dictionary<string,float> bookmarksDict = new Dictionary<string, float>();
		
		// dict of DataSuppliers, keyed off action replay identifier, sorted by location
		public Dictionary<string, DataRange> keyFrameDataSuppliers = new Dictionary<string, DataRange>();
		/// <summary>
		/// Bytes set aside for each key frame, set together with the supplier offsets.
		/// </summary>
		int keyFrameDataSize;
		
		// max duration serves both as a safeguard against recording too long and
		// helps calculate whether a sequence is supported or not
		public readonly float maxDuration;
		
		// when a sequence has been completely recorded, the client sets it as complete
		public bool isComplete;

		public ActionReplaySequence(float MaxDuration) {
			guid = System.Guid.NewGuid().ToString();
			maxDuration = MaxDuration;
		}

		/// <summary>
		/// Restores a sequence with a known id instead of a new random one.
		/// </summary>
		public ActionReplaySequence(string GUID, float MaxDuration) {
			guid = GUID;
			maxDuration = MaxDuration;
		}

		public int KeyFrameDataSize {
			get {
				return keyFrameDataSize;
			}
		}
		
		// supply key frame data suppliers to the sequence
		public void SetKeyFrameDataSuppliers(Dictionary<string, DataRange> KeyFrameDataSuppliers, int KeyFrameDataSize) {
			keyFrameDataSuppliers = KeyFrameDataSuppliers;
			this.keyFrameDataSize = KeyFrameDataSize;
		}
		
		public void AddKeyFrame(ActionReplayFrame keyFrame) {
			keyFrames.Add(keyFrame);
		}
		
		public ActionReplayFrame FirstFrame {
			get {
				if (keyFrames.Count == 0) {
					return null;
				}
				return keyFrames[0];
			}
		}
		
		public ActionReplayFrame LastFrame {
			get {
				if (keyFrames.Count == 0) {
					return null;
				}                
				return keyFrames[keyFrames.Count-1];
			}
		}
		
		public int TotalFrames {
			get {
				return keyFrames.Count;
			}
		}
		
		// the duration of an action replay sequence is defined as
		// the time interval of the final key frame
		public float Duration {
			get {
				if (keyFrames.Count == 0) {
					return 0;
				}
				
				return LastFrame.timeInterval;
			}
		}
		
		/// <summary>
		/// Needs at least one frame; returns one frame at or past either end, otherwise the two
		/// frames around the time.
		/// </summary>
		public ActionReplayFrame[] KeyFramesAtTimeInterval(float timeInterval) {
			// deal with special cases first, this also allows our binary search logic asserts that key frames count >= 2
			if (keyFrames.Count == 1) {
				return new ActionReplayFrame[] {keyFrames[0]};
			}
			
			ActionReplayFrame firstFrame = keyFrames[0];
			if (timeInterval <= firstFrame.timeInterval) {
				return new ActionReplayFrame[] {firstFrame};
			}
			
			ActionReplayFrame lastFrame = LastFrame;
			if (timeInterval >= lastFrame.timeInterval) {
				return new ActionReplayFrame[] {lastFrame};
			}
			
			// calculate which keyframes the time interval lies between.  Note that
			// we start searching right in the middle; however, there is no guarantee that
			// key frames are evenly distributed!
			float t = timeInterval / Duration;
			float lastKeyFrameIndex = keyFrames.Count-1;
			float position = lastKeyFrameIndex * t;
			int kfPosition = Mathf.FloorToInt(position);
			if (kfPosition == lastKeyFrameIndex) {
				// clip to next-to-the-last item so that we always work with frames index and index+1
				kfPosition--;
			}
			
			firstFrame = keyFrames[kfPosition];
			lastFrame = keyFrames[kfPosition+1];
			
			// Steps left or right from the guess until the earlier frame is not after the time and
			// the later one not before it.
			while (firstFrame.timeInterval > timeInterval) {
				// clip if we hit left end point
				if (--kfPosition < 0) {
					break;
				}
				firstFrame = keyFrames[kfPosition];
				lastFrame = keyFrames[kfPosition+1];
			}
			while (lastFrame.timeInterval < timeInterval) {
				// clip if we hit right end point
				if (++kfPosition >= lastKeyFrameIndex) {
					break;
				}
				firstFrame = keyFrames[kfPosition];
				lastFrame = keyFrames[kfPosition+1];
			}
			return new ActionReplayFrame[] {firstFrame, lastFrame};
		}
		
		public float WeightBetweenKeyFrames(ActionReplayFrame[] keyFrames, float timeInterval) {
			float distFromFirstFrame = timeInterval-keyFrames[0].timeInterval;
			// The two frames have different times, since the time lies strictly between them after
			// the end checks.
			float weight = distFromFirstFrame / (keyFrames[1].timeInterval-keyFrames[0].timeInterval);
			return weight;
		}
		
		// the time stamp of an SFX Object is its offset into the sequence, note that
		// the end time is excluded as it serves as the start time of the next sequence
		public ActionReplaySFX[] sfxObjectsBetweenTimeIntervals(float startTime, float endTime) {
			List<ActionReplaySFX> sfxInRange = new List<ActionReplaySFX>();
			
			foreach (ActionReplaySFX sfx in sfxObjects) {
				// Start time is included and end time excluded, so back-to-back windows never fire
				// one sound twice.
				if (sfx.timeStamp >= startTime && sfx.timeStamp < endTime) {
					sfxInRange.Add(sfx);
				}
			}
			
			return sfxInRange.ToArray();
		}
		
		public void AddSFX(ActionReplaySFX sfx) {
			sfxObjects.Add(sfx);
		}
		
		// bookmarks live as long as their binding sequences
		public void SetBookmark(string bookmarkName, float timeInterval) {
			bookmarksDict[bookmarkName] = timeInterval;
		}
		
		public float TimeIntervalForBookmark(string bookmarkName) {
			// Throws KeyNotFoundException for an unknown name; check with DoesBookmarkExist first.
			return bookmarksDict[bookmarkName];
		}
		
		public bool DoesBookmarkExist(string bookmarkName) {
			return bookmarksDict.ContainsKey(bookmarkName);
		}
		
	} // ActionReplaySequence
	
} // QUAVITO.ActionReplay
