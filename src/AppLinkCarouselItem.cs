using UnityEngine;

/// <summary>
/// A carousel item that links to another app: launched when installed, otherwise its store page.
/// </summary>
public class AppLinkCarouselItem : CarouselItem {

	public string bundleID;
	public string appLink;

	public string BundleID() {
		return bundleID;
	}

	public string AppLink() {
		return appLink;
	}
}
