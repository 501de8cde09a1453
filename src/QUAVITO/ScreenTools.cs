/*
 * Converts between pixels and density-independent units, using 160 dpi as the one-to-one baseline.
 * Also estimates the screen's longer side in inches.
 */
using UnityEngine;

namespace QUAVITO
{
	public static class ScreenTools
	{
	    public static float DPToPixel
	    {
	        get
	        {
				return Screen.dpi / 160;
	        }
	    }
	
	    public static float PixelToDP
	    {
	        get
	        {
				return 160 / Screen.dpi;
	        }
	    }
	
	    /// <summary>
	    /// The result is floored, so 50 dp at 250 dpi is 78.125 pixels and comes out as 78.
	    /// </summary>
	    public static float ConvertDPToPixel(float dpSize)
	    {
	        return Mathf.Floor(dpSize * DPToPixel);
	    }
	
	    public static float ConvertPixelToDP(float pixelSize)
	    {
	        return Mathf.Floor(pixelSize * PixelToDP);
	    }

		public static float PhysicalHeightInInches()
		{
			// Uses the longer side, so the result is the same in either orientation.
			if (Screen.height > Screen.width)
			{
				return Screen.height / Screen.dpi;
			}
			else
			{
				return Screen.width / Screen.dpi;
			}
		}
	}
}
