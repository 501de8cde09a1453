/*
 * Lays out the stage's active child objects along a curved row from one fractional scroll
 * position, where a whole value centres one child. Input calls (begin, move, end) drag that
 * position. On release they either select a tapped child or start a CarouselAnimation that flicks
 * or snaps to a whole position. Update advances the animation, lays out and fades the children
 * each frame, and when the animation finishes hard-selects the child under the final position and
 * fires childSelectedDelegate. inputSession and scrollAnim are the shared state, and ResetInput
 * clears both, so a new drag or selection cancels any motion in flight.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarouselStage : MonoBehaviour, InputObserver {
	[SerializeField]
	float scrollPosition;

    [SerializeField]
    float xspacing = 0.65f;
    [SerializeField]
    float radius = 0.85f;
	[SerializeField]
	float dragScaler = 1.0f;
	public bool shouldRepeatChildren = true;



	/// <summary>
	/// Set only between InputBegan and InputEnded or ResetInput; InputMoved and InputEnded ignore
	/// input while it is null.
	/// </summary>
	CarouselInputSession inputSession;



	/// <summary>
	/// Non-null while the position is animating; SelectedChild reports null during that time.
	/// </summary>
	CarouselAnimation scrollAnim;



	public delegate void CarouselBegunScrolling(CarouselStage carouselStage);
	public delegate void CarouselChildSelected(CarouselStage carouselStage, GameObject child, int itemIndex);
	public CarouselBegunScrolling begunScrollingDelegate;
	public CarouselChildSelected childSelectedDelegate;
	






	/// <summary>
	/// The animation is stepped before layout so children use this frame's value. On finish, the
	/// position snaps to the mapped index: a flick ending at 7 with 5 children becomes 2.
	/// </summary>
	void Update() {
		if (scrollAnim != null) {
			scrollAnim.Update(Time.deltaTime);
			scrollPosition = scrollAnim.Value;

			if (scrollAnim.IsFinished) {
				scrollAnim = null;

				int selectedIndex = MapScrollPosToChildIndex(scrollPosition);
				SelectChild(selectedIndex, animated:false);
			}
		}
		
		
		LayoutChildren();
	}

    public bool IsInFocus()
    {
        // Needs an Animator on this object and checks only layer 0's current state.
        return this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("stage_in_focus");
    }


	/// <summary>
	/// Rebuilt on every access from direct children that are themselves active, so all indices here
	/// count active children only.
	/// </summary>
	List<GameObject> ChildrenList {
		get {
			List<GameObject> kiddos = new List<GameObject>();
			foreach (Transform child in this.transform) {
				if (child.gameObject.activeSelf) {
					kiddos.Add(child.gameObject);
				}
			}
			return kiddos;
		}
	}

	public GameObject[] Children {
		get { return ChildrenList.ToArray(); }
	}


	void LayoutChildren() {
		GameObject[] kiddos = this.Children;
		for (int i = 0; i < kiddos.Length; i++) {
			GameObject child = kiddos[i];
			child.transform.localPosition = LocalPosForChildIndex(i, scrollPosition);

			//  fade items depending on distance from scrollPosition
			CarouselItem item = child.GetComponent<CarouselItem>();
			// Every child must carry a CarouselItem; only its canvasGroup is faded.
			if (item.canvasGroup != null) {
				float adjScrollPosition = scrollPosition;
				// When wrapping past the last child, child 0 is measured from the far side: with 5
				// children at 4.6 it is compared with -0.4, giving alpha 0.6 instead of 0.
				if (i == 0 && scrollPosition > kiddos.Length - 1) {
					adjScrollPosition = scrollPosition - kiddos.Length;
				}
				// Alpha falls linearly from 1 at the current position to 0 one slot away.
				item.canvasGroup.alpha = 1.0f - Mathf.Clamp01(Mathf.Abs(i - adjScrollPosition));
			}
		}
	}

	Vector3 LocalPosForChildIndex(int childIndex, float scrollPos) {
		int numChildren = this.Children.Length;
		if (numChildren == 0) { return Vector3.zero; }

		float diff = 0.0f;
		if (shouldRepeatChildren) {
			diff = childIndex - scrollPos;
			// numChildren/2 is integer division. With 5 children, child 0 at position 4 has diff
			// -4, which is below -2, so it becomes 1 and sits one slot to the right.
			if (diff < -numChildren/2) {
				diff += numChildren;
			}
			if (diff > numChildren/2) {
				diff -= numChildren;
			}
		} else {
			scrollPos = Mathf.Clamp(scrollPos, 0, numChildren);
			diff = childIndex - scrollPos;
		}


		//	cheesy test to round off the ends of the carosel somewhat
		float rad = Mathf.Abs(diff); 
		// Depth follows cos(|diff|/1.5 × 180°): diff 0 gives z = -radius, diff 0.75 gives 0, and
		// from 1.5 slots on it stays at +radius.
		rad /= 1.5f; 
        rad = Mathf.Clamp(rad, -1, 1);
		float radEnd = Mathf.Cos(rad * Mathf.Deg2Rad * 180);

        return new Vector3 {
            x = diff * xspacing,
            y = 0,
            z = radEnd * -radius
        };
	}

	void AnimateToScrollPosition(float newPos) {
		// A repeated request for the same target leaves the running animation alone instead of
		// restarting its 0.4 s timing.
		if (scrollAnim != null && scrollAnim.finishValue == newPos) {
            return;
        }

		ResetInput();
		scrollAnim = new CarouselAnimation(scrollPosition, newPos, 0.4f);
		scrollAnim.easeOutOnly = false;

		if (begunScrollingDelegate != null) {
			begunScrollingDelegate(this);
		}
	}

	int MapScrollPosToChildIndex(float newPos) {
		int numChildren = this.Children.Length;
		if (numChildren == 0) { return 0; }

        // Rounds, then wraps or clamps; with 5 children, -0.6 rounds to -1 and wraps to 4.
        int childIndex = Mathf.RoundToInt(newPos);
		if (shouldRepeatChildren) {
			childIndex = (int)Mathf.Repeat(childIndex, numChildren);
		} else {
			childIndex = Mathf.Clamp(childIndex, 0, numChildren - 1);
		}
        return childIndex;
	}

	/// <summary>
	/// Returns the signed offset that reaches the child by the shorter way round, measured from the
	/// scrollPosition field. With 5 children at 4 and target 0, going straight gives -4 and going
	/// round gives +1, so +1 is returned; ties take the wrap-around path.
	/// </summary>
	float ShortestDistanceToChildIndex(int childIndex, float startingPos) {
		int numChildren = this.Children.Length;

		// A stage that does not repeat its children has no wrap-around path.
		if (!shouldRepeatChildren) {
			return childIndex - scrollPosition;
		}

		float  distSimple;
		float distRepeat;
		if (childIndex > scrollPosition) {
			distSimple = (childIndex - numChildren) - scrollPosition;
			distRepeat = (childIndex - scrollPosition);
		} else {
			distSimple = (childIndex - scrollPosition);
			distRepeat = (childIndex + numChildren - scrollPosition);
		}
		if (Mathf.Abs(distSimple) < Mathf.Abs(distRepeat)) {
			return distSimple;
		} else {
			return distRepeat;
		}
	}

	/// <summary>
	/// Animated selection only starts the motion; childSelectedDelegate fires later, when Update
	/// sees the animation finish. A non-animated selection cancels input and animation, sets the
	/// position exactly and reports at once.
	/// </summary>
	public void SelectChild(int childIndex, bool animated) {
		GameObject[] kiddos = this.Children;
		if (childIndex >= kiddos.Length) { return; }

		if (animated) {
			float newScrollPos = scrollPosition + ShortestDistanceToChildIndex(childIndex, scrollPosition);
			AnimateToScrollPosition(newScrollPos);
		} else {
			//	hard select it
			ResetInput();
			scrollPosition = childIndex;
			if (childSelectedDelegate != null) {
				GameObject child = kiddos[childIndex];
				childSelectedDelegate(this, child, childIndex);
			}
		}
	}
    public void SelectChild(GameObject child, bool animated) {
		// Only active direct children are found; any other object is ignored.
		int index = this.ChildrenList.IndexOf(child);
		if (index >= 0) {
	        SelectChild(index, animated);
		}
    }

    public GameObject GetChildMatching(System.Predicate<GameObject> predicate)
    {
        foreach (GameObject child in this.Children)
        {
            if (predicate(child))
            {
                return child;
            }
        }
        return null;
    }

	/// <summary>
	/// Picks the lowest matching index, not the one nearest the current position.
	/// </summary>
	public void SelectChildByFunction(System.Func<GameObject, int, bool> validate, bool animated) {
		GameObject[] kiddos = this.Children;
		for (int i=0; i<kiddos.Length; i++) {
			if (validate(kiddos[i], i)) {
				SelectChild(i, animated);
				return;
			}
		}
	}

	public void SelectNearestChildByFunction(System.Func<GameObject, int, bool> validate, bool animated) {
		GameObject[] kiddos = this.Children;
		if (kiddos.Length == 0) { return; }

		// Two cursors walk outward from the position, and the right side is tested first each
		// round. At 2.4, child 3 is therefore tried before child 2.
		int left = Mathf.Min(Mathf.FloorToInt(scrollPosition), kiddos.Length - 1);
		int right = Mathf.Max(Mathf.CeilToInt(scrollPosition), 0);
		while (left >= 0 || right < kiddos.Length) {
			if (right < kiddos.Length) {
				if (validate(kiddos[right], right)) {
					SelectChild(right, animated);
					return;
				} else {
					right++;
				}
			}
			if (left >= 0) {
				if (validate(kiddos[left], left)) {
					SelectChild(left, animated);
					return;
				} else {
					left--;
				}
			}
		}
	}




	public void SelectPrevChildAnimated() {
		// Steps from the rounded position without wrapping; layout and index mapping handle
		// positions past the ends.
		float prevIndexF = Mathf.Round(scrollPosition) - 1;
		AnimateToScrollPosition(prevIndexF);
	}
	public void SelectNextChildAnimated() {
		float nextIndexF = Mathf.Round(scrollPosition) + 1;
		AnimateToScrollPosition(nextIndexF);
	}

	public GameObject SelectedChild {
        get {
    		GameObject[] kiddos = this.Children;
    		if (kiddos.Length == 0) { 
    			return null; 
    		}

    		// Reports nothing while animating. During a drag it returns the child nearest the
    		// position.
    		if (scrollAnim != null) {
    			return null;
    		}
    		
    		int selectedIndex = MapScrollPosToChildIndex(scrollPosition);
    		return kiddos[selectedIndex];
        }
	}






    /// <summary>
    /// A stopped animation leaves the position where it was and fires no selection.
    /// </summary>
    void ResetInput() {
		inputSession = null;
		scrollAnim = null;
    }

	bool isInputPosHittingCarousel(Vector3 inputPos) {
		Ray inputRay = Camera.main.ScreenPointToRay(inputPos);
		RaycastHit hit;
		// Only the nearest hit is checked; any collider anywhere under this transform counts.
		if (Physics.Raycast(inputRay, out hit)){
			if (hit.collider.transform.IsChildOf(this.transform)) { return true; }
		}
		return false;
	}
	bool IsInputPosHittingChild(Vector3 inputPos, out int hitChildIndex) {
		hitChildIndex = -1;
		Ray inputRay = Camera.main.ScreenPointToRay(inputPos);
		// All hits are searched, and only a collider on an active direct child matches. RaycastAll
		// results are not sorted by distance.
		RaycastHit[] hits = Physics.RaycastAll(inputRay);

		List<GameObject> kiddos = ChildrenList;
		foreach (RaycastHit hit in hits){
			int index = kiddos.IndexOf(hit.collider.gameObject);
			if (index >= 0) {
				hitChildIndex = index;
				return true;
			}
		}
		return false;
	}


	public bool WillObserveInput (Vector3 inputPos) {
		return isInputPosHittingCarousel(inputPos);
	}

    float InputScale() {
        float base_scale = 0.0018f;
        // Scales with screen width: at 800 px a 100 px drag moves 0.18 slots, and at 1600 px it
        // moves 0.09.
        float scale = base_scale / (Screen.width / 800f); //	this seems to roughly match how the normalised screens work
		scale *= dragScaler;

		return scale;
    }

	public void InputBegan(Vector3 inputPos) {
        // Touching stops any running animation where it is.
        ResetInput();

		inputSession = new CarouselInputSession();
		inputSession.InputBegan(inputPos);

		if (begunScrollingDelegate != null) {
			begunScrollingDelegate(this);
		}
	}

	public void InputMoved(Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime) {
		if (inputSession == null) { return; }

        inputSession.InputMoved(inputPos, inputMovement);


		// The sign is inverted so the row follows the finger.
		scrollPosition += inputMovement.x * -InputScale();
	}

	public void InputEnded(Vector3 inputPos) {
		if (inputSession == null) { return; }

		inputSession.InputEnded(inputPos);
		float totalMovement = inputSession.totalXMovement * InputScale();
		float inputXVel = inputSession.InputXVel * -InputScale();

		//	reset the session
		inputSession = null;

		//	was this a selection?
		int hitChildIndex;
		// Under 0.1 slots of travel counts as a tap, about 55 px on an 800 px wide screen.
		if (totalMovement < 0.1f && IsInputPosHittingChild(inputPos, out hitChildIndex)) {
			SelectChild(hitChildIndex, animated:true);
			return;
		}

		if (Mathf.Abs(inputXVel) >= 0.5f) {
			//	has velocity - flick the scroll pos for a while
			//	scale the velocity
			float scale = 30;
			// Duration is speed/30 with a 0.25 s floor. A velocity of 15 lasts 0.5 s and travels
			// 15 × 0.5 × 0.5 = 3.75, rounded to 4.
			float animDuration = Mathf.Abs(inputXVel) / scale;
			animDuration = Mathf.Max(0.25f, animDuration);

			float newPos = scrollPosition;
			newPos += (inputXVel * animDuration * 0.5f);
			newPos = Mathf.Round(newPos);

			scrollAnim = new CarouselAnimation(scrollPosition, newPos, animDuration);
			scrollAnim.easeOutOnly = true;
		} else {
			//	no velocity, just snap to the closest item
			scrollAnim = new CarouselAnimation(scrollPosition, Mathf.Round(scrollPosition), 0.1f);
			scrollAnim.easeOutOnly = true;
		}
	}

	public void TouchCancelled () {
		ResetInput();
	}

	public void TouchStationary () {

	}



	public void tvOS_PadClickDown () {

	}

	public void tvOS_PadClick () {

	}

	public void tvOS_PadClickUp () {

	}

    public void AnimControllerEvent_InFocus() {
        if (animController_inFocus_delegate != null) {
            animController_inFocus_delegate(this);
        }
    }

    public void AnimControllerEvent_OutOfView() {
        if (animController_outOfView_delegate != null) {
            animController_outOfView_delegate(this);
        }
    }

    /// <summary>
    /// Invoked by AnimControllerEvent_InFocus and AnimControllerEvent_OutOfView when set.
    /// </summary>
    public System.Action<CarouselStage> animController_inFocus_delegate;
    public System.Action<CarouselStage> animController_outOfView_delegate;
}
