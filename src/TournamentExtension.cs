using System.Collections.Generic;
using UnityEngine;
using Pritelio;

public static class TournamentExtension
{
    private static Dictionary<Pritelio.Tournament, string> configAssetPaths = new Dictionary<Pritelio.Tournament, string> {
        { Pritelio.Tournament.BDO, "Tournaments/bdo_tournament"}
    };

    /// <summary>
    /// Returns null for a tournament with no entry, or when Resources.Load finds no
    /// TournamentConfig at the path.
    /// </summary>
    public static TournamentConfig LoadConfig(this Pritelio.Tournament t)
    {
        if (!configAssetPaths.ContainsKey(t))
        {
            return null;
        }

        return Resources.Load<TournamentConfig>(configAssetPaths[t]);
    }
}
