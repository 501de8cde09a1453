/*
 * Shows the shared static SKU's description and hands the SKU to the purchase button; while the
 * SKU is null the description is blank and the button shows loading.
 */
using UnityEngine;

using QUAVITO;
using static Bullsi;

using Prime31;

public class PurchaseCarouselItemPanel : CarouselItemPanel
{
	public CarouselPurchaseButton purchaseButton;

	public static GoogleSkuInfo removeAdsSku;
	
	public override void ConfigureWithItem(CarouselItem item)
	{
		if(removeAdsSku != null)
		{
			descriptionText.text = removeAdsSku.description;
		}
		else
		{
			descriptionText.text = string.Empty;
		}
		
		purchaseButton.ConfigureWithSku(removeAdsSku);
	}
}
