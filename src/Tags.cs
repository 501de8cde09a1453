/*
 * Collects the tag strings the game compares against Unity GameObject tags, as compile-time
 * constants so that lookups can share one spelling.
 */
using UnityEngine;

///////////////////////////////////////////////
////////// Take care when touching   //////////
////////// these, can cause problems //////////
////////// with the scenes, which    //////////
////////// cause problems with tags  //////////
////////// which then lose CoreData. //////////
//    ie. IF UNSAVED, THIS IS LOST   //       
///////////////////////////////////////////////


public class Tags
{
	/// <summary>
	/// Each value must match, including case, a tag defined in the Unity project's tag list. The
	/// constant is only a string, so the compiler won't catch a mismatch.
	/// </summary>
	public const string inputController = "InputController";
	public const string localisationConfigurator = "LocalisationConfigurator";
	public const string tournamentController = "TournamentController";
	public const string gameController = "GameController";
	public const string umpire = "Umpire";
	public const string mc = "MC";
	public const string blisterPack = "BlisterPack";
	public const string floor = "Floor";
	public const string firstPersonCamera = "FirstPersonCamera";
	public const string actionReplayCamera = "ActionReplayCamera";
	public const string closeUpCamera = "CloseUpCamera";
	public const string dartboard = "Dartboard";
	public const string wires = "Wires";
	public const string bristle = "Bristle";
	public const string dart = "Dart";
	public const string tip = "Tip";
	public const string barrel = "Barrel";
	public const string shaft = "Shaft";
	public const string flight = "Flight";

	/// <summary>
	/// The UI and badge tags below follow the same rule as the scene tags above.
	/// </summary>
	public const string getCoinsUI = "GetCoinsUI";
	public const string CoinBank = "CoinBank";

	public const string NewBadge = "NewBadge";
	public const string SoldOutBadge = "SoldOutBadge";




}
