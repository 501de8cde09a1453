/*
 * Routes one pointer's input to a single observer per session. When a touch begins away from UI,
 * observers are asked in list order, and the first that accepts receives that session's moves,
 * stationary frames, end or cancel. Update processes only touch input; the mouse and tvOS pad
 * methods are not called anywhere here. IsObserverInFocus tells an observer whether it owns the
 * current session or would win a new one at a given position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public interface InputObserver {
	bool WillObserveInput(Vector3 inputPosition);
	void InputBegan(Vector3 inputPosition);
	void InputMoved(Vector3 inputPosition, Vector3 deltaPosition, float deltaTime);
	void InputEnded(Vector3 inputPosition);
	void TouchCancelled();
	void TouchStationary();
	void tvOS_PadClickDown();
	void tvOS_PadClick();
	void tvOS_PadClickUp();
}

public class InputController : MonoBehaviour {
	
	/// <summary>
	/// Earlier entries get first refusal. Every entry must implement InputObserver: Awake only logs
	/// the ones that don't, and the typed foreach in FindObserverForInputSessionAtPosition would
	/// throw InvalidCastException on them.
	/// </summary>
	public List<MonoBehaviour> orderedInputObservers = new List<MonoBehaviour>();
	private InputObserver currentObserver;
	private Vector3 prevMousePos;
	private Vector2 prevTouchPos;

	void Awake()
	{
		foreach (MonoBehaviour observer in orderedInputObservers) {
			var inputObserver = observer as InputObserver;
			if(inputObserver == null)
				Debug.LogError("script "+observer+" doesn't implement InputObserver interface");
		}
	}

	void Update()
	{
		ProcessTouchInput();
	}
		
	void ProcessMouseInput ()
	{
		var inputPos = Input.mousePosition;
		
		if (Input.GetMouseButtonDown(0)) {
			currentObserver = null;
			prevMousePos = inputPos;

			// currentObserver is already cleared at this point, so a press on UI also drops any
			// earlier session without calling InputEnded.
			if (EventSystem.current.currentSelectedGameObject != null || EventSystem.current.IsPointerOverGameObject()) {
				// ignore clicks on UI items
				return;
			}
		
			// look for an observer of this input
			currentObserver = FindObserverForInputSessionAtPosition(inputPos);
			if (currentObserver!=null) {
				currentObserver.InputBegan(inputPos);
			}
		}
		else if (currentObserver!=null) {
			if (Input.GetMouseButton(0)) {
				// Mouse moves pass a deltaTime of 0, unlike touch moves.
				currentObserver.InputMoved(inputPos, inputPos - prevMousePos, 0);
			}
			else if (Input.GetMouseButtonUp(0)) {
				currentObserver.InputEnded(inputPos);
				currentObserver = null;
			}
		}
		
		// Recorded every frame, even with no observer, so each delta measures one frame's
		// movement.
		prevMousePos = inputPos;
	}
	
	void ProcessTouchInput ()
	{
		if (Input.touchCount <= 0) {
			return;
		}
		
		// Only the first touch is followed; any other fingers are ignored.
		var touch = Input.GetTouch(0);
		
		if(touch.phase == TouchPhase.Began)
		{				
			currentObserver = null;
			prevTouchPos = touch.position;

			if (EventSystem.current.currentSelectedGameObject != null || EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
				// ignore clicks on UI items
				return;
			}

			currentObserver = FindObserverForInputSessionAtPosition(touch.position);
			
			if(currentObserver!=null){
				prevTouchPos = touch.position;
				currentObserver.InputBegan(touch.position);
			}
		}
		else if(currentObserver!=null)
		{
			switch(touch.phase)
			{
				case TouchPhase.Began:
					break;
				case TouchPhase.Moved:
					// The delta comes from the position recorded at the end of the previous frame,
					// so (100,200) followed by (110,205) gives (10,5).
					currentObserver.InputMoved (touch.position, touch.position - prevTouchPos, touch.deltaTime);
					break;
				case TouchPhase.Ended:
					currentObserver.InputEnded(touch.position);
					// Clearing the observer ends the session, so the next Began starts a fresh
					// search.
					currentObserver = null;
					break;
				case TouchPhase.Canceled:
					currentObserver.TouchCancelled();
					currentObserver = null;
					break;
				case TouchPhase.Stationary:
					currentObserver.TouchStationary();
					break;
				default:
					break;
			}
		}

		// record the latest touch position so we can get the speed of the drag
		prevTouchPos = touch.position;
	}

	void ProcessTVOSPadClickInput()
	{
		if (Input.touchCount <= 0) {
			return;
		}
		
		var touch = Input.GetTouch(0);
	
		if (EventSystem.current.currentSelectedGameObject != null || EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
			// ignore clicks on UI items
			return;
		}

		// Observers are queried at Vector3.zero rather than at the touch, so pad clicks go to the
		// first observer that accepts the origin.
		var observer = FindObserverForInputSessionAtPosition(Vector3.zero);
		if (observer == null)
			return;

		// Down, held and up are checked in that order, so each frame delivers at most one of the
		// three calls.
		if (Input.GetButtonDown ("tvOS Pad Click"))
			observer.tvOS_PadClickDown ();
		else if (Input.GetButton ("tvOS Pad Click"))
			observer.tvOS_PadClick ();
		else if (Input.GetButtonUp ("tvOS Pad Click"))
			observer.tvOS_PadClickUp ();
	}
	
	InputObserver FindObserverForInputSessionAtPosition (Vector3 inputPos)
	{
		foreach (InputObserver observer in orderedInputObservers) {
			if (observer.WillObserveInput(inputPos))
				return observer;
		}
		return null;
	}

	public bool IsObserverInFocus(InputObserver observer, Vector3 inputPos)
	{
		// While a session is active, only its owner is in focus, whatever inputPos is. Otherwise
		// focus goes to whichever observer would take a new session at inputPos.
		if (currentObserver != null)
			return observer == currentObserver;
		else if (FindObserverForInputSessionAtPosition (inputPos) == observer)
			return true;
		return false;
	}
}
