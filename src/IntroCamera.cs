/*
 * Plays an intro animation that a tap or tvOS pad click can skip. Both the animation's end event
 * and a skip run OnAnimationFinished, which fires the completion delegate and disables the
 * animator. It claims input only while the animator is active and enabled.
 */
using UnityEngine;

public class IntroCamera : MonoBehaviour, InputObserver {
	public delegate void IntroDelegate( );
	
	private Animator animator;
	private float lifeTime;
	private IntroDelegate introFinished;
	
	// MonoBehaviour methods
	void Awake( ) {
		animator = GetComponent<Animator>( );
	}
	
	void Update( ) {
		this.lifeTime += Time.deltaTime;
	}
	
	
	// Public methods
	public void SetIntroFinishedDelegate( IntroDelegate completion ) {
		this.introFinished = completion;
	}
	
	// Animator Callbacks
	private void OnAnimationFinished( ) {
		if ( this.introFinished != null ) {
			this.introFinished( );
			// Clearing the delegate means it fires at most once, even if a skip and the
			// animation's end event both arrive.
			this.introFinished = null;
		}
		// Once the animator is disabled, WillObserveInput returns false and this object stops
		// claiming input.
		animator.enabled = false;
	}
	
	
	// InputObserver methods
	public bool WillObserveInput( Vector3 inputPos ) {
		
		return this.animator.isActiveAndEnabled;
	}
	
	public void InputBegan( Vector3 inputPos ) {
		
	}
	
	public void InputMoved( Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime ) {
		
	}
	
	public void InputEnded( Vector3 inputPos ) {		
		this.ProcessFire( );
	}
	
	public void TouchCancelled( ) {
		
	}
	
	public void TouchStationary( ) {
		
	}
	
	#region tvOS
	public void tvOS_PadClickDown( ) {
	}
	
	public void tvOS_PadClick( ) {
	}
	
	public void tvOS_PadClickUp( ) {
		this.ProcessFire( );
	}
	#endregion
	
	#region Private Methods
	private void ProcessFire( ) {
		// lifeTime grows in Update, so skips in the first second after the object starts updating
		// are ignored.
		if ( this.lifeTime > 1.0f ) {
			this.OnAnimationFinished( );
		}
	}
	#endregion
}
