using UnityEngine;

using QUAVITO;
using static Bullsi;

public class BackButton : BullsiButton
{
	void Update()
	{
		if(Input.GetButtonUp("Android Back"))
		{
			// simulate a button press

			var button = GetComponent<UnityEngine.UI.Button>();
			// Invoking onClick runs whatever handlers are wired to it in the scene, not only
			// BackButtonPushed.
			button.onClick.Invoke();
			
			// don't continue to Android's default back button behaviour

			Input.ResetInputAxes();
		}
	}

	public void BackButtonPushed()
	{
		// Falls back to the title scene when there is no previous scene to return to.
		if(!SceneFader.FadeOutAndLoadPreviousScene())
		{
			SceneFader.FadeOutAndLoadScene(Bullsi.Scene.Title);
		}
	}
}
