/*
 * Runs the achievement screen. On start it hides the Facebook share button for non-Facebook
 * profiles, recenters the done button and fades the scene in. The done button fades out to the
 * title scene, and the share button opens a Facebook link share whose outcome is only logged.
 */
using UnityEngine;
using QUAVITO;
using static Bullsi;
using Facebook.Unity;

public class AchievementController : MonoBehaviour
{
	public GameObject doneButton;
	public GameObject facebookShareButton;

	// Use this for initialization
	void Start()
	{
		if(ProfileManager.currentProfile.loginType != LoginType.Facebook)
		{
			facebookShareButton.SetActive(false);

			// Only x is changed to 0, so the done button moves to its parent's horizontal center
			// and keeps its y and z.
			Vector3 newPos = doneButton.transform.localPosition;
			newPos.x = 0f;

			doneButton.transform.localPosition = newPos;
		}
		
		SceneFader.FadeIn(0f);
	}
	
	public void DoneButtonPushed()
	{
		SceneFader.FadeOutAndLoadScene(Scene.Title);
	}

	public void FacebookShareButtonPushed()
	{
		FB.ShareLink(new System.Uri("http://appstore.example/bullsi_world_darts"), Application.productName, "Download Now", new System.Uri("http://share.example/bullsi_world_darts_app/share/bdo_trophy_winner.png"), ProcessFacebookResult);
	}

	/// <summary>
	/// Callback for the share dialog. It checks null first, then error, then cancellation, and each
	/// logs a warning and returns. Only a result with no error that was not cancelled reaches the
	/// success logs.
	/// </summary>
	protected void ProcessFacebookResult(IResult result)
	{
		if (result == null)
		{
			Debug.LogWarning("Facebook share failed: Null Response");
			return;
		}

		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.LogWarning("Facebook share failed: " + result.Error);
			return;
		}
		else if (result.Cancelled)
		{
			if (!string.IsNullOrEmpty(result.RawResult))
			{
				Debug.LogWarning("Facebook share cancelled: " + result.RawResult);
			}
			else
			{
				Debug.LogWarning("Facebook share cancelled: Empty Response");
			}
			return;
		}

		Debug.Log("Facebook share sucessful, result: " + result);

		if (!string.IsNullOrEmpty(result.RawResult))
		{
			Debug.Log("Raw result: " + result.RawResult);
		}
	}
}
