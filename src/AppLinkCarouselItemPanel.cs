/*
 * Panel for app-link carousel items; after the base class sets the description, the button reads
 * "launch" when the app is installed and "install" otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

using static Bullsi;

public class AppLinkCarouselItemPanel : CarouselItemPanel 
{
	public Text buttonLabel;
	
	public override void ConfigureWithItem(CarouselItem item)
	{
		base.ConfigureWithItem(item);

		var appLinkItem = item as AppLinkCarouselItem;
		if(appLinkItem == null)
		{
			return;
		}

		if(QUAVITO.AppLauncher.IsAppInstalled(appLinkItem.BundleID()))
		{
			buttonLabel.LocaliseAndSetText("${AppLinkLaunchButtonTitle}");
		}
		else
		{
			buttonLabel.LocaliseAndSetText("${AppLinkInstallButtonTitle}");
		}
	}

}
