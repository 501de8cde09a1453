/*
 * Enumerates the placements for an AdMob banner: top, bottom or hidden.
 */
using UnityEngine;
using GoogleMobileAds.Api;


namespace QUAVITO.Monetisation
{
	public enum eAdmobBannerPlacement
	{
		Top,
		Bottom,
		Hidden
	}

}
