using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ActionReplay_Test : MonoBehaviour, BullsiActionReplayControllerObserver
{
	public FirstPersonCameraController matchCamera;
	public DartboardController  dartboard;
	public Text                 replayLabel;
	// template object for configuring darts
	public Dart                 templateDart;
	
	// test dart objects
	private List<Dart> darts;
	
	// list of test methods to run, in sequence
	private List<string> testNames;
	
	// the current test which is running
	int curTestIndex;
	
	// has the current replay finished?
	bool isReplayFinished;

  public BullsiActionReplayController arController;


	#region INITIALIZATION
	
	void Awake()
	{
		darts = new List<Dart>();
		
		testNames = new List<string>();
		testNames.Add("Test180");
		testNames.Add("TestBounceOuts");
		testNames.Add("TestCheckout");
	}
	
	void Start()
	{
		templateDart.gameObject.SetActive(false);
		replayLabel.enabled = false;
		
		// Invoke by name runs the tests in the order of testNames; a renamed method breaks this
		// silently.
		Invoke(testNames[0], 0);
	}
	
	#endregion
	
	
	#region TEST METHOD PREP
	
	private Vector3[] _180TargetPoints()
	{
		var points = new List<Vector3>();
		
		var point = dartboard.PointForNumber(new DartboardNumber("T20"));
		// Three points 0.3 apart straddling the triple 20 centre, at -0.5, -0.2 and +0.1 in x.
		point.x -= 0.5f;
		points.Add(point);

		point.x += 0.3f;
		points.Add(point);
		
		point.x += 0.3f;
		points.Add(point);

		return points.ToArray();
	}
	
	private Vector3[] RingWireTargetPoints()
	{
		var points = new List<Vector3>();
		
		// Points straight up from the centre at chosen radii, so each dart meets a ring wire and
		// tests bounce-outs.
		points.Add(new Vector3(0.0f, 0.725f, dartboard.FaceZPos));
		points.Add(new Vector3(0.0f, 1.675f, dartboard.FaceZPos));
		points.Add(new Vector3(0.0f, 9.825f, dartboard.FaceZPos));
		
		return points.ToArray();
	}
	
	private Vector3[] CheckoutOutTargetPoints()
	{
		var points = new List<Vector3>();
		
		// 60 + 19 + 24 = 103 scored by the three darts.
		points.Add(dartboard.PointForNumber(new DartboardNumber("T20")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("S19")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("D12")));
		
		return points.ToArray();
	}
	
	#endregion
	

	#region TEST METHODS
	
	private void Test180()
	{
		StartCoroutine("ThrowDartsAtPoints",_180TargetPoints());
	}
	
	private void TestBounceOuts()
	{
		StartCoroutine("ThrowDartsAtPoints",RingWireTargetPoints());
	}
	
	private void TestCheckout()
	{
		StartCoroutine("ThrowDartsAtPoints",CheckoutOutTargetPoints());
	}

	// called automatically when each test is finished
	private void TestFinished()
	{
		// Wraps to the first test, so the tests loop forever.
		if (++curTestIndex >= testNames.Count)
			curTestIndex = 0;
			
		Invoke(testNames[curTestIndex], 0);
	}
	
	#endregion

	
	#region HELPER METHODS
	
	private IEnumerator ThrowDartsAtPoints(Vector3[] targetPoints)
	{
		ClearDarts();
		
		var turnInfo = new PlayerTurnInfo();

		// Darts are reused between tests and only created when more are needed.
		RequireTotalDarts(targetPoints.Length);

		// throw each of the three darts at their target points
		for(var index = 0; index < targetPoints.Length; index++)
		{
			turnInfo.AddThrow();
			var throwInfo = turnInfo.LastThrow;

			var targetPoint = targetPoints[index];
			var dart = darts[index];
			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			arController.NewThrow(throwInfo);
			arController.StartedMovingDart(dart);

			// throw the dart at the target
			dart.transform.rotation = Quaternion.Euler(-20.0f, 0.0f, 0.0f);
			dart.LaunchWithAnimation(targetPoint);
			
			// wait until dart comes to rest
			do
				yield return new WaitForSeconds(0.1f);
			while(!dart.IsAtRest());
			
			// wait a little extra if dart is stuck in the board
			if (dart.State == Dart.eDartState.StuckInBoard)
				yield return new WaitForSeconds(0.2f);
				
			arController.FinishThrow(throwInfo);
		}
		
		// if all the darts are where they are supposed to be
		if (arController.CanPlayActionReplayForTurn(turnInfo))
		{
			// briefly wait before showing the replay to the user, but bypass the wait if user clicks
			yield return new WaitForSecondsOrClick(1.0f, ShouldBypassDelay);
			
			// show action replay for the turn
			arController.PlayActionReplayForTurn(turnInfo,eActionReplayType.Normal,this);
			
			// wait until it's finished
			do
				yield return new WaitForSeconds(0.1f);
			while (!isReplayFinished);

			Debug.Log("Action replay finished");
		}
		
		// initiate the next test
		TestFinished();
	}
	
	private void RequireTotalDarts(int total)
	{
		// create more darts until there are the required number
		while(darts.Count < total)
		{
			var dart = Instantiate(templateDart);

			var config = new Bullsi.DartConfig();
			config.barrel = Bullsi.DartBarrel.AluminiumStandard;
			config.shaft = Bullsi.DartShaft.BlackMetal;
			config.flight = Bullsi.DartFlight.QUAVITO;
			dart.ConfigureDartForThrowingWithComponents(config);

			darts.Add(dart);

			dart.name = "Dart " + darts.Count;
			dart.transform.parent = templateDart.transform.parent;
		}
	}
	
	private void ClearDarts()
	{
		foreach(var dart in darts)
			dart.gameObject.SetActive(false);
	}
	
	private bool ShouldBypassDelay()
	{
		// Read each frame by the wait, so a click in that frame ends the delay early.
		return Input.GetMouseButtonDown(0);
	}
	
	#endregion
	

	#region BullsiActionReplayControllerObserver METHODS
	
	public void ActionReplayPlaybackStarted(BullsiActionReplayController controller)
	{
		isReplayFinished = false;
		replayLabel.enabled = true;
	}
	
	public void ActionReplayPlaybackFinished(BullsiActionReplayController controller)
	{
		isReplayFinished = true;
		replayLabel.enabled = false;
	}
	
	#endregion

}
