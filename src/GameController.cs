/*
 * Runs one match scene: Awake builds a player for each profile in the tournament's current match
 * state, and LoadUIs loads the intro (outside practice), game and results UIs asynchronously and
 * waits for all of them. It then routes to practice play, a new match intro, the results of a
 * finished match, or a resumed match that opens paused. gameState moves through Intro, Play,
 * Finished and Results and decides how pausing and taps behave, while pausing stops Time.timeScale
 * and unpausing or destroying the scene restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUAVITO;
using QUAVITO.DataIO;
using QUAVITO.Localisation;
using QUAVITO.Monetisation;
using static DartComponent;
using static Bullsi;

public class GameController : MonoBehaviour, InputObserver {
	public FirstPersonCameraController firstPersonCamera;
	public IntroCamera introCamera;
	public CloseUpCamera closeUpCamera;
	public Umpire umpire;
	public DartboardController dartboard;
	public MC mc;
	public BullsiActionReplayController arController;
	/// <summary>
	/// This list is replaced in Awake, so entries assigned in the inspector are discarded.
	/// </summary>
	public List<PlayerController> players;

	private IntroUIController introUI;
	private GameUIController gameUI;
	private ResultsUIController resultsUI;
	private PauseUIController pauseUI;

	public GameObject introView;
	public GameObject firstPersonView;
	public GameObject actionReplayView;
	public GameObject resultsView;
	
	[HideInInspector]
	public TournamentController tournamentController;

	public enum eGameState { Intro, Play, Finished, Results };
	private eGameState gameState;

	public enum eViewMode { Intro, FirstPersonThrow, ActionReplay, Results };

	void Awake () {
		Application.targetFrameRate = 60;

		// An object with this tag must already exist; its current match state supplies profiles
		// and matchInfos, which share indices.
		GameObject tc = GameObject.FindGameObjectWithTag ("TournamentController");
		tournamentController = tc.GetComponent<TournamentController>();

		MatchState state = tournamentController.CurrentMatchState();

		players = new List<PlayerController>();
		for (int i = 0; i < state.profiles.Count; i++) {
			Profile profile = state.profiles[i];

			PlayerController pc = PlayerController.CreateInstance(profile);
			players.Add(pc);
			pc.transform.parent = this.transform;

			// Each player starts from the match info at its own index, so matchInfos needs at
			// least as many entries as profiles.
			pc.NewMatch(state.matchInfos[i]);
		}

		closeUpCamera.gameObject.SetActive(false);
	}

	void Start () {
		mc.gameObject.SetActive (true);
		DisplayView (eViewMode.Intro);
		
		StartCoroutine (LoadUIs());
	}
	
	private IEnumerator LoadUIs() {
		MatchState matchState = tournamentController.CurrentMatchState();
		if (matchState.gameType != GameType.Practice) {
			// Load intro UI if not practice
			AuxObjectLoader.LoadObject(Scene.UIObject_Intro.GetStringValue(), delegate (GameObject loadedObject) {
				this.introUI = loadedObject.GetComponent<IntroUIController>();
				this.introUI.transform.SetParent(introView.transform, false);
			});
		}

		// Load game UI
		AuxObjectLoader.LoadObject(Scene.UIObject_GameUI.GetStringValue(), delegate(GameObject loadedObject) {
			this.gameUI = loadedObject.GetComponent<GameUIController>();
			this.gameUI.transform.SetParent(firstPersonView.transform, false);
			this.gameUI.ConfigureCloseUpCamera(this.closeUpCamera);
		});

		// Load results UI
		AuxObjectLoader.LoadObject(Scene.UIObject_Results.GetStringValue(), delegate(GameObject loadedObject) {
			this.resultsUI = loadedObject.GetComponent<ResultsUIController>();
			this.resultsUI.transform.SetParent(resultsView.transform, false);
		});
		
		// Wait until everything is loaded
		bool finishedLoading;
		// The check runs once per frame until the load callbacks have set the controllers; the
		// intro UI is waited for only outside practice, because it is never requested there.
		do {
			finishedLoading = true;
			if (matchState.gameType != GameType.Practice && introUI == null) {
				finishedLoading = false;
			}
			if (gameUI == null || resultsUI == null) {
				finishedLoading = false;
			}
			yield return new WaitForEndOfFrame();
		} while (finishedLoading == false);

		if (matchState.gameType == GameType.Practice) {
			StartPlayingMatch();
		}
		else if (Umpire.IsNewMatch(matchState.matchInfos)) {
			// Introduce new game
			IntroduceGame();
		} else if (Umpire.IsMatchFinished(matchState.matchInfos)) {
			// Match already finished, just show results
			ShowResults();
		} else {
			// Match in progress
			StartPlayingMatch();
			// A resumed match is started and then paused at once, so it appears behind the pause
			// UI with Time.timeScale at 0.
			PauseGame();
		}

		SceneFader.FadeIn ();
	}

	void Update () {
		if (Input.GetButtonUp("Android Back") ||
			Input.GetButtonUp("Android Menu")) {
			TogglePause ();
			// Input is reset so the same back or menu press is not read again by other code this
			// frame.
			Input.ResetInputAxes ();
		}
	}

	void OnApplicationPause (bool pauseStatus) { 
		if (pauseStatus == false) { 
			return;
		}
		// Only the app losing focus can pause the game, and not while an interstitial ad is on
		// screen.
		if (AdmobController.IsShowingInterstitialAd()) { 
			Debug.Log ("Ignoring app pause, as ad is showing");
			return;
		}
		// Game lost focus
		PauseGame ();
	}

	void OnDestroy () {
		// Time.timeScale is global, so leaving this scene while paused would otherwise keep the
		// next scene frozen.
		Time.timeScale = 1.0f;
	}

	// Exposes the gameUI
	public GameUIController GameUI {
		get { return this.gameUI; }
	}

	private void IntroduceGame() {
		gameState = eGameState.Intro;
		mc.IntroduceMatch();
		introCamera.SetIntroFinishedDelegate(new IntroCamera.IntroDelegate(IntroFinished));
		introUI.Configure(tournamentController.CurrentMatchState());
		DisplayView(eViewMode.Intro);
	}

	private void IntroFinished() {
		StartPlayingMatch ();
	}

	private void StartPlayingMatch() {
		gameState = eGameState.Play;
		gameUI.Configure (tournamentController.CurrentMatchState());
		DisplayView(eViewMode.FirstPersonThrow);
		umpire.StartMatch();
	}

	public void FinishedPlayingMatch() {
		gameState = eGameState.Finished;
		
		// Results appear after three seconds, unless a tap in the Finished state cancels this
		// Invoke and shows them at once through ProcessFire.
		Invoke("ShowResults", 3.0f);
	}

	private void ShowResults() { 
		gameState = eGameState.Results;
		MatchState state = tournamentController.CurrentMatchState();
		resultsUI.Configure(state);
		DisplayView(eViewMode.Results);
		mc.ShowResults ();
	}

	public void DisplayView(eViewMode viewMode) {
		introView.SetActive(viewMode == eViewMode.Intro);
		firstPersonView.SetActive(viewMode == eViewMode.FirstPersonThrow);
		actionReplayView.SetActive(viewMode == eViewMode.ActionReplay);
		resultsView.SetActive(viewMode == eViewMode.Results);
	}

	public void PauseGame () {
		// Only the Intro and Play states can be paused; a request in Finished or Results does
		// nothing.
		switch (gameState) { 
		case eGameState.Intro:
		case eGameState.Play:
			// The match state is captured here so that the asynchronous load callback configures
			// the pause UI with it.
			MatchState matchState =  tournamentController.CurrentMatchState();
			Time.timeScale = 0.0f;

			// The pause UI is loaded on first use and reused afterwards, and time is already
			// stopped while it loads.
			if (pauseUI == null) {
				// Load pause UI
				AuxObjectLoader.LoadObject(Scene.UIObject_Pause.GetStringValue(), delegate (GameObject loadedObject) {
					// A pause asked for again while loading loads a second copy; only the first is kept.
					if (this.pauseUI != null) {
						Destroy(loadedObject);
						return;
					}
					this.pauseUI = loadedObject.GetComponent<PauseUIController>();
					this.pauseUI.Configure(matchState);
					this.pauseUI.Show ();
				}); 
			}
			else {
				this.pauseUI.Configure(matchState);
				this.pauseUI.Show ();
			}
			break;
		case eGameState.Finished:
		case eGameState.Results:
			break;
		}
	}

	public void UnPauseGame () { 
		Time.timeScale = 1.0f;
		if (pauseUI != null) {
			this.pauseUI.Hide();
		}
	}

	public bool IsPaused { 
		get { 
			// While the pause UI is still loading, the game counts as unpaused even though
			// PauseGame has already set Time.timeScale to 0.
			if (this.pauseUI == null) { 
				return false;
			}
			return this.pauseUI.IsVisible ();
		}
	}

	private void TogglePause () {
		if (IsPaused) {
			UnPauseGame ();
		}
		else {
			PauseGame();
		}
	}
	
	//////////////////
	// InputObserver //
	/////////////////

	public bool WillObserveInput (Vector3 inputPos) {
		// This returns true outside Play only, and of those states only Finished makes ProcessFire
		// act.
		return (gameState != eGameState.Play);
	}
	
	public void InputBegan (Vector3 inputPos) {
	}
	
	public void InputMoved (Vector3 inputPos, Vector3 inputMovement, float inputDeltaTime) {
	}
	
	public void InputEnded (Vector3 inputPos) {
		ProcessFire();
	}
	
	public void TouchCancelled () {
	}
	
	public void TouchStationary () {
	}
	
	public void tvOS_PadClickDown () {
	}
	
	public void tvOS_PadClick () {
	}
	
	public void tvOS_PadClickUp () {
		ProcessFire();
	}

	private void ProcessFire () {
		switch (gameState) {
		case eGameState.Intro:
			// Ignore fire during intro, intro finishes automatically
			break;
		case eGameState.Play:
			break;
		case eGameState.Finished:
			// The pending Invoke is cancelled so the results are not configured and shown a second
			// time.
			CancelInvoke("ShowResults");
			ShowResults();
			break;
		case eGameState.Results:
			break;
		}
	}
}
