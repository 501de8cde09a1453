/*
 * Adds the pack description from a PackDetails component on the item; items without one leave that
 * label unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

using static Bullsi;

public class PackCarouselItemPanel : CarouselItemPanel 
{
	public Text packDescriptionLabel;
	
	public override void ConfigureWithItem(CarouselItem item)
	{ 
		base.ConfigureWithItem(item);

		var packDetails = item.GetComponent<PackDetails>();
		if(packDetails != null)
		{
			packDescriptionLabel.LocaliseAndSetText(packDetails.description);
		}

	}
}
