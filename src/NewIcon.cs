/*
 * Displays a count clamped to 0–99 and hides the icon through its CanvasGroup alpha when the count
 * isn't positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewIcon : MonoBehaviour {
	public Text countLabel;

	public void Configure(int newCount) {
		countLabel.LocaliseAndSetText(string.Empty + Mathf.Clamp(newCount, 0, 99));
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		if (newCount > 0) {
			canvasGroup.alpha = 1;
		}
		else {
			canvasGroup.alpha = 0;
		}
	}
}
