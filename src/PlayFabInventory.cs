/*
 * Tracks which catalogue items a PlayFab player owns, and counts default-owned items as owned as
 * well as purchased ones.
 */
using System;
using System.Collections.Generic;

using PlayFab.ClientModels;

public class PlayFabInventory: Inventory
{
    #region Inventory implementation

    private List<ItemInstance> catalogueItems;
    private HashSet<string> ownedItemIds;

    public PlayFabInventory(List<ItemInstance> items)
    {
        catalogueItems = new List<ItemInstance>();
        ownedItemIds = new HashSet<string>();
        AddPurchasedItems(items);
    }

    public void AddPurchasedItems(List<ItemInstance> items)
    {
        // A null list, as passed when a profile first builds an empty inventory, adds nothing.
        if (items == null)
            return;
        catalogueItems.AddRange(items);
        // Repeated item ids collapse into one set entry.
        foreach (ItemInstance item in items)
            ownedItemIds.Add(item.ItemId);
    }

    public bool ownsItemId(string id)
    {
        return DefaultInventory.isOwnedByDefault(id) || ownedItemIds.Contains(id);
    }

    #endregion
}
