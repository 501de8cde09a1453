/*
 * Marks fixed board points with spot objects, then cycles a close-up camera through singles,
 * doubles and trebles, labelling each number for three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static Bullsi;

public class Dartboard_Test : MonoBehaviour {

	public CloseUpCamera closeUpCam;
	public Text focusNumberLabel;

	public DartboardController dartboard;

	public GameObject[] spots;

	/// <summary>
	/// One DartboardNumber is reused, and each assignment changes only the field named, so the
	/// multiplier carries over until set again; spots needs at least eight entries, each shifted
	/// -0.1 on z.
	/// </summary>
	void Start () {

		Vector3 off = new Vector3();

		off.z = -0.1f;

		DartboardNumber number = new DartboardNumber();

		number.singleValue = 20;
		number.multiplier = 1;
		number.singleValue = 1;
		spots[0].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 3;
		spots[1].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 19;
		spots[2].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 25;
		spots[3].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 50;
		spots[4].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 20;
		number.multiplier = 3;
		spots[5].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 11;
		number.multiplier = 2;
		spots[6].transform.position = dartboard.PointForNumber(number) + off;

		number.singleValue = 8;
		number.multiplier = 1;
		spots[7].transform.position = dartboard.PointForNumber(number) + off;

		StartCoroutine(FocusOnNewNumber());
	}
	
	IEnumerator FocusOnNewNumber() {

		DartboardNumber number = new DartboardNumber();

		number.singleValue = 1;
		number.multiplier = 1;

		while (true) {

			closeUpCam.FocusOnNumber(number, true);

			// The label text comes from ScoreFormatter for the number being focused.
			focusNumberLabel.SetText(ScoreFormatter.NumberDescription(number));

			number.singleValue++;

			// After 20 come 25 for singles and doubles, and after 25 comes 1 with the next
			// multiplier; treble 20 wraps to single 1, so the order is S1..S20, S25, D1..D25,
			// T1..T20.
			if (number.singleValue == 21) {
				if (number.multiplier < 3) {
					number.singleValue = 25;
				}
				else {
					number.singleValue = 1;
					number.multiplier = 1;
				}
			}
			else if (number.singleValue == 26) {
				number.singleValue = 1;
				number.multiplier += 1;
			}

			yield return new WaitForSeconds(3);
		}
	}
}
