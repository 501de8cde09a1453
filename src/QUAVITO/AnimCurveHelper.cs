using UnityEngine;

namespace QUAVITO {
	public class AnimCurveHelper : MonoBehaviour {
		/// <summary>
		/// Does nothing for an index outside 0 to key count minus 2, since a segment needs a key
		/// after it.
		/// </summary>
		public static void SetLinearBetweenKeyframes(AnimationCurve curve, int startIndex) {
			// start index can't be -1
			if (startIndex < 0) {
				return;
			}

			// start index can't point to the last key frame
			if (startIndex >= curve.keys.Length-1) {
				return;
			}

			// end index is the keyframe after the start, and the keyframe indices may
			// not be contiguous so first get the actual values we wish to read
			int endIndex = startIndex + 1;
			Keyframe startKey = curve[startIndex];
			Keyframe endKey = curve[endIndex];

			// linear tangents at the start and end ensure a straight progression from the start value
			// to the end value
			float tangent = (endKey.value-startKey.value)/(endKey.time-startKey.time);
			startKey.outTangent = tangent;
			endKey.inTangent = tangent;

			// make sure the curve is updated to reflect these changes
			curve.MoveKey(startIndex, startKey);
			curve.MoveKey(endIndex, endKey);
		} // SetLinearBetweenKeyframes

		public static void SetConstantBetweenKeyFrames(AnimationCurve curve, int startIndex) {
			// start index can't be -1
			if (startIndex < 0) {
				return;
			}
			
			// start index can't point to the last key frame
			if (startIndex >= curve.keys.Length-1) {
				return;
			}

			// end index is the keyframe after the start, and the keyframe indices may
			// not be contiguous so first get the actual values we wish to read
			int endIndex = startIndex + 1;
			Keyframe startKey = curve[startIndex];
			Keyframe endKey = curve[endIndex];

			// A tangent of MAX float means the curve value won't change between the frames
			// See http://docs.unity3d.com/Documentation/ScriptReference/AnimationCurve.html
			startKey.outTangent = float.MaxValue;
			endKey.inTangent = 0;

			// make sure the curve is updated to reflect these changes
			curve.MoveKey(startIndex, startKey);
			curve.MoveKey(endIndex, endKey);
		} // SetConstantBetweenKeyFrames

		// makes all interpolation linear in this curve
		public static void ConvertCurveToLinear(AnimationCurve curve) {
			// Stops one short of the last key, since each call handles a segment starting at i.
			for (int i = 0; i < curve.keys.Length-1; i++) {
				AnimCurveHelper.SetLinearBetweenKeyframes(curve, i);
			}
		}

		// if this isn't working try switching the tangent modes to ANYTHING other than free smooth
		public static void ConvertCurveToSmooth(AnimationCurve curve) {
			for (int i = 0; i < curve.keys.Length; i++) {
				curve.SmoothTangents(i, 0);
			}
		}

	} // AnimCurveHelper

} // QUAVITO
