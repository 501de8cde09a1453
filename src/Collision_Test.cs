/*
 * Runs an endless cycle of dart collision checks against a dartboard, each check being a coroutine
 * started by its method name from a list built in Awake. Each check hides the pooled darts, then
 * reuses or creates one dart per target and resets it with InitForThrow. It then either launches
 * the dart at a board point or places it with its tip on one, pausing between steps with waits
 * that receive ShouldBypassDelay. When a check ends it calls RunNextTest, which starts the
 * following name and wraps to the first after the last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUAVITO;
using QUAVITO.DataIO;
using static Bullsi;

public class Collision_Test : MonoBehaviour {

	/// <summary>
	/// Every check reads the face depth and board points from it, so it has to be set before Start
	/// runs.
	/// </summary>
	public DartboardController dartboard;

	/// <summary>
	/// Pool of darts shared by every check; it only grows, through FetchDartAtIndex, and ClearDarts
	/// hides darts rather than destroying them.
	/// </summary>
	private List<Dart> darts;

	/// <summary>
	/// Method names passed to StartCoroutine as strings, so each must match a coroutine method of
	/// this class exactly; the list order is the run order.
	/// </summary>
	private List<string> testNames;
	/// <summary>
	/// Index of the running check in testNames; starts at 0 and is changed only by RunNextTest.
	/// </summary>
	private int curTestIndex;

	/// <summary>
	/// Fills the pool and the run list before Start reads testNames[0].
	/// </summary>
	void Awake () {


		darts = new List<Dart>();

		testNames = new List<string>();

		testNames.Add("TestRingBristleAccuracy");
		testNames.Add("TestRingWireAccuracy");

		testNames.Add("Test2");

		testNames.Add("TestTargetPointAccuracy2");

		testNames.Add("TestBarrelPenetration");
		testNames.Add("TestTipPointPositioning");

		testNames.Add("TestPitchCollision");
	}

	void Start () {

		// Starts only the first check; the others follow by each check calling RunNextTest when it
		// ends.
		StartCoroutine(testNames[0]);
	}

	/// <summary>
	/// Seven points on the vertical line x = 0 of the board face, given in three pairs 0.95 apart
	/// plus a last point at 22.5.
	/// </summary>
	private Vector3[] RingWireTargetPoints() {

		List<Vector3> points = new List<Vector3>();

		points.Add(new Vector3(0, 0.725f, dartboard.FaceZPos));
		points.Add(new Vector3(0, 1.675f, dartboard.FaceZPos));

		points.Add(new Vector3(0, 9.825f, dartboard.FaceZPos));
		points.Add(new Vector3(0, 10.775f, dartboard.FaceZPos));

		points.Add(new Vector3(0, 15.975f, dartboard.FaceZPos));
		points.Add(new Vector3(0, 16.925f, dartboard.FaceZPos));

		points.Add(new Vector3(0, 22.5f, dartboard.FaceZPos));

		return points.ToArray();
	}

	private Vector3[] MiscTargetPoints() {

		List<Vector3> points = new List<Vector3>();

		List<Vector3> polePoints = new List<Vector3>(points);

		foreach (Vector3 vp in polePoints) {
			points.Add(new Vector3(vp.y - 0.1f, vp.x, vp.z));
			points.Add(new Vector3(-vp.y - 0.1f, vp.x, vp.z));
		}

		// For each adjacent pair in SegmentNumbers, adds the midpoint of their single-segment
		// points and points at 0.49 and 0.51 of the way, so N entries give 3 × (N − 1) points.
		for (int i = 0; i < (dartboard.SegmentNumbers.Count - 1); i++) {

			// Entries are typed as object and joined into strings of the form "S" followed by the
			// value.
			object v1 = dartboard.SegmentNumbers[i];
			object v2 = dartboard.SegmentNumbers[i + 1];

			Vector3 point1 = dartboard.PointForNumber(new DartboardNumber("S" + v1));
			Vector3 point2 = dartboard.PointForNumber(new DartboardNumber("S" + v2));

			points.Add(Vector3.Lerp(point1, point2, 0.5f));
			points.Add(Vector3.Lerp(point1, point2, 0.49f));
			points.Add(Vector3.Lerp(point1, point2, 0.51f));
		}

		// Three more points near S11: the point itself, then 0.225 further along x, then x + 0.2
		// and y + 0.125 from the original.
		Vector3 p = dartboard.PointForNumber(new DartboardNumber("S" + 11));

		points.Add(p);
		// Vector3 is a value type, so changing p after Add leaves the stored copies unchanged.
		p.x += 0.225f;
		points.Add(p);
		p.x -= 0.025f;
		p.y += 0.125f;
		points.Add(p);

		return points.ToArray();
	}

	private Vector3[] RingBristleTargetPoints() {

		List<Vector3> points = new List<Vector3>();

		points.Add(dartboard.PointForNumber(new DartboardNumber("D20")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("S20")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("T20")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("S25")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("D25")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("T3")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("S3")));
		points.Add(dartboard.PointForNumber(new DartboardNumber("D3")));

		return points.ToArray();
	}



	/// <summary>
	/// Throws one dart per wire target point, one second apart, after a half second pause at the
	/// start.
	/// </summary>
	private IEnumerator TestRingWireAccuracy() {

		yield return new WaitForSeconds(0.5f);

		ClearDarts();

		Vector3[] targetPoints = RingWireTargetPoints();

		for (int i = 0; i < targetPoints.Length; i++) {

			Vector3 targetPoint = targetPoints[i];

			// i counts up from 0, so FetchDartAtIndex either returns the dart at i or appends a
			// new one that lands exactly at i.
			Dart dart = FetchDartAtIndex(i);

			// Reactivation is needed because ClearDarts hid every pooled dart.
			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			// Every throw in this check starts from the same -20 degree rotation about x.
			dart.transform.rotation = Quaternion.Euler(new Vector3(-20, 0, 0));

			dart.LaunchWithAnimation(targetPoint);

			// ShouldBypassDelay is the predicate handed to the wait.
			yield return new WaitForSecondsOrClick(1, ShouldBypassDelay);
		}

		// Longer pause after the last throw, before the next check hides these darts.
		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	/// <summary>
	/// Same throw loop as the wire check, over MiscTargetPoints with a quarter second between
	/// throws.
	/// </summary>
	private IEnumerator Test2() {

		ClearDarts();

		Vector3[] targetPoints = MiscTargetPoints();

		for (int i = 0; i < targetPoints.Length; i++) {

			Vector3 targetPoint = targetPoints[i];

			Dart dart = FetchDartAtIndex(i);

			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			dart.transform.rotation = Quaternion.Euler(new Vector3(-20, 0, 0));

			dart.LaunchWithAnimation(targetPoint);

			yield return new WaitForSecondsOrClick(0.25f, ShouldBypassDelay);
		}

		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	private IEnumerator TestRingBristleAccuracy() {

		ClearDarts();

		Vector3[] targetPoints = RingBristleTargetPoints();

		for (int i = 0; i < targetPoints.Length; i++) {

			Vector3 targetPoint = targetPoints[i];

			Dart dart = FetchDartAtIndex(i);

			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			dart.transform.rotation = Quaternion.Euler(new Vector3(-20, 0, 0));

			dart.LaunchWithAnimation(targetPoint);

			yield return new WaitForSecondsOrClick(0.25f, ShouldBypassDelay);
		}

		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	/// <summary>
	/// Throws at the same eight RingBristleTargetPoints with the same rotation and timing as
	/// TestRingBristleAccuracy.
	/// </summary>
	private IEnumerator TestTargetPointAccuracy2() {

		ClearDarts();

		Vector3[] targetPoints = RingBristleTargetPoints();

		for (int i = 0; i < targetPoints.Length; i++) {

			Vector3 targetPoint = targetPoints[i];

			Dart dart = FetchDartAtIndex(i);

			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			dart.transform.rotation = Quaternion.Euler(new Vector3(-20, 0, 0));

			dart.LaunchWithAnimation(targetPoint);

			yield return new WaitForSecondsOrClick(0.25f, ShouldBypassDelay);
		}

		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	/// <summary>
	/// Throws at S3 with pitch stepping from -80 by 10 while below 80, giving 16 darts whose x
	/// rotation runs from 80 down to -70 degrees.
	/// </summary>
	private IEnumerator TestPitchCollision() {

		ClearDarts();

		Vector3 targetPoint = dartboard.PointForNumber(new DartboardNumber("S3"));

		int i = 0;
		float pitch = -80;

		while (pitch < 80) {

			Dart dart = FetchDartAtIndex(i);

			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			// The pitch is negated in the Euler angle, so pitch -80 gives an x rotation of +80.
			dart.transform.rotation = Quaternion.Euler(new Vector3(-pitch, 0, 0));

			dart.LaunchWithAnimation(targetPoint);

			// Each dart aims 1.5 higher than the previous one, so the 16th aims 22.5 above the S3
			// point.
			targetPoint.y += 1.5f;

			i++;

			yield return new WaitForSecondsOrClick(0.5f, ShouldBypassDelay);

			pitch += 10;
		}

		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	/// <summary>
	/// Poses darts without throwing them, each with its tip on a named board point; pitch is 30 for
	/// the first and 5 less for each next, reaching 0 for the seventh.
	/// </summary>
	private IEnumerator TestTipPointPositioning() {

		yield return new WaitForSeconds(0.1f);

		ClearDarts();

		DartboardNumber[] numbers = new DartboardNumber[] {
			new DartboardNumber("D20"),
			new DartboardNumber("T20"),
			new DartboardNumber("D25"),
			new DartboardNumber("D11"),
			new DartboardNumber("T8"),
			new DartboardNumber("D16"),
			new DartboardNumber("S3"),
		};

		int i = 0;

		float pitch = 30;

		foreach (DartboardNumber number in numbers) {

			Vector3 targetPoint = dartboard.PointForNumber(number);
			Quaternion targetRotation = Quaternion.Euler(new Vector3(pitch, 0, 0));

			Dart dart = FetchDartAtIndex(i);

			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			// The position is computed for targetRotation, so that same rotation is applied right
			// after it.
			Vector3 dartpos = dart.DartPositionForTipPointPosition(targetPoint, targetRotation);

			dart.transform.position = dartpos;
			dart.transform.rotation = targetRotation;

			i++;

			pitch -= 5;
		}

		// No yield happens inside the loop, so all seven darts appear in the same frame.
		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	/// <summary>
	/// Poses a single dart with its tip on D25 at pitch 30, then fires it along its forward axis.
	/// </summary>
	private IEnumerator TestBarrelPenetration() {

		yield return new WaitForSeconds(0.1f);

		ClearDarts();

		DartboardNumber[] numbers = new DartboardNumber[] {
			new DartboardNumber("D25"),
		};

		int i = 0;

		float pitch = 30;

		foreach (DartboardNumber number in numbers) {

			Vector3 targetPoint = dartboard.PointForNumber(number);
			Quaternion targetRotation = Quaternion.Euler(new Vector3(pitch, 0, 0));

			Dart dart = FetchDartAtIndex(i);

			dart.gameObject.SetActive(true);

			dart.InitForThrow(dartboard);

			Vector3 dartpos = dart.DartPositionForTipPointPosition(targetPoint, targetRotation);

			dart.transform.position = dartpos;
			dart.transform.rotation = targetRotation;

			// transform.forward is a unit vector, so the velocity has magnitude 100000.
			Vector3 vel = dart.transform.forward * 100000;

			dart.FireAtBoard(vel);

			i++;

			pitch -= 5;
		}

		yield return new WaitForSecondsOrClick(10, ShouldBypassDelay);

		RunNextTest();
	}

	/* Stuff ------------------------------------------------------------------------------------------------------------------------------------------------ */

	private void RunNextTest() {
		// Pre-increment advances first and wraps past the last name to 0, so the seven checks
		// repeat without end.
		if (++curTestIndex >= testNames.Count) {
			curTestIndex = 0;
		}
		StartCoroutine(testNames[curTestIndex]);
	}

	/// <summary>
	/// Returns the pooled dart at index, or builds a new one when index is at or past the pool
	/// size.
	/// </summary>
	private Dart FetchDartAtIndex(int index) {

		// The new dart is appended, so it sits at index only when index equals darts.Count, which
		// the counting loops of the callers keep true.
		if (index >= darts.Count) {

			Dart d = Dart.CreateInstance().GetComponent<Dart>();

			// Every created dart gets the same barrel, shaft and flight.
			DartConfig config = new DartConfig();

			config.barrel = DartBarrel.AluminiumStandard;
			config.shaft = DartShaft.BlackMetal;
			config.flight = DartFlight.QUAVITO;

			d.ConfigureDartForThrowingWithComponents(config);

			darts.Add(d);

			// Named from the pool size after adding, so names count from Dart 1; each is parented
			// under this object.
			d.name = "Dart " + darts.Count;
			d.transform.parent = this.transform;

			return d;
		}

		return darts[index];
	}

	/// <summary>
	/// Hides every pooled dart without removing it, leaving the pool for reuse.
	/// </summary>
	private void ClearDarts() {

		foreach (Dart d in darts) {
			d.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Input.GetButtonUp is true only on the frame the Submit button is released.
	/// </summary>
	bool ShouldBypassDelay() {
		return Input.GetButtonUp("Submit");
	}
}
