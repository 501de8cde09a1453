/*
 * Fills the match intro screen by passing the match state to the MatchDetailsUI and ProfilesUI on
 * this object, so both components must be present.
 */
using UnityEngine;

public class IntroUIController : MonoBehaviour {
	public void Configure(MatchState matchState) {
		MatchDetailsUI detailsUI = GetComponent<MatchDetailsUI>();
		detailsUI.ConfigureWithMatchState(matchState);
		
		ProfilesUI profilesUI = GetComponent<ProfilesUI>();
		profilesUI.ConfigureWithProfiles(matchState.profiles.ToArray());
	}
}
