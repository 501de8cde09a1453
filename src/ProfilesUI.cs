/*
 * Fills two player slots with name labels and photos from a profile array. Each label array is
 * optional and may be shorter than two; a missing profile or a null name blanks the label.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ProfilesUI : MonoBehaviour {
	public Text[] firstNameLabels;
	public Text[] nicknameLabels;
	public Text[] surnameLabels;
	public Image[] profilePictures;

	public void ConfigureWithProfiles(Profile[] profiles) {
		// Only the first two profiles are shown and extra entries are ignored, while a shorter
		// array leaves later slots with a null profile.
		for (int i=0; i<2; i++) {
			Profile profile = null;
			if (i < profiles.Length) {
				profile = profiles[i];
			}
			if (firstNameLabels != null && i < firstNameLabels.Length) {
				if (profile != null && profile.firstName != null) {
					firstNameLabels[i].SetText(profile.firstName);
				}
				else {
					firstNameLabels[i].SetText(string.Empty);
				}
			}
			if (nicknameLabels != null && i < nicknameLabels.Length) {
				if (profile != null && profile.nickname != null) {
					nicknameLabels[i].SetText(profile.nickname);
				}
				else {
					nicknameLabels[i].SetText(string.Empty);
				}
			}
			if (surnameLabels != null && i < surnameLabels.Length) {
				if (profile != null && profile.surname != null) {
					surnameLabels[i].SetText(profile.surname);
				}
				else {
					surnameLabels[i].SetText(string.Empty);
				}
			}
			if (profilePictures != null && i < profilePictures.Length) {
				// Unlike the names, a missing photo leaves the previous sprite in place rather
				// than clearing it.
				if (profile != null && profile.photo != null) {
					Texture2D t = profile.photo;
					Rect rect = new Rect(0, 0, t.width, t.height);
					Vector2 pivot = new Vector2(0.5f, 0.5f);
					Sprite sprite = Sprite.Create(profile.photo, rect, pivot);
					profilePictures[i].sprite = sprite;
				}
			}
		}
	}
}
