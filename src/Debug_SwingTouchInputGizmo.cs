/*
 * Shows an image outlining the touch player's swing input rectangle while a swing is under way,
 * acting only when the player's state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debug_SwingTouchInputGizmo : MonoBehaviour {

	public Image swingInputRectImage;

	/// <summary>
	/// Last state seen; Update does anything only when the player's state differs from it.
	/// </summary>
	public PlayerController.eState prevState;

	private TouchPlayerController player;

	void Awake () {
		// Takes the TouchPlayerController on the same GameObject; when there is none, Update
		// returns at once.
		player = this.GetComponent<TouchPlayerController>();
	}
	
	void Update () {

		if (player == null) {
			return;
		}

		if (player.state != prevState) {

			// States not listed here leave the image as it is.
			switch(player.state) {
			case PlayerController.eState.Wait:
			case PlayerController.eState.Look:
			case PlayerController.eState.SetPos:
				swingInputRectImage.gameObject.SetActive(false);
				break;
			case PlayerController.eState.Backswing:
				ConfigureInputRectPanel();
				swingInputRectImage.gameObject.SetActive(true);
				break;
			// Forward swing keeps the rectangle placed during the backswing.
			case PlayerController.eState.ForwardSwing:
				swingInputRectImage.gameObject.SetActive(true);
				break;
			case PlayerController.eState.LaunchedDart:
				swingInputRectImage.gameObject.SetActive(false);
				break;
			}

			prevState = player.state;
		}
	}

	/// <summary>
	/// Places and sizes the image to match player.swingInputRect.
	/// </summary>
	private void ConfigureInputRectPanel() {

		RectTransform rt = swingInputRectImage.GetComponent<RectTransform>();

		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.zero;

		// Both anchors at the bottom-left corner, so anchoredPosition is measured from that
		// corner. The rect is in screen pixels, so centre and size are divided by the canvas scaleFactor.
		rt.anchoredPosition = player.swingInputRect.center / swingInputRectImage.canvas.scaleFactor;

		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, player.swingInputRect.width / swingInputRectImage.canvas.scaleFactor);
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, player.swingInputRect.height / swingInputRectImage.canvas.scaleFactor);

		Debug.Log("Swing Input Rect = " + player.swingInputRect);
	}
}
