/*
 * Records purchases as PlayerPrefs ints under "Purchase_" plus the product ID. A product counts as
 * purchased only when that key exists and holds 1.
 */
using UnityEngine;

public class InAppPurchaseManager {
	public const string RemoveAds_ProductID = "com.veltelio.darts.remove_adverts";

	private static string ProductPurchaseKey(string productID)
	{
		return "Purchase_"+productID;
	}

	public static bool IsProductPurchased (string productID)
	{
		var purchaseKey = ProductPurchaseKey(productID);

		if (!PlayerPrefs.HasKey (purchaseKey)) {
			return false;	
		}

		return PlayerPrefs.GetInt(purchaseKey) == 1;
	}

	public static void SetProductPurchased(string productID)
	{
		var purchaseKey = ProductPurchaseKey(productID);

		PlayerPrefs.SetInt (purchaseKey, 1);
		// Writes the prefs to disk at once instead of waiting for the application to quit.
		PlayerPrefs.Save ();
	}
}
