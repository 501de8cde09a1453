/*
 * Abstract shop item with an identifier and an integer price; subclasses implement Purchase and
 * report through the success or failure callback.
 */
using UnityEngine;
using System;
using PlayFab;
using PlayFab.ClientModels;

public abstract class Purchasable : MonoBehaviour
{
	public string Identifier { get; set; }
	public int Price { get; set; }

	public abstract void Purchase(Action success, Action failue);
}
