/*
 * Closes the credits screen by destroying its whole object when the back button is pressed.
 */
using UnityEngine;

public class CreditsUIController : MonoBehaviour {
	public void BackButtonPushed() {
		DestroyObject(gameObject);
	}
}
