/*
 * Fills one slot per dart for a turn. An unthrown dart shows its icon, and a thrown dart hides the
 * icon and shows its points. Awake passes null, so every slot starts as an icon with an empty
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DartsThrownBox : MonoBehaviour {
	public GameObject[] icons;
	public Text[] scoreLabels; 

	void Awake() {
		ConfigureWithTurnInfo(null);
	}
	
	public void ConfigureWithTurnInfo(PlayerTurnInfo turnInfo) {
		// The loop runs over scoreLabels, so icons needs at least as many entries. Slots past
		// throws.Count stay as icons.
		for (int i = 0; i < scoreLabels.Length; i++) {
			if (turnInfo != null && i < turnInfo.throws.Count) {
				icons[i].SetActive(false);
				var playerThrow = turnInfo.throws[i];
				// A throw with no number hit gets a blank label, and its icon stays hidden.
				if (playerThrow.numberHit != null) {
					int points = MatchScorer.Points(playerThrow);
					scoreLabels[i].LocaliseAndSetText(ScoreFormatter.PointsDescription(points));
				} else {
					scoreLabels[i].SetEmpty();
				}
			} else {
				icons[i].SetActive(true);
				scoreLabels[i].SetEmpty();
			}
		}
	}
}
