/*
 * Drives a computer player's throw. StartThrow asks the CPUPlayerAI for a target number and a
 * point from the current leg and turn, aims the arm at that point and stores a shot error offset.
 * Timed Invoke calls and animator triggers then step through the back swing and the forward swing.
 * The ForwardSwingAnimFinished animation event launches the dart at the stored target plus that
 * error. Gizmos draw the profile's hit and miss radii around the target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using static Bullsi;

public class CPUPlayerController : PlayerController {
	public CPUProfile cpuProfile {
		// The as-cast yields null when the profile is not a CPUProfile, which OnDrawGizmos checks
		// before using it.
		get { return this.profile as CPUProfile; }
	}
	
	private CPUPlayerAI ai;
	private Animator animator;
	/// <summary>
	/// Set in StartThrow and read in ForwardSwingAnimFinished, so each launch uses the error chosen
	/// for that throw.
	/// </summary>
	private Vector3 targetError;
	
	public Text debugLabel;
	
	public override void Awake( ) {
		base.Awake( );
		this.ai = GetComponent<CPUPlayerAI>( );
		this.animator = GetComponent<Animator>( );
	}
	
	public override void StartThrow( ) {
		base.StartThrow( );
		
		// base.StartThrow hides the dart after parenting it to the hand; a CPU player has no
		// positioning step, so the dart is shown at once.
		this.ActiveDart.gameObject.SetActive( true );
		
		this.state = eState.ForwardSwing;
		
		var targetNum = this.ai.CalcTargetNumber( this.matchInfo.LastLeg );
		var targetPoint = this.ai.CalcTargetPointForNumber( targetNum, this.matchInfo.LastTurn );
		
		this.AimAtWorldTargetPoint( targetPoint );
		this.targetError = this.ai.CalcShotErrorOffset( this.matchInfo );
		
		// Invoke looks the method up by its string name, so renaming BackSwing or ForwardSwing
		// breaks the sequence without a compile error.
		Invoke( "BackSwing", 0.1f );
	}
	
	public override void FinishThrow( ) {
		base.FinishThrow( );
	}
	
	#region Animation Events
	private void BackSwing( ) {
		this.animator.SetTrigger( "BackSwing" );
	}
	
	public void BackSwingAnimFinished( ) {
		// A random pause of 0 to 0.05 seconds before the forward swing.
		var delay = UnityEngine.Random.Range( 0.0f, 0.05f );
		
		Invoke( "ForwardSwing", delay );
	}
	
	private void ForwardSwing( ) {
		animator.SetTrigger( "ForwardSwing" );
	}
	
	public void ForwardSwingAnimFinished( ) {
		this.LaunchDart( this.CurrentTargetPoint, this.targetError );
	}
	#endregion

	public override void OnDrawGizmos( ) {	
		base.OnDrawGizmos( );
		
		if ( cpuProfile == null ) {
			return;
		}
		
		// A z scale of 0 flattens the spheres into discs, and the translation draws them 2 units
		// toward negative z.
		Gizmos.matrix = Matrix4x4.TRS( new Vector3( 0, 0, -2.0f ), Quaternion.identity, new Vector3( 1, 1, 0 ) );
		
		Gizmos.color = new Color( 1.0f, 0.0f, 1.0f, 0.5f );
		Gizmos.DrawSphere( this.CurrentTargetPoint, cpuProfile.shotMissRadius );
		
		Gizmos.color = new Color( 0.0f, 1.0f, 1.0f, 0.5f );
		Gizmos.DrawSphere( this.CurrentTargetPoint, cpuProfile.shotHitRadius );
		
		Gizmos.matrix = Matrix4x4.identity;
	}
	
	#region Outputting Debug Details
	public string Debug_Details( ) {
		var msg = new StringBuilder( 1024 );
		
		msg.AppendLine( this.profile.fullName );
		msg.AppendFormat( "Skill 1 Dart Avg = {0}", cpuProfile.oneDartAvg );
		msg.AppendLine( );
		
		return msg.ToString( );
	}
	
	void OutputDebugDetails( ) {
		if ( debugLabel != null ) {
			debugLabel.text = this.Debug_Details( );
		}
	}
	#endregion
}
