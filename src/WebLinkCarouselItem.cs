/*
 * Carousel item storing a web link that WebLink returns.
 */
using UnityEngine;

public class WebLinkCarouselItem : CarouselItem {

	public string webLink;

	public string WebLink() {
		return webLink;
	}
}
