/*
 * Turns touch input into a human throw through eState. In Look, the first touch shows the dart and
 * moves to SetPos, where dragging aims at a point pulled back inside the board radius. Releasing
 * records the target and starts a 5 second timer. Touching the hand starts Backswing: dragging
 * down bends the forearm until it passes MinBackSwing_ForearmPitch. ForwardSwing then samples
 * upward movement and launches once the forearm returns to Launch_ForearmPitch, with speed taken
 * from the samples. Lifting the finger mid-swing, too few samples, or the timer running out in
 * SetPos all call StartThrow, which returns to Look.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class TouchPlayerController : PlayerController, InputObserver {
	protected Camera firstPersonCamera;
	
	/// <summary>
	/// Looked up lazily by tag and cached once found; it stays null while no tagged camera exists.
	/// </summary>
	private Camera FirstPersonCamera {
		get {
			if ( this.firstPersonCamera == null ) {
				var cameraObj = GameObject.FindGameObjectWithTag( "FirstPersonCamera" );
				if ( cameraObj != null ) {
					this.firstPersonCamera = cameraObj.GetComponent<Camera>( );
				}
			}
			
			return this.firstPersonCamera;
		}
	}
	
	private Collider handCollider;
	
	public Rect swingInputRect = new Rect( );
	private float minNormYMovementForSample;
	
	private float beginSwingTimeLimit;
	
	private struct SwingInputSample {
		public float timeStamp;
		public Vector2 inputPos;
	}
	
	private List<SwingInputSample> swingInputSamples;
	
	public Text debugLabel;
	
	public override void Awake( ) {
		base.Awake( );
		this.handCollider = this.hand.GetComponent<Collider>( );
		
		this.swingInputSamples = new List<SwingInputSample>( );
	}
	
	#region MonoBehaviour methods
	void Update( ) {
		// The countdown runs only while positive; StartThrow zeroes it, which stops it.
		if ( beginSwingTimeLimit > 0.0f ) {
			beginSwingTimeLimit -= Time.deltaTime;
			if ( beginSwingTimeLimit <= 0.0f && state == eState.SetPos ) {
				if ( Debug.isDebugBuild ) {
					Debug.Log( "Time limit expired for beginning backswing" );
				}
				StartThrow( );
			}
		}
	}
	#endregion
	
	#region Actions
	public override void StartThrow( ) {
		base.StartThrow( );
		
		this.beginSwingTimeLimit = 0.0f;
	}

	private void FinishedPositioningDart( ) {
		if ( this.dartboard != null ) {
			var curThrow = matchInfo.LastThrow;
			curThrow.targetNumber = this.dartboard.NumberAtPoint( this.CurrentTargetPoint );
		}
	
		this.beginSwingTimeLimit = 5.0f;
	}
	
	private bool IsInputPosHittingHand( Vector3 inputPos ) {
		var inputRay = this.FirstPersonCamera.ScreenPointToRay( inputPos );
		
		RaycastHit rayHit;
		// Tests only the hand's own collider, so other geometry in front cannot block the hit.
		var didHit = handCollider.Raycast( inputRay, out rayHit, float.PositiveInfinity );
		
		return didHit;
	}
	
	private void CalcSwingInputRect( Vector2 startingTouchPoint ) {
		this.swingInputSamples.Clear( );
	
		var rect = new Rect( );
	
		// A square, 80% of the screen width on a side, is centred on the touch horizontally and
		// has its top edge at the touch height. On a 1000 pixel wide screen with a touch at (500,
		// 600), it spans x 100 to 900 and y -200 to 600.
		rect.width = Screen.width * 0.8f;
		rect.height = rect.width;
		rect.x = startingTouchPoint.x - rect.width * 0.5f;
		rect.y = startingTouchPoint.y - rect.height;
		
		this.swingInputRect = rect;
		
		this.minNormYMovementForSample = 5.0f * ( Screen.height / 480.0f );
	}

	
	private void Swing( Vector3 inputPos, Vector3 inputMovement, out float forearmPitch ) {
		var normInputPos = new Vector2( );
		// x maps the rect's left edge to -1 and its right edge to 1. y is 0 at the starting touch
		// height and -1 at the rect's bottom, and the clamp treats any point above the start as 0.
		normInputPos.x = ( inputPos.x - this.swingInputRect.center.x ) / ( this.swingInputRect.width * 0.5f );
		normInputPos.y = ( inputPos.y - this.swingInputRect.y ) / this.swingInputRect.height - 1.0f;
		
		normInputPos.x = Mathf.Clamp( normInputPos.x, -1.0f, 1.0f );
		normInputPos.y = Mathf.Clamp( normInputPos.y, -1.0f, 0.0f );
		
		// The pitch is sin(90° × y) × 30, so y = 0 gives 0, y = -0.5 gives about -21.2 and y = -1
		// gives -30.
		var sine = Mathf.Sin( Mathf.Deg2Rad * ( 90.0f * normInputPos.y ) );
		forearmPitch = sine * -MaxBackSwing_ForearmPitch;
		
		var forearmAngles = new Vector3( DefaultForearmPitch + forearmPitch, 0.0f, 0.0f );
		forearm.transform.localRotation = Quaternion.Euler( forearmAngles );
		
		// The hand yaws up to 7 degrees either way and rolls up to 150 degrees more at the bottom
		// of the rect.
		var handYaw = normInputPos.x * 7.0f;
		var handRoll = normInputPos.y * -150.0f;
		var handAngles = new Vector3( DefaultHandPitch, handYaw, DefaultHandRoll + handRoll );
		hand.transform.localRotation = Quaternion.Euler( handAngles );
	}
	
	private void AttemptToThrowDart( ) {
		// Speed needs two samples, so a stroke with fewer restarts the throw.
		if ( this.swingInputSamples.Count < 2 ) {
			Debug.Log( "Restarting throw, only has " + this.swingInputSamples.Count + " input sample(s)" );
			this.StartThrow( );
			return;
		}
		
		var algorithmSampleRate = 5;
		
		// Speed is measured over at most the last 5 sample gaps: with 8 samples, it uses indices 2
		// and 7.
		int lastSampleIndex = Mathf.Max( this.swingInputSamples.Count - 1, 1 );
		int firstUsableSampleIndex = Mathf.Max( lastSampleIndex - algorithmSampleRate, 0 );
		
		var samplePoint0 = this.swingInputSamples[firstUsableSampleIndex];
		var samplePoint1 = this.swingInputSamples[lastSampleIndex];
		
		var deltaTime = samplePoint1.timeStamp - samplePoint0.timeStamp;
		var deltaPos = samplePoint1.inputPos.y - samplePoint0.inputPos.y;
		// Dividing by the rect height makes the speed rect heights per second, with 8.0 as the
		// ideal that maps to a dart speed of 393.
		deltaPos /= this.swingInputRect.height;
		
		var inputSpeed = deltaPos / deltaTime;
		
		var errorScale = 0.0f;
		// The closer the input is to 8.0, the less error: within 1.5 the scale is 0.05, within 2.5
		// it is 0.2, and beyond that 0.5.
		var normSpeedDev = Mathf.Abs( inputSpeed - 8.0f );
		if ( normSpeedDev <= 1.5f ) {
			errorScale = 0.05f;
		} else if ( normSpeedDev <= 2.5f ) {
			errorScale = 0.2f;
		} else {
			errorScale = 0.5f;
		}
		
		// An input speed of 10 gives error scale 0.2, a raw speed of 1.25 × 393 = 491.25, an error
		// of 98.25 × 0.2 = 19.65 and a final speed of 412.65.
		var dartSpeedScale = inputSpeed / 8.0f;
		var dartSpeed = dartSpeedScale * 393.0f;
		var dartSpeedError = (dartSpeed - 393.0f) * errorScale;
		
		var adjustedDartSpeed = 393.0f + dartSpeedError;
		
		// The direction comes from the dart's forward, which follows the arm pose set by aiming
		// and swinging.
		var launchDir = this.ActiveDart.transform.forward;
		var launchVelocity = launchDir * adjustedDartSpeed;
		var launchAngular = Vector3.right * 1.0f;
		
		this.LaunchDartWithPhysics( launchVelocity, launchAngular );
		
		
		if ( this.debugLabel != null ) {
			var msg = new StringBuilder( 1024 );
			msg.AppendFormat( "Samples Count = {0}", this.swingInputSamples.Count ); msg.AppendLine( );
			msg.AppendLine( );
			
			msg.AppendFormat( "inputSpeed = {0}", inputSpeed ); msg.AppendLine( );
			msg.AppendLine( );
			
			msg.AppendFormat( "dartSpeed = {0}", adjustedDartSpeed ); msg.AppendLine( );
			msg.AppendLine( );
			
			msg.AppendFormat( "errorScale = {0}", errorScale ); msg.AppendLine( );
			msg.AppendFormat( "errorSpeed = {0}", dartSpeedError ); msg.AppendLine( );
			msg.AppendLine( );

			this.debugLabel.text = msg.ToString( );
		}
	}
	
	private void BeginSwingTimeLimitExpired( ) {
		// Restarts only if the player is still positioning the dart.
		if ( state != eState.SetPos ) {
			return;
		}
		
		StartThrow( );
	}
	#endregion
	
	#region InputObserver methods
	/// <summary>
	/// Always claims input.
	/// </summary>
	public bool WillObserveInput( Vector3 inputPos ) {
		return true;
	}
	
	public void InputBegan( Vector3 inputPos ) {
		// Touching the hand switches to the backswing, with the swing rect anchored at that touch;
		// a touch anywhere else only re-aims.
		switch ( state ) {
		case eState.Look:
			this.state = eState.SetPos;
			this.ActiveDart.gameObject.SetActive( true );
			this.InputMoved( inputPos, Vector3.zero, 0.0f );	// this is to get the dart in the correct position
															// when the user initially touches the screen
			break;
		case eState.SetPos:
			if ( this.IsInputPosHittingHand( inputPos ) ) {
				this.state = eState.Backswing;
				this.CalcSwingInputRect( inputPos );
				return;
			}
			
			this.InputMoved( inputPos, Vector3.zero, 0.0f );	// this is to get the dart in the correct position
																// when the user initially touches the screen
			break;
		case eState.Wait:
		default:
			break;
		}
	}
	
	public void InputMoved( Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime ) {
		switch ( state ) {
		case eState.SetPos:
			// z becomes the board face's z minus the camera's z, the depth ScreenToWorldPoint uses
			// to put the point on the face's plane.
			inputPos.z = this.dartboard.FaceZPos;
			inputPos.z -= this.FirstPersonCamera.transform.position.z;
			
			var worldPointOfTouch = this.FirstPersonCamera.ScreenToWorldPoint( inputPos );
			
			// Need to offset the target point to be on the Dart to align with
			// it's approximate center of mass
			worldPointOfTouch.y += 7.0f;
			
			var pointOnDartboard = worldPointOfTouch;
			// When the point's distance from the world origin exceeds the board radius, x and y
			// are scaled by Radius over that distance, pulling the aim onto the edge.
			var offDartboardDistance = pointOnDartboard.magnitude;
			if ( offDartboardDistance > this.dartboard.Radius ) {
				pointOnDartboard.x = pointOnDartboard.x / offDartboardDistance * this.dartboard.Radius;
				pointOnDartboard.y = pointOnDartboard.y / offDartboardDistance * this.dartboard.Radius;
			}
			
			this.AimAtWorldTargetPoint( pointOnDartboard );
			break;
		
		case eState.Backswing:
			inputMovement.y = Mathf.Min( inputMovement.y, 0.0f );
			
			float forearmPitch;
			Swing( inputPos, inputMovement, out forearmPitch );
			
			// Once the pitch passes -5 degrees, the forward swing begins, and samples are cleared
			// so speed covers only the forward stroke.
			if ( forearmPitch < TouchPlayerController.MinBackSwing_ForearmPitch ) {
				this.state = eState.ForwardSwing;
				this.swingInputSamples.Clear( );
			}
			break;
			
		case eState.ForwardSwing:
			// Only moves of at least 1 unit upward are sampled; any other move clears the list, so
			// speed comes from an unbroken upward run.
			if ( inputMovement.y >= 1.0f ) {
				var curInputSample = new SwingInputSample( );
				curInputSample.timeStamp = Time.time;
				curInputSample.inputPos = inputPos;
				
				this.swingInputSamples.Add( curInputSample );
			} else {
				this.swingInputSamples.Clear( );
			}
			
			
			float newForearmPitch;
			Swing( inputPos, inputMovement, out newForearmPitch );
			
			// The pitch reaches 0 when the touch is back at or above its starting height.
			if ( newForearmPitch >= TouchPlayerController.Launch_ForearmPitch ) {
				// lock in this angle so that we don't revert at the end
				newForearmPitch = TouchPlayerController.Launch_ForearmPitch;
				var forearmAngles = new Vector3( DefaultForearmPitch + newForearmPitch, 0.0f, 0.0f );
				forearm.transform.localRotation = Quaternion.Euler( forearmAngles );
				
				this.AttemptToThrowDart( );
			}
			break;
			
		case eState.Wait:
		case eState.LaunchedDart:
		default:
			break;
		}
	}
	
	public void InputEnded( Vector3 inputPos ) {
		switch ( state ) {
		// Lifting the finger while positioning fixes the target and starts the 5 second limit for
		// starting the backswing.
		case eState.SetPos:
			this.FinishedPositioningDart( );
			break;
			
		case eState.Backswing:
		case eState.ForwardSwing:
			// Lifting the finger mid-swing abandons the swing and returns to Look.
			this.StartThrow( );
			break;
			
		case eState.Wait:
		case eState.Look:
		case eState.LaunchedDart:
		default:
			break;
		}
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
		
	}
	#endregion
	#endregion
}
