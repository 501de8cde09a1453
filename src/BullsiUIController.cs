/*
 * Shows and hides a UI panel, either by playing its show or hide animation clip or by jumping
 * straight to the clip's last frame, and reports whether the panel counts as shown. Awake caches
 * the Animation and CanvasGroup that every other method reads, so it must run before any of them.
 * The four public show and hide methods all pass into two private ones, which choose animated or
 * instant playback and then send OnShow or OnHide to the object's components. As an input observer
 * it only decides whether to claim input, and every input callback is empty.
 */
using UnityEngine;

public class BullsiUIController : MonoBehaviour, InputObserver {
	public AnimationClip showAnimation;
	public AnimationClip hideAnimation;
	public GameObject defaultButton;
	
	protected Animation animation_;
	private CanvasGroup canvasGroup;
	
	public virtual void Awake() {
		animation_ = GetComponent<Animation>();
		canvasGroup = GetComponent<CanvasGroup>();
	}
	
	/// <summary>
	/// An active panel counts as shown while its show clip plays and hidden while its hide clip
	/// plays. Otherwise canvas alpha decides: 0.1 or more is shown, so a panel resting at 0.05 is
	/// hidden.
	/// </summary>
	public bool isShowing() {
		if (!gameObject.activeSelf) {
			return false;
		} 
		
		if (animation_.IsPlaying(showAnimation.name)) {
			return true;
		}
		
		if (animation_.IsPlaying(hideAnimation.name)) {
			return false;
		}
	
		return (canvasGroup.alpha >= 0.1f);
	}
	
	public void Show() {
		Show(false);
	}
	
	public void ShowAnimated() {
		Show(true);
	}
	
	public void Hide() {
		Hide(false);
	}
	
	public void HideAnimated() {
		Hide(true);
	}
	
	#region PrivateMethods
	void Show(bool Animated) {
		// At time scale zero an animation would not advance, so the call is forced onto the
		// instant path.
		if (Time.timeScale == 0)
			Animated = false;
		
		// Activating an inactive object always goes on. An active panel that is idle and fully
		// opaque returns early and does not send OnShow again.
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		} else if (!animation_.isPlaying && canvasGroup.alpha >= 1.0f) {
			return;
		}
		
		if (Animated) {
			if (animation_.IsPlaying(showAnimation.name)) {
				return;
			}
		
			animation_.Play(showAnimation.name, PlayMode.StopAll);
		}
		else {
			animation_.Stop();
			// Sampling at the clip's length applies its final frame at once, which leaves the
			// panel in its fully shown pose.
			showAnimation.SampleAnimation(gameObject, showAnimation.length);
		}
		
		gameObject.SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
	}
	
	void Hide(bool Animated) {
		if (Time.timeScale == 0)
			Animated = false;
		
		if (!gameObject.activeSelf) {
			return;
		} else if (!animation_.isPlaying && canvasGroup.alpha <= 0.0f) {
			return;
		}
		
		if (Animated) {
			if (animation_.IsPlaying(hideAnimation.name)) {
				return;
			}
		
			animation_.Play(hideAnimation.name, PlayMode.StopAll);
		}
		else {
			animation_.Stop();
			hideAnimation.SampleAnimation(gameObject, hideAnimation.length);
		}
		
		// OnHide is sent as soon as the hide clip starts or is sampled, and the object stays
		// active afterwards.
		gameObject.SendMessage("OnHide", SendMessageOptions.DontRequireReceiver);
	}
	#endregion
	
	#region InputObserver
	public bool WillObserveInput(Vector3 inputPos) {
		if (canvasGroup != null) {
			// if the UI is off then we don't observe it's input
			if (!gameObject.activeSelf) {
				return false;
			}
			// With a CanvasGroup, an active panel claims input only while it is interactable.
			return canvasGroup.interactable;
		} else {
			// Without a CanvasGroup, whether the object is active is all that decides.
			return gameObject.activeSelf;
		}
	}
	public void InputBegan(Vector3 inputPos) {}
	public void InputMoved(Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime) {}
	public void InputEnded(Vector3 inputPos) {}
	public void TouchCancelled() {}
	public void TouchStationary() {}
	public void tvOS_PadClickDown() {}
	public void tvOS_PadClick() {}
	public void tvOS_PadClickUp() {}
	#endregion
}
