/*
 * Keeps an offline player's profile entirely in memory: names and dart choices are plain fields,
 * progress is an OfflineProgression and the inventory a DefaultInventory, and nothing is loaded or
 * saved. The two static factories build the preset first and second players, which differ only in
 * name and dart flight. ProfileManager falls back to the first of these when no profile has been
 * set.
 */
using System;
using UnityEngine;
using static Bullsi;

public class LocalProfile: Profile
{
    #region Constructors

    public LocalProfile() {}

    #endregion

    #region Profile implementation

    private string _firstName = "Offline Player";
    public string  firstName
    {
        get { return _firstName; }
        set { _firstName = value; }
    }

    private string _surname = string.Empty;
    public string  surname
    {
        get { return _surname; }
        set { _surname = value; }
    }

    private string _nickname = string.Empty;
    public string  nickname
    {
        get { return _nickname; }
        set { _nickname = value; }
    }

    public string  fullName
    {
        // Surname defaults to empty, so a preset player reads as its first name plus a trailing
        // space, e.g. "Player 1 ".
        get { return _firstName + " " + _surname; }
    }

    public Texture2D photo {get{return null;}}

    public DateTime  firstLoginTime
    {
        // Returns the current time on every read, so an offline profile always appears to have
        // joined just now.
        get { return DateTime.Now; }
    }

    public LoginType loginType {get{ return LoginType.Offline; }}

    Progression _progress = new OfflineProgression();
    public Progression progress
    {
        get { return _progress; }
    }

    Inventory _inventory = new DefaultInventory();
    public Inventory inventory
    {
        get { return _inventory; }
    }

    #region User dart configuration

    /// <summary>
    /// Used only when the constructor is called directly; both factories replace it through the
    /// darts setter.
    /// </summary>
    private DartConfig[] _darts =
    {
        new DartConfig()
        {
            flight  = DartFlight.QUAVITO,
            shaft   = DartShaft.BlueMetal,
            barrel  = DartBarrel.BrassStandard
        }
    };
    public DartConfig[] darts
    {
        get { return _darts; }
        set { _darts = value; }
    }

    #endregion // User dart configuration

    #endregion

    #region Static methods

    public static LocalProfile CreatePlayer1()
    {
        return new LocalProfile()
        {
            firstName = "Player 1",
            darts = new DartConfig[] {new DartConfig()
                {
                    flight  = DartFlight.StandardRed,
                    shaft   = DartShaft.PlasticWhite,
                    barrel  = DartBarrel.BlackMetalStandard
                }}
        };
    }

    public static LocalProfile CreatePlayer2()
    {
        return new LocalProfile()
        {
            firstName = "Player 2",
            darts = new DartConfig[] {new DartConfig()
                {
                    flight  = DartFlight.StandardBlue,
                    shaft   = DartShaft.PlasticWhite,
                    barrel  = DartBarrel.BlackMetalStandard
                }}
        };
    }

    #endregion
}
