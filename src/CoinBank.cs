/*
 * Shows the current profile's coin balance and animates the element in or out as the profile
 * changes. Start clears the label and applies the current profile once. After that, profile update
 * events call the same handler while the component is enabled. A sender that is not an
 * OnlineProfile, including null, shows 0 and hides the element, and an online profile shows its
 * coins and brings the element in.
 */
using UnityEngine;
using UnityEngine.UI;
using QUAVITO.DataIO;

public class CoinBank : MonoBehaviour {
	public const string CurrencyCode = "CO";
	public const string CurrencyName = "Coins";
	
	Animator animator;
	public Text amountLabel;
	
	void Awake() {
		animator = GetComponent<Animator>();
	}
	
	void Start () {
		amountLabel.SetEmpty();
		ProfileUpdated(ProfileManager.currentProfile, null);
	}
	
	void OnEnable() {
		ProfileManager.profileUpdatedEvent += ProfileUpdated;
	}
	
	void OnDisable() {
		ProfileManager.profileUpdatedEvent -= ProfileUpdated;
	}
	 
	// Animate the element into position
	void Show ()
	{
		// Without an Animator, Show and Hide do nothing.
		if (animator != null) {
			animator.SetBool ("IsVisible", true);
		}
	}
	
	// Animate the element out
	void Hide ()
	{
		if (animator != null) {
			animator.SetBool ("IsVisible", false);
		}
	}
	
	#region PublicMethods
	public void DisplayBalance(int newBalance) {
		// "N00" formats with group separators and no decimals, so 12345 shows as "12,345" under an
		// English culture.
		amountLabel.LocaliseAndSetText(newBalance.ToString("N00"));
	}
	
	public void ButtonPushed() {
		AuxObjectLoader.LoadObject(Bullsi.Scene.UIObject_GetCoins.GetStringValue(), delegate(GameObject loadedObject) {
			GetCoinsController controller = loadedObject.GetComponent<GetCoinsController>();
		});
	}
	#endregion

	#region PrivateMethods
	private void ProfileUpdated(object sender, System.EventArgs e) {
		var newProfile = sender as OnlineProfile;
		if (newProfile == null) {
			DisplayBalance(0);
			Hide();
		} else {
			DisplayBalance(newProfile.coins);
			Show();
		}
	}
	#endregion
}
