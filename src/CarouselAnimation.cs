using UnityEngine;

/// <summary>
/// Eases a value from one number to another over a duration: in and out, or out only when the
/// motion already has speed (a flick or a release).
/// </summary>
public class CarouselAnimation {
	float startValue;
	public float finishValue;
	float duration;
	float elapsed;

	public bool easeOutOnly;

	public CarouselAnimation(float from, float to, float duration) {
		startValue = from;
		finishValue = to;
		this.duration = duration;
	}

	public void Update(float dt) {
		elapsed += dt;
	}

	public float Value {
		get {
			float t = (duration > 0) ? Mathf.Clamp01(elapsed / duration) : 1.0f;
			float eased;
			if (easeOutOnly) {
				eased = 1.0f - (1.0f - t) * (1.0f - t);
			} else {
				eased = t * t * (3.0f - 2.0f * t);
			}
			return startValue + (finishValue - startValue) * eased;
		}
	}

	public bool IsFinished {
		get { return elapsed >= duration; }
	}
}
