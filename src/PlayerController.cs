/*
 * Base for human and CPU players. It holds the profile, the match record, the arm bones and the
 * darts, and it tracks an eState through each throw. Match events NewMatch, NewSet, NewLeg,
 * NewTurn and NewThrow reset state to Wait and append to matchInfo, so they must come in that
 * nesting order. NewThrow picks the active dart that StartThrow, the launch methods and
 * FinishThrow then use. FinishThrow clears that dart, so each later throw needs NewThrow again.
 */
using UnityEngine;
using System.Collections.Generic;
using static Bullsi;

public class PlayerController : MonoBehaviour {
	#region Constants
	/// <summary>
	/// Distance from the oche used by the throwing code; it shares units with the dartboard and the
	/// dart speed of 393 in TouchPlayerController.
	/// </summary>
	public const float OcheDistance = 236.855f;
	
	/// <summary>
	/// Rest pose angles in degrees that ResetArmGeom applies to the arm bones.
	/// </summary>
	public const float DefaultUpperarmPitch = 0.0f;
	public const float DefaultForearmPitch = 0.0f;
	public const float DefaultHandPitch = -12.0f;
	public const float DefaultHandRoll = 45.0f;
	
	/// <summary>
	/// Forearm pitches in degrees, where more negative means a deeper backswing;
	/// TouchPlayerController leaves its backswing once the pitch drops below Min and uses the size
	/// of Max to scale its swing.
	/// </summary>
	public const float MinBackSwing_ForearmPitch = -5.0f;
	public const float MaxBackSwing_ForearmPitch = -30.0f;
	
	/// <summary>
	/// Forearm pitch at which a touch swing launches the dart.
	/// </summary>
	public const float Launch_ForearmPitch = 0.0f;
	#endregion
	
	public enum eState {
		Wait, Look, SetPos, Backswing, ForwardSwing, LaunchedDart	
	}

	public static PlayerController CreateInstance( Profile profile ) {
		GameObject playerObj;
		// A CPUProfile loads the CPU prefab and hands the profile to its AI; any other profile
		// gets the touch prefab. Both prefabs need a PlayerController subclass on their root.
		if ( profile is CPUProfile ) {
			playerObj = GameObject.Instantiate( Resources.Load<GameObject>( "Prefabs/CPU Player" ) );
			
			var cpuAi = playerObj.GetComponent<CPUPlayerAI>( );
			cpuAi.cpuProfile = profile as CPUProfile;
		} else {
			playerObj = GameObject.Instantiate( Resources.Load<GameObject>( "Prefabs/Touch Player" ) );
		}
		
		playerObj.name = profile.fullName;
		
		var ctrler = playerObj.GetComponent<PlayerController>( );
		ctrler.profile = profile;
		// Runs before this component's Start, which later reparents these darts to the player and
		// hides them.
		ctrler.CreateDarts( profile.darts );
		
		return ctrler;
	}
		
	public Profile profile;
	public eState state = eState.Wait;
	
	protected DartboardController dartboard;
	
	public GameObject upperarm;
	public GameObject forearm;
	public GameObject hand;
	
	private Vector3 curTargetPoint;
	
	public Dart[] darts;
	private Dart activeDart;
	
	public PlayerMatchInfo matchInfo;
	
	public virtual void Awake( ) {
		// A GameObject tagged Dartboard with a DartboardController must exist when the player
		// wakes.
		dartboard = GameObject.FindGameObjectWithTag( "Dartboard" ).GetComponent<DartboardController>( );
	}
	
	public virtual void Start( ) {
		foreach ( var dart in this.darts ) {
			dart.transform.parent = transform;
			dart.gameObject.SetActive( false );
		}
	}
	
	#region Match Events
	public void NewMatch( PlayerMatchInfo newMatchInfo ) {
		this.matchInfo = newMatchInfo;
	}
	
	public void NewSet( ) {
		this.state = eState.Wait;
		
		this.matchInfo.AddSet( );
	}

	public void NewLeg( PlayerLegInfo legInfo ) {
		this.state = eState.Wait;
		
		// Needs matchInfo.LastSet, so NewSet must have run for this match.
		matchInfo.LastSet.AddLeg( legInfo );
	}
	
	public void NewTurn( GameRules rules ) {
		this.state = eState.Wait;
		
		matchInfo.LastLeg.AddTurn( rules );
	}
	
	public void NewThrow( ) {
		this.state = eState.Wait;
		
		matchInfo.LastTurn.AddThrow( );
		
		// The throw just added has no number hit yet, so the count is this dart's index; darts has
		// exactly three entries, so a fourth throw in a turn goes out of range.
		this.activeDart = this.darts[ MatchStats.TotalDartsThrown( matchInfo.LastTurn ) ];
		this.activeDart.gameObject.SetActive( true );
	}
	
	public virtual void StartThrow( ) {
		this.state = eState.Look;
		
		this.ResetArmGeom( );
		
		activeDart.InitForThrow( this.dartboard );
		
		// With worldPositionStays false the dart keeps its local values, so the next line places
		// it 0.15 units along the hand's local z.
		activeDart.transform.SetParent( hand.transform, false );
		activeDart.transform.localPosition = new Vector3( 0, 0, 0.15f );
		
		// Stays hidden until the touch player's first touch or the CPU's StartThrow shows it.
		activeDart.gameObject.SetActive( false );
	}
	
	public void LaunchDart( Vector3 targetPoint, Vector3 errorOffset ) {
		// Detaching from the arm keeps the flight from following later arm movement.
		activeDart.transform.parent = transform.parent;
		activeDart.LaunchWithAnimation( targetPoint, errorOffset );
		
		this.state = eState.LaunchedDart;
		
		if ( this.dartboard != null ) {
			var curThrow = matchInfo.LastThrow;
			// Records the number under the aimed point, before any error is applied, as this
			// throw's target.
			curThrow.targetNumber = this.dartboard.NumberAtPoint( targetPoint );
		}
	}
	
	public void LaunchDartWithPhysics( Vector3 velocity, Vector3 angularVel ) {
		this.activeDart.transform.parent = transform.parent;
		this.activeDart.LaunchWithPhysics( velocity, angularVel );
		
		this.state = eState.LaunchedDart;
		
		if ( this.dartboard != null ) {
			var curThrow = matchInfo.LastThrow;			
			// A physics launch has no target argument, so the point last set by
			// AimAtWorldTargetPoint is recorded.
			curThrow.targetNumber = this.dartboard.NumberAtPoint( this.CurrentTargetPoint );
		}
	}
	
	public void ThrowTimeLimitExpired( ) {
		this.ActiveDart.gameObject.SetActive( false );
	}
	
	public virtual void FinishThrow( ) {
		this.state = eState.Wait;
		// Clearing the dart means a later StartThrow without a new NewThrow has no dart to use.
		this.activeDart = null;
	}
	
	public void CollectDartsFromDartboard( ) {
		foreach ( var dart in this.darts ) {
			dart.transform.parent = transform;
			dart.gameObject.SetActive( false );
		}
	}
	#endregion
	
	public void CreateDarts( DartConfig[] configs ) {
		var newDarts = new List<Dart>( );
		// Configs are used in turn by index modulo: with two configs, darts 0, 1 and 2 use configs
		// 0, 1 and 0. An empty array makes the modulo throw.
		for ( int i = 0; i < MatchScorer.TotalTurnDarts; ++i ) {
			var newDart = Dart.CreateInstance( ).GetComponent<Dart>( );
			newDart.ConfigureDartForThrowingWithComponents( configs[ i % configs.Length] ) ;
			
			// The hash code keeps dart names from different players apart.
			newDart.name = "Dart " + this.GetHashCode( ) + "-" + i;
			
			newDarts.Add( newDart );
		}
		
		this.darts = newDarts.ToArray( );
	}
	
	public Dart ActiveDart {
		get { return this.activeDart; }
	}
	
	private void ResetArmGeom ( ) {
		var bendAngles = new Vector3( DefaultUpperarmPitch, 0.0f, 0.0f );
		this.upperarm.transform.localRotation = Quaternion.Euler( bendAngles );
		
		bendAngles = new Vector3( DefaultForearmPitch, 0.0f, 0.0f );
		this.forearm.transform.localRotation = Quaternion.Euler( bendAngles );

		bendAngles = new Vector3( DefaultHandPitch, 0.0f, DefaultHandRoll );
		this.hand.transform.localRotation = Quaternion.Euler( bendAngles );
	}
	
	public void AimAtWorldTargetPoint( Vector3 targetPoint ) {
		ResetArmGeom( );
		
		// The bones are reset first so the aim does not build on the last pose, and then the upper
		// arm is pointed from the player's position toward the target.
		var normTargetPoint = Vector3.Normalize( targetPoint - transform.position );
		this.upperarm.transform.forward = normTargetPoint;
		
		this.curTargetPoint = targetPoint;
	}
	
	public Vector3 CurrentTargetPoint {
		get { return this.curTargetPoint; }
	}
	
	public virtual void OnDrawGizmos( ) {
		// Drawing is skipped while any bone is unassigned.
		if ( upperarm == null || forearm == null || hand == null ) {
			return;
		}
		
		var sphereSize = 1.0f;
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine( upperarm.transform.position, forearm.transform.position );
		Gizmos.DrawLine( forearm.transform.position, hand.transform.position );
		
		Gizmos.DrawSphere( upperarm.transform.position, sphereSize );
		Gizmos.DrawSphere( forearm.transform.position, sphereSize );
		Gizmos.DrawSphere( hand.transform.position, sphereSize );
		
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere( this.curTargetPoint, 0.25f );
	}
}
