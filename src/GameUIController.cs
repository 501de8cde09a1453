/*
 * Drives the in-game overlay: the per-player profile and darts-thrown boxes, an optional
 * scoreboard and the close-up camera view. Configure sets up boxes for the match's players and
 * keeps the scoreboard only under X01 rules. ConfigureWithMatchInfos then refreshes the boxes and
 * the scoreboard on each turn. Update checks the screen size, and on the first frame and after
 * each resize it moves the darts-thrown boxes above the dartboard and fits the close-up view into
 * the space left beside or below the board.
 */
using UnityEngine;
using UnityEngine.UI;
using static Bullsi;
using QUAVITO.Monetisation;

public class GameUIController : MonoBehaviour {
	public ProfileBox[] profileBoxes;
	public DartsThrownBox[] dartsThrownBoxes;
	public Scoreboard scoreboard;
	public GameObject exitButton;

	public RawImage closeupCamImage;

	private CloseUpCamera closeupCam;

	/// <summary>
	/// Starting at zero makes the first Update always run the layout.
	/// </summary>
	private Vector2 configuredScreenSize = Vector2.zero;

	public void ConfigureCloseUpCamera(CloseUpCamera newCloseUpCamera) {
		closeupCam = newCloseUpCamera;
		if (closeupCam.gameObject.activeSelf) {
			// The close-up camera draws into a 512x512 texture with a 16-bit depth buffer, and the
			// RawImage displays it.
			RenderTexture rt = new RenderTexture(512, 512, 16);
			closeupCam.GetComponent<Camera>().targetTexture = rt;
			closeupCamImage.gameObject.SetActive(true);
			closeupCamImage.texture = rt;
			ConfigureCloseUpCamViewPort();
		} else {
			closeupCamImage.gameObject.SetActive(false);
		}
	}

	public void Configure(MatchState matchState) {
		for (int i = 0; i < profileBoxes.Length; i++) {
			// Boxes past the player count are hidden. dartsThrownBoxes must be at least as long as
			// profileBoxes.
			profileBoxes[i].gameObject.SetActive(i < matchState.profiles.Count);
			dartsThrownBoxes[i].gameObject.SetActive(i < matchState.profiles.Count);
			
			if (i < matchState.profiles.Count) {
				profileBoxes[i].ConfigureWithProfile(matchState.profiles[i]);
			}
		}
		
		if (matchState.gameRules == GameRules.X01) {
			scoreboard.ConfigureWithMatchState(matchState);
		} else {
			// Outside X01 the scoreboard is destroyed. The null field tells
			// ConfigureWithMatchInfos to skip it.
			Object.Destroy(scoreboard.gameObject);
			scoreboard = null;
		}
		
		// When a scoreboard remains, the exit button is destroyed instead, so at most one of the
		// two survives Configure.
		if (scoreboard != null) {
			Object.Destroy(exitButton);
			exitButton = null;
		}
	}
	
	public void ConfigureWithMatchInfos(GameRules gameRules, PlayerMatchInfo[] matchInfos, int activePlayerIndex = -1) {
		for (int i = 0; i < profileBoxes.Length; i++) {
			// Boxes past the number of infos are left as they were.
			if (i >= matchInfos.Length) break;
			
			// With -1 every player counts as active and every darts box is shown empty. With two
			// players and index 1, box 0 is hidden and cleared, and box 1 shows player 1's last
			// turn.
			bool profileIsActive = (i == activePlayerIndex) || (activePlayerIndex == -1);
			profileBoxes[i].ConfigureWithLegInfo(gameRules, matchInfos[i].LastLeg);
			profileBoxes[i].ConfigureAsActivePlayer(profileIsActive);
			
			dartsThrownBoxes[i].gameObject.SetActive(profileIsActive);
			if (i == activePlayerIndex) {
				PlayerTurnInfo turnInfo = matchInfos[activePlayerIndex].LastTurn;
				dartsThrownBoxes[i].ConfigureWithTurnInfo(turnInfo);
			} else {
				dartsThrownBoxes[i].ConfigureWithTurnInfo(null);
			}
		}
		
		if (scoreboard != null) {
			scoreboard.ConfigureWithMatchInfos(matchInfos, activePlayerIndex);
		}
	}

	void Update () {
		// if screen has been resized, correct the position
		if (configuredScreenSize.x != Screen.width ||
			configuredScreenSize.y != Screen.height) {
			LayoutDartsThrownBoxes();
			if (closeupCam != null) {
				ConfigureCloseUpCamViewPort();
			}
			configuredScreenSize.x = Screen.width;
			configuredScreenSize.y = Screen.height;
		}
	}

	void LayoutDartsThrownBoxes () {
		// extra space above the dartboard in local units, plus part of the box height
		var dartRect = FirstPersonCameraController.DartboardRect();
		// The pixel height above the board, divided by the canvas's y scale, gives canvas units.
		// Each box sits that high plus 60% of its own height.
		float extraSpace = Screen.height - dartRect.yMax;
		extraSpace /= transform.localScale.y;
		foreach (var dartsThrownBox in dartsThrownBoxes) {
			var rectTransform = dartsThrownBox.GetComponent<RectTransform>();
			var position = (Vector3)rectTransform.anchoredPosition;
			position.y = extraSpace + (rectTransform.sizeDelta.y * 0.6f);
			rectTransform.anchoredPosition = position;
		}
	}
	
	void ConfigureCloseUpCamViewPort() {
		var dartRect = FirstPersonCameraController.DartboardRect();
		// In portrait the free strip is the screen height minus the board height. When banner ads
		// are on, the banner's height is taken off the strip and the strip's origin moves up by
		// the same amount. In landscape the free width is used instead.
		if (Screen.width < Screen.height) {
			// portrait
			dartRect.height = Screen.height - dartRect.height;
			if (AdmobController.IsBannerAdsEnabled) {
				Vector2 adSize = AdmobController.BannerPixelSize;
				dartRect.height -= adSize.y;
				dartRect.y += adSize.y;
			}
		} else {
			dartRect.width = Screen.width - dartRect.width;
		}
		
		// Without an image, the camera draws straight to the screen. Each pixel value is divided
		// by the screen size to get a viewport fraction, so 200 px on a 1000 px wide screen
		// becomes 0.2.
		if (closeupCamImage == null) {
			Rect viewportRect = new Rect();
			viewportRect.x = dartRect.x / Screen.width;
			viewportRect.y = dartRect.y / Screen.height;
			viewportRect.width = dartRect.width / Screen.width;
			viewportRect.height = dartRect.height / Screen.height;
			closeupCam.GetComponent<Camera>().rect = viewportRect;
		} else {
			// With an image, the camera fills its whole texture. The free rect is scaled into
			// canvas units and set as offsets on an image anchored to the bottom edge in portrait,
			// or the left edge in landscape.
			Camera cam = closeupCam.GetComponent<Camera>();
			Rect scaledDartRect = new Rect(dartRect);
			scaledDartRect.x /= transform.localScale.x;
			scaledDartRect.y /= transform.localScale.y;
			scaledDartRect.width /= transform.localScale.x;
			scaledDartRect.height /= transform.localScale.y;
			cam.rect = new Rect(0,0,1,1);
			
			RectTransform rt = closeupCamImage.rectTransform;
			if (Screen.width < Screen.height) {
				rt.anchorMin = Vector2.zero;
				rt.anchorMax = new Vector2(1, 0);
				rt.offsetMin = new Vector2(0, scaledDartRect.yMin);
				rt.offsetMax = new Vector2(1, scaledDartRect.yMax);
			} else {
				rt.anchorMin = Vector2.zero;
				rt.anchorMax = new Vector2(0, 1);
				rt.offsetMin = new Vector2(scaledDartRect.xMin, 0);
				rt.offsetMax = new Vector2(scaledDartRect.xMax, 1);
			}
			var screenRect = closeupCamImage.rectTransform.rect;
			// Matching the camera's aspect to the image's rect keeps the picture from being
			// stretched.
			cam.aspect = screenRect.width / screenRect.height;
		}
	}
	
	public void PauseButtonPushed() {
		// Does nothing if no object is tagged GameController.
		GameObject gameControlObject = GameObject.FindGameObjectWithTag("GameController");
		if (gameControlObject != null) {
			GameController controller = gameControlObject.GetComponent<GameController>();
			controller.PauseGame();
		}
	}
}
