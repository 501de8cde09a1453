using UnityEngine;
using System.Collections.Generic;

namespace QUAVITO {
	/// <summary>
	/// Collects curves by Transform property name and builds one legacy clip that drives the object
	/// it is played on.
	/// </summary>
	public class AnimClipHelper {
		Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public AnimationClip CreateClip() {
			// if there are no curves then there's no point, and this also guards us from missing
			// animation length properties
			if (curves.Count == 0) {
				Debug.LogError("No curves exist to create animation clip");
				return null;
			}

			// create clip and set each curve
			AnimationClip animClip = new AnimationClip();
			animClip.legacy = true;	// who knows if this is actually needed

			// iterate all curves and set them on the animation clip
			foreach (string propertyName in curves.Keys) {
				AnimationCurve curve = curves[propertyName];
				// the path is just an empty string here because we'll always be driving
				// the transforms of our target game object
				animClip.SetCurve(string.Empty, typeof(Transform), propertyName, curve);
			}

			// make sure we take to turns on the shortest path
			animClip.EnsureQuaternionContinuity();

			return animClip;
		} // CreateClip

		public AnimationCurve AccessCurve(string propertyName) {
			string key = propertyName;

			AnimationCurve anAnimationCurve;
			if (curves.ContainsKey(key)) {
				anAnimationCurve = curves[key];
			}
			else {
				// Curves are created when first asked for, so adding a key never needs a separate
				// setup step.
				anAnimationCurve = new AnimationCurve();
				curves[key] = anAnimationCurve;
			}

			return anAnimationCurve;

		} // AccessCurve

		// manually add a keyframe
		public void AddKeyframe(string propertyName, Keyframe keyframe) {
			AnimationCurve curve = AccessCurve(propertyName);
			curve.AddKey(keyframe);
		}

		public void AddKeyframes(float time, string propertyName, Vector3 vector3) {
			AddKeyframe(propertyName+".x", new Keyframe(time, vector3.x));		
			AddKeyframe(propertyName+".y", new Keyframe(time, vector3.y));		
			AddKeyframe(propertyName+".z", new Keyframe(time, vector3.z));		
		}

		public void AddKeyframes(float time, string propertyName, Quaternion quat) {
			// Each quaternion part is its own curve, and the clip needs all four to rebuild the
			// rotation.
			AddKeyframe(propertyName+".x", new Keyframe(time, quat.x));		
			AddKeyframe(propertyName+".y", new Keyframe(time, quat.y));		
			AddKeyframe(propertyName+".z", new Keyframe(time, quat.z));		
			AddKeyframe(propertyName+".w", new Keyframe(time, quat.w));		
		}

		// drives a single transform
		public void AddKeyframesForLocalPositionRotation(float time, Vector3 localPosition, Quaternion localRotation) {
			AddKeyframes(time, "localPosition", localPosition);
			AddKeyframes(time, "localRotation", localRotation);
		}
		
		public void AddKeyframesForTransform(float time, Transform transform) {
			this.AddKeyframes(time, "localPosition", transform.localPosition);
			this.AddKeyframes(time, "localRotation", transform.localRotation);
			this.AddKeyframes(time, "localScale", transform.localScale);
		} // AddKeyframesForTransform

		public void AddKeyframesForTransform(float time, Vector3 localPosition, Quaternion localRotation, Vector3 localScale) {
			this.AddKeyframes(time, "localPosition", localPosition);
			this.AddKeyframes(time, "localRotation", localRotation);
			this.AddKeyframes(time, "localScale", localScale);
		}

	} // AnimClipHelper

} // QUAVITO
