/*
 * Carousel item exposing its email address through a read-only property.
 */
using UnityEngine;

public class EmailCarouselItem : CarouselItem {

	public string emailAddress;

	public string EmailAddress {
		get { return emailAddress; }
	}
}
