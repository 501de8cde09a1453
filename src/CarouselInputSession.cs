using UnityEngine;

/// <summary>
/// One touch on a carousel, from down to up: how far it went along x (in pixels, either way) and
/// how fast it was moving along x when it was let go (pixels a second).
/// </summary>
public class CarouselInputSession {
	// A finger held still this long before release has no velocity left.
	const float StillTime = 0.1f;

	public float totalXMovement;
	public float InputXVel;

	float lastMoveTime;

	public void InputBegan(Vector3 inputPos) {
		totalXMovement = 0;
		InputXVel = 0;
		lastMoveTime = Time.realtimeSinceStartup;
	}

	public void InputMoved(Vector3 inputPos, Vector3 inputMovement) {
		totalXMovement += Mathf.Abs(inputMovement.x);

		float now = Time.realtimeSinceStartup;
		float dt = now - lastMoveTime;
		lastMoveTime = now;
		if (dt > 0) {
			// Half of the newest sample, half of what came before, to smooth out uneven touches
			InputXVel = (InputXVel + inputMovement.x / dt) * 0.5f;
		}
	}

	public void InputEnded(Vector3 inputPos) {
		if (Time.realtimeSinceStartup - lastMoveTime > StillTime) {
			InputXVel = 0;
		}
	}
}
