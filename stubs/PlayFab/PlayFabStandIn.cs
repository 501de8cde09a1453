// Stand-in for the PlayFab service: calls for a host or a test only (the real SDK has none of these),
// to set up the title's catalogue and currency, forget the in-memory title, or make a CloudScript function fail.
using System;
using PlayFab.Internal;

namespace PlayFab
{
    /// <summary>STAND-IN ONLY. Not part of the PlayFab SDK; the game never calls these.</summary>
    public static class PlayFabStandIn
    {
        /// <summary>Adds (or reprices) an item in a catalogue version, priced in one currency.</summary>
        public static void AddCatalogItem(string catalogVersion, string itemId, string displayName, uint price, string currency = "CO")
        {
            PlayFabTitle.AddCatalogItem(catalogVersion, itemId, displayName, price, currency);
        }

        /// <summary>Adds currency to the logged-in account; returns the new balance.</summary>
        public static int AddVirtualCurrency(int amount, string currency = "CO")
        {
            PlayFabTitle.Account account;
            try
            {
                account = PlayFabTitle.AccountForSession(PlayFabHttp.AuthKey);
            }
            catch (PlayFabTitle.Refusal)
            {
                throw new InvalidOperationException("PlayFabStandIn.AddVirtualCurrency: no client is logged in");
            }
            return PlayFabTitle.AddVirtualCurrency(account, currency, amount);
        }

        /// <summary>Makes every later call of the named CloudScript function answer with a ScriptExecutionError
        /// whose Error is <paramref name="error"/> (and grant nothing); a null error makes it work again.</summary>
        public static void FailCloudScript(string functionName, string error)
        {
            PlayFabTitle.SetFailingFunction(functionName, error);
        }

        /// <summary>Forgets the in-memory title (reloaded from the file at next use, as on a new start), the sessions and
        /// the failing functions, and logs the client out. The file stays.</summary>
        public static void Reset()
        {
            PlayFabTitle.Reset();
            PlayFabHttp.SetAuthKey(null);
        }
    }
}
