/*
 * Shows modal alert prefabs, loaded by name through AuxObjectLoader, and reports which button
 * closed them. Each static Show method loads its prefab. In the load callback it fetches the
 * AlertBox component, fills the labels through Configure, and stores the callback and dismissal
 * flag on that instance. ButtonPushed can be reached from the UI buttons or from the Android back
 * button in Update. It passes the button index to the callback and then destroys the alert if
 * autoDismiss is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using QUAVITO;
using QUAVITO.DataIO;

public class AlertBox : MonoBehaviour
{
	public Text titleLabel;
	public Text bodyLabel;
	public Text warningLabel;
	public GameObject primaryButton;
	public GameObject secondaryButton;
	public Text primaryButtonLabel;
	public Text secondaryButtonLabel;

	/// <summary>
	/// Invoked with this box and the pressed button index; when it is null, a press only dismisses
	/// the box (if autoDismiss is set).
	/// </summary>
	protected Action<AlertBox, int> completionCallback;
	/// <summary>
	/// When false, the box stays open after a press and the callback has to call Dismiss itself.
	/// </summary>
	protected bool autoDismiss = true;
	
	public static void ShowNormal(string title, string body, string primaryButtonTitle, string secondaryButtonTitle = null, 
		Action<AlertBox, int> callback = null, bool autoDismiss = true)
	{
		// see AuxObjectLoader for more details on external asset loading

		AuxObjectLoader.LoadObject(Bullsi.Scene.UIObject_AlertBox.GetStringValue(), delegate(GameObject loadedObject){
			
			AlertBox alertBox = loadedObject.GetComponent<AlertBox>();
			alertBox.Configure(title, body, primaryButtonTitle, secondaryButtonTitle);
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
		
		});
	}

	public static void ShowWarning(string title, string body, string primaryButtonTitle, string secondaryButtonTitle = null, 
		Action<AlertBox, int> callback = null, bool autoDismiss = true)
	{
		AuxObjectLoader.LoadObject(Bullsi.Scene.UIObject_WarningAlertBox.GetStringValue(), delegate(GameObject loadedObject){
			
			AlertBox alertBox = loadedObject.GetComponent<AlertBox>();
			alertBox.Configure(title, body, primaryButtonTitle, secondaryButtonTitle);			
			alertBox.warningLabel.LocaliseAndSetText("${AlertBoxWarningLabel}");
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
		
		});
	}

	public static void ShowError(string title, string body, string primaryButtonTitle, string secondaryButtonTitle = null, 
		Action<AlertBox, int> callback = null, bool autoDismiss = true)
	{
		// Uses the same warning prefab as ShowWarning; only the localised key written to
		// warningLabel differs.
		AuxObjectLoader.LoadObject(Bullsi.Scene.UIObject_WarningAlertBox.GetStringValue(), delegate(GameObject loadedObject){
			
			AlertBox alertBox = loadedObject.GetComponent<AlertBox>();
			alertBox.Configure(title, body, primaryButtonTitle, secondaryButtonTitle);
			alertBox.warningLabel.LocaliseAndSetText("${AlertBoxErrorLabel}");
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
		
		});
	}

	public static void ShowCustomScene(Bullsi.Scene scene, Action<AlertBox, int> callback = null, bool autoDismiss = true)
	{
		// Configure is not called here, so the labels keep whatever text the custom prefab already
		// holds.
		AuxObjectLoader.LoadObject(scene.GetStringValue(), delegate(GameObject loadedObject){
			
			AlertBox alertBox = loadedObject.GetComponent<AlertBox>();
			alertBox.completionCallback = callback;
			alertBox.autoDismiss = autoDismiss;
		
		});
	}

	void Start ()
	{
	
	}
	
	public void Configure(string title, string body, string primaryButtonTitle, string secondaryButtonTitle)
	{
		titleLabel.LocaliseAndSetText(title);
		bodyLabel.LocaliseAndSetText(body);

		primaryButtonLabel.LocaliseAndSetText(primaryButtonTitle);

		// Passing null hides the secondary button; an empty string still shows it.
		if(secondaryButtonTitle != null)
		{
			secondaryButtonLabel.LocaliseAndSetText(secondaryButtonTitle);
		}
		else
		{
			secondaryButton.SetActive(false);

			// move the primary button over to the center
			
			var pos = primaryButton.transform.localPosition;
			// Only x is reset, in the parent's local space, so the button keeps its height and
			// depth.
			pos.x = 0;
			primaryButton.transform.localPosition = pos;
		}
	}

	void Update()
	{
		// on Android, the back button prompts the AlertBox to call the completion callback using buttonIndex == 0. 
		// this calls the callback and dismisses the AlertBox, ensuring all of it's resources are freed.

		if(Input.GetButtonUp("Android Back"))
		{
			// Back is reported as index 0, so callers see it exactly as a press of that button.
			ButtonPushed(0);
			
			// don't continue to Android's default back button behaviour

			Input.ResetInputAxes();
		}
	}

	public void ButtonPushed(int buttonIndex)
	{
		if(completionCallback != null)
		{
			completionCallback(this, buttonIndex);
		}

		// The callback runs before dismissal, so it can still read or use the box.
		if(autoDismiss)
		{
			Dismiss();
		}
	}

	public void Dismiss()
	{
		DestroyObject(this.gameObject);
	}

}
