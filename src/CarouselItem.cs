using UnityEngine;
using UnityEngine.UI;
using static Bullsi;

/// <summary>
/// One item on a CarouselStage: which menu entry it is, the text keys shown for it in the title
/// and panel, and whether it is open (a locked item shows its padlock and offers no panel).
/// </summary>
public class CarouselItem : MonoBehaviour {

	public MenuItem menuItem;

	public string title;
	public string subTitle;
	public string description;

	public CarouselItemPanel panel;

	/// <summary>
	/// Faded by the stage with the item's distance from the centre; may be null.
	/// </summary>
	public CanvasGroup canvasGroup;
	public Text nameLabel;
	public GameObject newBadge;
	public GameObject padlock;

	bool isOpen = true;

	public bool IsOpen {
		get { return isOpen; }
		set {
			isOpen = value;
			if (padlock != null) {
				padlock.SetActive(!isOpen);
			}
		}
	}

	public CarouselItemPanel Panel() {
		return panel;
	}

	public string Title() {
		return title;
	}

	public string SubTitle() {
		return subTitle;
	}

	public string Description() {
		return description;
	}

	public void ShowNewBadge(bool show) {
		if (newBadge != null) {
			newBadge.SetActive(show);
		}
	}

	/// <summary>
	/// Called when the item settles in the centre of its stage.
	/// </summary>
	public virtual void OnSelect() {
	}
}
