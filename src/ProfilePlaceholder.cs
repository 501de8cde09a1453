/*
 * A scene component that acts as its own profile, inventory and progression, so every value comes
 * from fields set in the inspector. Progress and rank follow the tournament-round and trophy-count
 * fields, every item counts as owned, and nothing is loaded or saved.
 */
using System;
using UnityEngine;
using static Bullsi;

public class ProfilePlaceholder : MonoBehaviour, Inventory, Profile, Progression
{
    #region Properties

    [Header("Profile Info")]
    public string           _firstName      = string.Empty;
    public string           _surname        = string.Empty;
    public string           _nickname       = string.Empty;
    public LoginType        _loginType      = LoginType.Guest;
    /// <summary>
    /// Evaluated when the component is constructed, giving a first login twelve hours before that
    /// moment.
    /// </summary>
    public DateTime         _firstLoginTime = DateTime.Now.AddHours(-12);

    #region Tournament progression

    [Header("Tournament Progression (Highest Round)")]
    public int bdoTournamentRound         = 0;
    public int localTournamentRound       = 0;
    public int countyTournamentRound      = 0;
    public int nationalTournamentRound    = 0;
    public int internationalTournamentRound   = 0;
    public int worldTournamentRound       = 0;
    public int georgiesChallengeRound     = 0;

    /// <summary>
    /// Maps each tournament to its inspector field; any tournament not listed reports round 0.
    /// </summary>
    public int highestRoundForTournament(Tournament tournament)
    {
        switch (tournament)
        {
            case Tournament.TELRIREX:           return bdoTournamentRound;
            case Tournament.Local:              return localTournamentRound;
            case Tournament.County:             return countyTournamentRound;
            case Tournament.National:           return nationalTournamentRound;
            case Tournament.International:      return internationalTournamentRound;
            case Tournament.World:              return worldTournamentRound;
            case Tournament.Gegorgies:          return georgiesChallengeRound;
            default:                            return 0;
        }
    }

    /// <summary>
    /// Always false, so no tournament reports saved data.
    /// </summary>
    public virtual bool hasSaveDataForTournament(Tournament tournament)
    {
        return false;
    }

    #endregion // Tournament progression

    #region Trophies won

    [Header("Trophies Won Count")]
    public int wonLocal             = 0;
    public int wonCounty            = 0;
    public int wonInternational     = 0;
    public int wonWorld             = 0;

    // Skills trophies
    public int wonOneEighty         = 0;
    public int wonBullseye          = 0;
    public int wonCheckout          = 0;
    public int wonNineDartFinish    = 0;

    public int wonShield            = 0;

    public int wonTriTrophyTBC      = 0;
    public int wonGeorgiesTankard   = 0;
    public int wonBDOWorldChampion  = 0;

    public bool enableOverride  = true;

    /// <summary>
    /// True once the matching count is at least 1; e.g. wonWorld 2 gives true for Trophy.World.
    /// </summary>
    public bool hasWonTrophy(Trophy trophy)
    {
        return wonCountForTrophy(trophy) > 0;
    }

    public int wonCountForTrophy(Trophy trophy)
    {
        switch (trophy)
        {
            case Trophy.Local:                  return wonLocal;
            case Trophy.County:                 return wonCounty;
            case Trophy.International:          return wonInternational;
            case Trophy.World:                  return wonWorld;
            case Trophy.OneHundredAndEighty:    return wonOneEighty;
            case Trophy.Bullseye:               return wonBullseye;
            case Trophy.Checkout:               return wonCheckout;
            case Trophy.NineDartFinish:         return wonNineDartFinish;
            case Trophy.Shield:                 return wonShield;
            case Trophy.TriTrophyTBC:           return wonTriTrophyTBC;
            case Trophy.GeorgiesTankard:        return wonGeorgiesTankard;
            case Trophy.TELRIREXWorldChampion:  return wonBDOWorldChampion;
            // Any trophy not listed counts as never won.
            default:                            return 0;
        }
    }

    #endregion // Trophies won

    #endregion

    public string firstName
    {
        get { return _firstName; }
        set { _firstName = value; }
    }

    public string surname
    {
        get { return _surname; }
        set { _surname = value; }
    }

    public string nickname
    {
        get { return _nickname; }
        set { _nickname = value; }
    }

    public string fullName
    {
        // Puts the nickname in quotes between the names, e.g. A, B and C give A "B" C; empty parts
        // still keep their spaces and quotes.
        get { return _firstName + " \"" + _nickname + "\" " + _surname; }
    }

    public Texture2D photo {get{return null;}}

    public LoginType loginType {get{ return _loginType; } set { _loginType = value; }}

    public DateTime firstLoginTime {
        get { return _firstLoginTime; }
        set { _firstLoginTime = value; }
    }

    public Bullsi.DartConfig[] _darts;
    public Bullsi.DartConfig[] darts
    {
        get { return _darts; }
        set { _darts = value; }
    }

    #region Progression implementation

    public Progression progress
    {
        // The component is its own progression, so rank and trophy queries read the fields above.
        get { return this; }
    }

    public Rank rank
    {
        // Runs the shared rank rules on these fields; e.g. localTournamentRound 3 with everything
        // else at 0 gives County.
        get { return DefaultProgression.RankForProgression(this); } // default rank
    }

    #endregion

    public Inventory inventory
    {
        // The component is also its own inventory, so every item id counts as owned.
        get { return this; }
    }

    public bool ownsItemId(string id)
    {
        return true;
    }
}
