/*
 * Shows match announcements on three overlay labels and plays matching sound clips. Awake
 * activates and gathers the labels and adds an AudioSource. LayoutLabels fits every label over the
 * dartboard's screen rect at Start and again whenever the screen size changes. Each event method
 * shows text through one display helper, which quick-hides the other two labels so only one
 * message is shown at a time. All clips share one AudioSource, so a new clip cuts off the previous
 * one.
 */
using UnityEngine;
using static Bullsi;

public class MC : MonoBehaviour {
	public MCLabel generalLabel;
	public MCLabel bigLabel;
	public MCLabel scoreLabel;
	
	/// <summary>
	/// Read only by LayoutLabels to place every label the same way.
	/// </summary>
	private MCLabel[] allLabels;
	private AudioSource audioSource;
	
	public AudioClip _180SFX;
	public AudioClip _140SFX;
	public AudioClip _120SFX;
	public AudioClip _100SFX;
	public AudioClip introMatchSFX;
	public AudioClip bestOfOrderSFX;
	public AudioClip gameOnSFX;
	public AudioClip bustSFX;
	public AudioClip shotSFX;
	public AudioClip setSFX;
	public AudioClip matchSFX;
	#region MonoBehaviour methods
	void Awake( ) {		
		this.generalLabel.gameObject.SetActive( true );
		this.bigLabel.gameObject.SetActive( true );
		this.scoreLabel.gameObject.SetActive( true );
		
		var curLabels = new System.Collections.Generic.List<MCLabel>( );
		curLabels.Add( this.generalLabel );
		curLabels.Add( this.bigLabel );
		curLabels.Add( this.scoreLabel );
		
		this.allLabels = curLabels.ToArray( );
		
		// The added source has playOnAwake off, so clips sound only through SafePlayAudioClip.
		if ( this.audioSource == null ) {
			this.audioSource = gameObject.AddComponent<AudioSource>( );
			this.audioSource.playOnAwake = false;
		}
	}
	
	void Start( ) {
		this.LayoutLabels( );
	}
	
	/// <summary>
	/// Starts at zero, so the first Update lays the labels out again and records the real size.
	/// </summary>
	private Vector2 configuredScreenSize = Vector2.zero;
	void Update( ) {
		if ( this.configuredScreenSize.x != Screen.width || this.configuredScreenSize.y != Screen.height ) {
			this.LayoutLabels( );
			
			this.configuredScreenSize.x = Screen.width;
			this.configuredScreenSize.y = Screen.height;
		}
	}
	#endregion
	
	#region Reusable methods	
	protected void LayoutLabels( ) {
		var boardRect = FirstPersonCameraController.DartboardRect( );
		
		var displayRect = new Rect( boardRect );
		// Converts the board's pixel rect into normalized anchor values.
		displayRect.x /= Screen.width;
		// y ignores boardRect.y and pins the area to the top edge: with a 1080 pixel screen and a
		// 600 pixel board, the anchors run from y 0.444 to 1.0.
		displayRect.y = ( Screen.height - boardRect.height ) / Screen.height;
		displayRect.width /= Screen.width;
		displayRect.height /= Screen.height;
		
		foreach ( var label in allLabels ) {
			var rectXform = label.GetComponent<RectTransform>( );
			
			rectXform.anchorMin = displayRect.min;
			rectXform.anchorMax = displayRect.max;
			// Zero offsets make each label fill exactly its anchor rect.
			rectXform.offsetMin = Vector2.zero;
			rectXform.offsetMax = Vector2.zero;
		}
	}
	
	protected void DisplayGeneralMsg( string mainText ) {
		this.bigLabel.QuickHide( );
		this.scoreLabel.QuickHide( );
		
		this.generalLabel.Show( mainText );
	}
	
	protected void DisplayBigMsg( string mainText ) {
		this.generalLabel.QuickHide( );
		this.scoreLabel.QuickHide( );
		
		this.bigLabel.Show( mainText );
	}
	
	protected void DisplayScoreMsg( string mainText ) {
		this.generalLabel.QuickHide( );
		this.bigLabel.QuickHide( );

		this.scoreLabel.Show( mainText );
	}
	
	protected void ClearAllMsgs( ) {
		this.generalLabel.QuickHide( );
		this.bigLabel.QuickHide( );
		this.scoreLabel.QuickHide( );
	}
	
	/// <summary>
	/// A null clip is skipped, so unassigned clip fields are silent rather than errors.
	/// </summary>
	protected void SafePlayAudioClip( AudioClip clip ) {
		if ( clip == null ) {
			return;
		}
		
		// Replacing the clip and calling Play restarts the single source.
		this.audioSource.clip = clip;
		this.audioSource.Play( );
	}
	#endregion
	
	#region IControllerBroadcaster methods
	public void NewMatch( ) {
	}
	
	public void IntroduceMatch( ) {
		this.SafePlayAudioClip( this.introMatchSFX );
	}
	
	 public void StartMatch( GameRules gameRules ) {
		// Rule sets other than X01 and Practice show no message and play no sound.
		switch ( gameRules ) {
		case GameRules.X01:
			this.DisplayGeneralMsg( "Best\nof\nOrder" );
			this.SafePlayAudioClip( this.bestOfOrderSFX );
			break;
		case GameRules.Practice:
			this.DisplayGeneralMsg( "Ready" );
			this.SafePlayAudioClip( this.bestOfOrderSFX );
			break;
		}
	}
	
	public void StartLeg( GameRules gameRules, PlayerController startingPlayer ) {
		switch ( gameRules ) {
		case GameRules.X01:
			this.DisplayGeneralMsg( startingPlayer.profile.firstName + "\nto\nThrow First" );
			break;
		case GameRules.Practice:
			this.DisplayGeneralMsg( "Steady" );
			break;
		}
	}
	
	public void GameOn( ) {
		this.DisplayBigMsg( "Game On!" );
		this.SafePlayAudioClip( this.gameOnSFX );
	}
	
	public void YouRequire( PlayerController player, int startingScore ) {
		this.DisplayGeneralMsg( player.profile.firstName + "\nYou Require\n" + startingScore );
	}
	
	public void StartThrow( ) {
		this.ClearAllMsgs( );
	}
	
	public void TurnPointsScored( PlayerController player, int points ) {
		// Concatenating with an empty string gives the number's decimal text.
		var pointsStr = string.Empty + points;
		
		switch ( points ) {
		// A value of -1 means a bust and is shown as "Bust!". Values 100, 120, 140 and 180 also
		// play their clip, and any other score is only shown.
		case -1:
			pointsStr = "Bust!";
			this.SafePlayAudioClip( this.bustSFX );
			break;
		case 100:
			this.SafePlayAudioClip( this._100SFX );
			break;
		case 120:
			this.SafePlayAudioClip( this._120SFX );
			break;
		case 140:
			this.SafePlayAudioClip( this._140SFX );
			break;
		case 180:
			this.SafePlayAudioClip( this._180SFX );
			break;
		}

		this.DisplayScoreMsg( pointsStr );
	}
	
	public void WinningLegShot( ) {
		this.DisplayBigMsg( "Shot!" );
		this.SafePlayAudioClip( this.shotSFX );
	}
	
	public void LegWon( PlayerController winningPlayer, int totalLegsPlayed ) {
		string physicalLegString = "";
		// Values 1 to 12 get an ordinal name; any other count, including 0 or a negative, is shown
		// as "Leg N".
		switch ( totalLegsPlayed ) {
		case 1:
			physicalLegString = "First Leg";
			break;
		case 2:
			physicalLegString = "Second Leg";
			break;
		case 3:
			physicalLegString = "Third Leg";
			break;
		case 4:
			physicalLegString = "Fourth Leg";
			break;
		case 5:
			physicalLegString = "Fifth Leg";
			break;
		case 6:
			physicalLegString = "Sixth Leg";
			break;
		case 7:
			physicalLegString = "Seventh Leg";
			break;
		case 8:
			physicalLegString = "Eighth Leg";
			break;
		case 9:
			physicalLegString = "Nineth Leg";
			break;
		case 10:
			physicalLegString = "Tenth Leg";
			break;
		case 11:
			physicalLegString = "Eleventh Leg";
			break;
		case 12:
			physicalLegString = "Twelve Leg";
			break;
		default:
			physicalLegString = "Leg " + totalLegsPlayed;
			break;
		}
			
		this.DisplayGeneralMsg( physicalLegString + "\nto\n" + winningPlayer.profile.firstName );
	}
	
	public void WinningSetShot( ) {
		this.DisplayBigMsg( "Shot!" );
		this.SafePlayAudioClip( this.setSFX );
	}
	
	public void SetWon( PlayerController winningPlayer, int totalSetsPlayed ) {
		string physicalSetString = "";
		// Same mapping as LegWon: 1 to 12 get an ordinal name, and other counts become "Set N".
		switch ( totalSetsPlayed ) {
		case 1:
			physicalSetString = "First Set";
			break;
		case 2:
			physicalSetString = "Second Set";
			break;
		case 3:
			physicalSetString = "Third Set";
			break;
		case 4:
			physicalSetString = "Fourth Set";
			break;
		case 5:
			physicalSetString = "Fifth Set";
			break;
		case 6:
			physicalSetString = "Sixth Set";
			break;
		case 7:
			physicalSetString = "Seventh Set";
			break;
		case 8:
			physicalSetString = "Eighth Set";
			break;
		case 9:
			physicalSetString = "Nineth Set";
			break;
		case 10:
			physicalSetString = "Tenth Set";
			break;
		case 11:
			physicalSetString = "Eleventh Set";
			break;
		case 12:
			physicalSetString = "Twelve Set";
			break;
		default:
			physicalSetString = "Set " + totalSetsPlayed;
			break;
		}
			
		this.DisplayGeneralMsg( physicalSetString + "\nto\n" + winningPlayer.profile.firstName );
	}
	
	public void WinningMatchShot( ) {
		this.DisplayBigMsg( "Shot!" );
		this.SafePlayAudioClip( this.matchSFX );
	}
	
	public void MatchWon( PlayerController winningPlayer ) {
		this.DisplayGeneralMsg( winningPlayer.profile.firstName + "\nWins!" );
	}
	
	public void ReplayTurn( ) {
		this.ClearAllMsgs( );
	}
	
	public void ShowAchievementWon( ) {
		this.ClearAllMsgs( );
	}
	
	public void ShowResults( ) {
		this.ClearAllMsgs( );
	}
	#endregion
}
