/*
 * Animates this object's own skybox material: a tile texture that pans continuously and
 * cross-fades when replaced, and a background colour that blends to a new value. A
 * TileSkyBoxConfig on the same object, if present, sets the first colour and tile in Awake.
 * SetColour and SetTile restart their coroutine by name, so a new request cancels one still
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class TileSkyBox : MonoBehaviour {
	private Skybox skybox; // our own skybox, not the default skybox in the RenderSettings
	private float tileOffset;

	private void Awake() {
		skybox = GetComponent<Skybox>();
		Material skyboxMaterial = skybox.material;
		Material skyboxMaterialCopy = new Material(skyboxMaterial); // necessary, otherwise the prototype skybox material would be modified
		skybox.material = skyboxMaterialCopy;
		TileSkyBoxConfig skyBoxConfig = GetComponent<TileSkyBoxConfig>();
		if (skyBoxConfig != null) {
			Configure(skyBoxConfig);
		}
	}

	private void Update() {
		float panSpeed = 0.25f;
		tileOffset += Time.deltaTime * panSpeed;
		// Keeps the offset in (0, 1]; at 0.25 per second it wraps about every four seconds.
		while (tileOffset > 1.0f) {
			tileOffset--;
		}
		skybox.material.SetFloat("_TileOffset", tileOffset);
	}

	public void Configure(TileSkyBoxConfig config) {
		SetColour(config.backgroundColour);
		SetTile(config.backgroundTile);
	}

	public void SetColour(Color targetColour) {
		StopCoroutine("ChangeColour");
		StartCoroutine("ChangeColour", targetColour);
	}

	public void SetTile(Texture targetTile) {
		StopCoroutine("ChangeTile");
		StartCoroutine("ChangeTile", targetTile);
	}

	private IEnumerator ChangeColour(Color targetColour) {
		Color origColour = skybox.material.GetColor("_Colour");
		float duration = 0.75f;
		float timePos = 0.0f;
		// The weight can pass 1 on the last frame, but Color.Lerp clamps it, so the colour ends
		// exactly on target.
		do {
			timePos += Time.deltaTime;
			float weight = timePos/duration;
			Color colour = Color.Lerp(origColour, targetColour, weight);
			skybox.material.SetColor("_Colour", colour);
			yield return new WaitForEndOfFrame();
		} while (timePos < duration);
	}

	private IEnumerator ChangeTile(Texture targetTile) {
		float duration = 0.25f;
		float alpha = skybox.material.GetFloat("_TileAlpha");
		// Fades the current tile out over up to 0.25 s, swaps the texture at zero alpha, then
		// fades back in.
		while (alpha > 0.0f) {
			alpha = Mathf.Clamp01(alpha - (Time.deltaTime/duration));
			skybox.material.SetFloat("_TileAlpha", alpha);
			yield return new WaitForEndOfFrame();
		}
		skybox.material.SetTexture("_MainTex", targetTile);
		do {
			alpha = Mathf.Clamp01(alpha + (Time.deltaTime/duration));
			skybox.material.SetFloat("_TileAlpha", alpha);
			yield return new WaitForEndOfFrame();
		} while (alpha < 1.0f);
	}
}
