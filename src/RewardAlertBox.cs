/*
 * Alert box variant with an extra footer label; ShowReward loads the reward prefab and configures
 * it like the base alerts, then fills the footer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using QUAVITO;
using QUAVITO.DataIO;

public class RewardAlertBox : AlertBox
{
	public Text footerLabel;

	public static void ShowReward(string title, string body, string footer, string primaryButtonTitle, 
		string secondaryButtonTitle = null, Action<AlertBox, int> callback = null)
	{
		AuxObjectLoader.LoadObject(Bullsi.Scene.UIObject_RewardAlertBox.GetStringValue(), delegate(GameObject loadedObject){
			
			RewardAlertBox alertBox = loadedObject.GetComponent<RewardAlertBox>();
			alertBox.Configure(title, body, footer, primaryButtonTitle, secondaryButtonTitle);
			// autoDismiss is not set here, so it keeps its default of true and the box closes
			// after any press.
			alertBox.completionCallback = callback;
		});
	}

	public void Configure(string title, string body, string footer, string primaryButtonTitle, string secondaryButtonTitle)
	{
		Configure(title, body, primaryButtonTitle, secondaryButtonTitle);

		footerLabel.LocaliseAndSetText(footer);
	}
}
