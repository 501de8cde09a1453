/*
 * Works out, once at class initialization, the catalogue ids of every flight, shaft and barrel
 * enum value marked as owned by default. Ownership checks are plain set lookups, so this inventory
 * owns exactly those default items and nothing else.
 */
using System.Collections.Generic;

public class DefaultInventory : Inventory {
	/// <summary>
	/// Filled by the static initializer before first use and never changed afterwards.
	/// </summary>
	private static HashSet<string> ownedByDefaultItemIds = DefaultInventory.GetOwnedByDefaultItems();
	private static HashSet<string> GetOwnedByDefaultItems() {
		var s = new HashSet<string>();

		foreach (Bullsi.DartFlight flight in System.Enum.GetValues(typeof(Bullsi.DartFlight)))
			if (flight.isOwnedByDefault())
				s.Add (flight.GetCatalogueIdentifier());

		foreach (Bullsi.DartShaft shaft in System.Enum.GetValues(typeof(Bullsi.DartShaft)))
			if (shaft.isOwnedByDefault())
				s.Add (shaft.GetCatalogueIdentifier());

		foreach (Bullsi.DartBarrel barrel in System.Enum.GetValues(typeof(Bullsi.DartBarrel)))
			if (barrel.isOwnedByDefault())
				s.Add (barrel.GetCatalogueIdentifier());
		
		return s;
	}
	public static bool isOwnedByDefault (string id)
	{
		return ownedByDefaultItemIds.Contains (id);
	}
	public bool ownsItemId (string id)
	{
		return isOwnedByDefault (id);
	}
}
