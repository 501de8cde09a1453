/*
 * Fills title, description and price for a shop item. This overload takes the purchasable
 * alongside the item, does not call the base ConfigureWithItem, and writes the price as plain
 * integer text.
 */
using UnityEngine;
using QUAVITO;
using UnityEngine.UI;

public class ProShopCarouselItemPanel : CarouselItemPanel 
{
	public Text titleLabel;
	public Text priceLabel;

	public Purchasable purchasableItem;
	
	public void ConfigureWithItem(CarouselItem item, Purchasable purchasableItem)
	{
		titleLabel.LocaliseAndSetText(item.Title());

		if(descriptionText != null)
		{
			descriptionText.LocaliseAndSetText(item.Description());
		}

		this.purchasableItem = purchasableItem;

		if(priceLabel != null && purchasableItem != null)
		{
			priceLabel.SetText(string.Empty + purchasableItem.Price);
		}
	}
}
