/*
 * Holds the game's current profile statically and broadcasts a profile-updated event whenever the
 * profile is replaced or a profile asks for it.
 */
using System;
using UnityEngine;

public class ProfileManager
{
    #region Properties

    private static Profile _currentProfile;
    public static Profile currentProfile
    {
        get
        {
            // Reading before any profile is set creates and keeps the offline first player.
            if (_currentProfile == null)
                _currentProfile = LocalProfile.CreatePlayer1();
            return _currentProfile;
        }
        set
        {
            _currentProfile = value;
            SendProfileUpdatedEvent();
        }
    }

    #endregion

    #region Events

    static event EventHandler _profileUpdatedEvent;
    public static event EventHandler profileUpdatedEvent
    {
        add { _profileUpdatedEvent += value; }
        remove { _profileUpdatedEvent -= value; }
    }

    public static void SendProfileUpdatedEvent()
    {
        if (_profileUpdatedEvent != null)
            _profileUpdatedEvent(_currentProfile, null);
    }

    #endregion
}
