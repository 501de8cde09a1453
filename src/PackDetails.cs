/*
 * Component holding a pack's product id, description and panel reference.
 */
using UnityEngine;

public class PackDetails : MonoBehaviour {
    public CarouselItemPanel panel;
    public string productID;
    public string description;
}
