/*
 * Holds the background colour and tile that TileSkyBox applies in Awake.
 */
using UnityEngine;

public class TileSkyBoxConfig : MonoBehaviour {
	public Color backgroundColour;
	public Texture backgroundTile;
}
