/*
 * Component holding a product id, its price text and a panel reference.
 */
using UnityEngine;

public class ProductDetails : MonoBehaviour {
    public CarouselItemPanel panel;
    public string productID;
    public string price;
}
