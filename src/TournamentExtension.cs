/*
 * Maps tournament enum values to config asset paths and loads the config with Unity's
 * Resources.Load.
 */
using System.Collections.Generic;
using UnityEngine;
using static Bullsi;

public static class TournamentExtension
{
    private static Dictionary<Bullsi.Tournament, string> configAssetPaths = new Dictionary<Bullsi.Tournament, string> {
        { Bullsi.Tournament.TELRIREX, "Tournaments/bdo_tournament"}
    };

    /// <summary>
    /// Returns null for a tournament with no table entry. Resources.Load also returns null when the
    /// asset is missing or is not a TournamentConfig.
    /// </summary>
    public static TournamentConfig LoadConfig(this Bullsi.Tournament t)
    {
        if (!configAssetPaths.ContainsKey(t))
        {
            return null;
        }

        return Resources.Load<TournamentConfig>(configAssetPaths[t]);
    }
}
