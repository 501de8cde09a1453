/*
 * Toggles an offline marker from profile updates; the marker is active whenever the sender is not
 * an OnlineProfile, null included.
 */
using System;
using UnityEngine;

using QUAVITO;

public class OfflineIndicator : MonoBehaviour
{
	[Tooltip("This object will be enabled when offline and disabled when online")]
	public GameObject offlineIndicator;

	void Start()
	{
		// Applies the current profile once so the marker is correct before any update event
		// arrives.
		ProfileUpdated(ProfileManager.currentProfile, null);
	}

	void OnEnable()
	{
		ProfileManager.profileUpdatedEvent += ProfileUpdated;
	}

	void OnDisable()
	{
		ProfileManager.profileUpdatedEvent -= ProfileUpdated;
	}
	
	void ProfileUpdated(object sender, EventArgs e)
	{
		var newOnlineProfile = sender as OnlineProfile;

		offlineIndicator.SetActive(newOnlineProfile == null);
	}
}
