/*
 * Configures a carousel game or level button from a lock flag. Both methods hide the padlock,
 * medal and best-score overlays and set interactability to the opposite of isLocked. For a locked
 * button they also show the padlock with a localised locked title.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using QUAVITO;
using static Bullsi;

public class CarouselGameButton : BullsiButton
{
	public Text titleText;
	public Image padlockImage;
	public Image medalImage;
	public Text bestScoreText;
	
	public void ConfigureWithGameSpecs(Hashtable gameSpecs, bool isLocked)
	{
		padlockImage.gameObject.SetActive(false);
		medalImage.gameObject.SetActive(false);
		bestScoreText.gameObject.SetActive(false);
		
		var button = GetComponent<Button>();
		// Locked buttons cannot be clicked, so no click handler fires for them.
		button.interactable = !isLocked;
		
		if(isLocked)
		{
			titleText.LocaliseAndSetText("${GameButtonTitleLocked}");
			padlockImage.gameObject.SetActive(true);
			return;
		}
	}
	
	public void ConfigureWithLevelSpecs(Bullsi.GameType gameID, Hashtable levelSpecs, bool isLocked)
	{
		padlockImage.gameObject.SetActive(false);
		medalImage.gameObject.SetActive(false);
		bestScoreText.gameObject.SetActive(false);

		var button = GetComponent<Button>();
		button.interactable = !isLocked;
		
		if(isLocked)
		{
			titleText.LocaliseAndSetText("${GameButtonTitleLocked}");
			padlockImage.gameObject.SetActive(true);
			return;
		}
	}
}
