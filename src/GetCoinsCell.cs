/*
 * One row in the coin store list, with an icon, name, price and banner. The banner starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCoinsCell : MonoBehaviour {
	// public
	public Image icon;
	public Text nameLabel;
	public Text priceLabel;
	public GameObject banner;
	public Text bannerLabel;
	
	// Use this for initialization
	void Start () {
		banner.SetActive(false);
	}
}
