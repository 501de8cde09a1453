/*
 * Purchase button that shows a localised purchase title with the store price and becomes clickable
 * once a SKU is supplied; while the SKU is null it shows a disabled loading placeholder.
 */
using UnityEngine;
using UnityEngine.UI;

using QUAVITO;
using static Bullsi;

using Prime31;

public class CarouselPurchaseButton : BullsiButton
{
	public UnityEngine.UI.Text titleText;
	public UnityEngine.UI.Text priceText;
	
	public void ConfigureWithSku(GoogleSkuInfo sku)
	{
		if(sku != null)
		{
			titleText.LocaliseAndSetText("${Purchase}");
			priceText.text = sku.price;
			
			var button = GetComponent<UnityEngine.UI.Button>();
			button.interactable = true;
		}
		else
		{
			titleText.LocaliseAndSetText("${Loading}");
			priceText.text = "...";

			var button = GetComponent<UnityEngine.UI.Button>();
			button.interactable = false;
		}	

	}

}
