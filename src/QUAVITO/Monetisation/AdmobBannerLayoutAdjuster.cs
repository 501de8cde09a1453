using UnityEngine;

// USAGE:
//	Attach this script to a canvas. It customises the layout offsets of that and all children canvases to ensure space is reserved for AdMob ads, 
// or are otherwise maximised if ads are turned off.
//	This allows all other canvases in the scene to ignore the ad banner; however be aware that setting exact pixel values in an ad-affected canvas will have unpredictable results!

namespace QUAVITO.Monetisation
{
	public class AdmobBannerLayoutAdjuster : MonoBehaviour
	{
		#region Unity Actions

		private void Awake ()
		{
		}
	
	    /// <summary>
	    /// Lays out once at Start. Later changes only re-layout after isStarted is set, so
	    /// state-change notifications that arrive before Start are ignored.
	    /// </summary>
	    private void Start ()
		{
			LayoutForAdmobBanner();
			isStarted = true;
	    }

		private void LayoutForAdmobBanner()
		{
			var transform = GetComponent<RectTransform>();
			
			var placement = AdmobController.BannerPlacement;
			
			// With no banner showing, the canvas fills its whole parent.
			if (!AdmobController.IsBannerAdsEnabled || placement == eAdmobBannerPlacement.Hidden)
			{
				transform.anchorMin = new Vector2(0,0);
				transform.anchorMax = new Vector2(1,1);
				transform.offsetMin = new Vector2(0,0);
				transform.offsetMax = new Vector2(0,0);
				return;
			}
			
			var canvas = GetComponentInParent<Canvas>();

			// Screen height in canvas units. The banner's pixel size is divided by the same scale
			// factor, so subtracting it leaves the height the content can use.
			var contentHeight = Mathf.Floor(canvas.pixelRect.height / canvas.scaleFactor);	// height not including ad banner
			
			var bannerSize = AdmobController.BannerPixelSize;
			
			bannerSize /= canvas.scaleFactor;

			switch (placement)
			{
				case eAdmobBannerPlacement.Top:
					contentHeight -= bannerSize.y;	
					// A top banner keeps the content anchored to the bottom edge, and a bottom
					// banner anchors it to the top edge.
					transform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom,0,contentHeight);
					break;
				
				case eAdmobBannerPlacement.Bottom:
					contentHeight -= bannerSize.y;	
					transform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0,contentHeight);
					break;
	
				case eAdmobBannerPlacement.Hidden:
					break;
			}
		}

		#endregion
		
		#region  Notification Handling
		
		public void OnAdmobBannerStateChanged()
		{
			Debug.Log("OnAdmobBannerStateChanged, isStarted = " + isStarted);
			
			if (!isStarted)
			{
				return;
			}
			
			LayoutForAdmobBanner();
		}
		#endregion

		#region  Private variables
		
		private bool isStarted;
		
		#endregion
	}
}
