/*
 * Buys an item from the "DartComponents" catalog with the virtual currency "CO" and can fetch that
 * whole catalog. When a purchase succeeds, the cached PlayFab profile's coin count is lowered by
 * the price, its balance is refreshed, and the granted items go to its inventory before the
 * caller's success callback runs. The error details of a failure are not passed on.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using PlayFab;

using QUAVITO.Monetisation;

public class PlayFabPurchasable : Purchasable
{
	public PlayFabPurchasable(string identifier, int price)
	{
		Identifier = identifier;
		Price = price;
	}
	
	public override void Purchase(Action success, Action failure)
	{
		PurchaseItemRequest request = new PurchaseItemRequest() {
			CatalogVersion = "DartComponents",
			VirtualCurrency = "CO",
			ItemId = Identifier,
			Price = Price
		};

		PlayFabClientAPI.PurchaseItem(request,
			delegate(PurchaseItemResult result)
	        {
	            PlayFabProfile profile = ProfileManager.currentProfile as PlayFabProfile;
	            if (profile != null)
	            {
					// The local coin count drops by the price straight away; RefreshBalance then
					// reloads it.
					profile.coins -= Price;
					profile.RefreshBalance();

					PlayFabInventory inventory = profile.inventory as PlayFabInventory;
					if (inventory != null)
					{
						inventory.AddPurchasedItems(result.Items);
					}
				}
				if (success != null) success();
			},
			delegate(PlayFabError error)
			{
				if (failure != null) failure();
			});
	}
	
	public static void DownloadCatalogue(Action<List<CatalogItem>> success, Action<string> failure)
	{
		GetCatalogItemsRequest request = new GetCatalogItemsRequest { CatalogVersion = "DartComponents" };
		PlayFabClientAPI.GetCatalogItems(request, 
			delegate(GetCatalogItemsResult result)
	        {
	            if (success != null) success(result.Catalog);
			},
			delegate(PlayFabError error)
			{
				// Only the error message text reaches the caller.
				if (failure != null) failure(error.ErrorMessage);
			});
	}
}
