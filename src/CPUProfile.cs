/*
 * Defines a computer opponent as a ScriptableObject asset: names, photo, seed, a per-dart average,
 * shot radii and dart configs, all served through the Profile interface. Login time, login type,
 * progress and inventory are fixed answers rather than stored data. The static extension class
 * maps each Bullsi.CPUProfile enum value to a Resources path and loads the matching asset on
 * demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Bullsi;

[CreateAssetMenu(menuName = "CPU Profile")]
public class CPUProfile : ScriptableObject, Profile {
	public Bullsi.CPUProfile restorationIdentifier;
	public string _firstName = string.Empty;
	public string _surname = string.Empty;
	public string _nickname = string.Empty;
	public Texture2D _photoTexture;
	public int seed;
	/// <summary>
	/// The Range attribute limits the Inspector slider to 20–60, and threeDartAvg triples this
	/// value, so 20 gives 60.
	/// </summary>
	[Range(20, 60)]
	public float oneDartAvg = 20;
	/// <summary>
	/// Hidden from the Inspector, so this value stays at 0.7 unless code or the asset file changes
	/// it.
	/// </summary>
	[HideInInspector]
	public float shotHitRadius = 0.7f;
	public float shotMissRadius = 6f;
	public DartConfig[] _darts;


	#region Profile API

	public string firstName {
		get {
			return _firstName;
		}
		set {
			_firstName = value;
		}
	}
	public string surname {
		get {
			return _surname;
		}
		set {
			_surname = value;
		}
	}
	public string nickname {
		get {
			return _nickname;
		}
		set {
			_nickname = value;
		}
	}
	public string fullName {
		get {
			// Joins with a single space, so an empty surname leaves a trailing space: "Ann" and ""
			// give "Ann ".
			return firstName + " " + surname;
		}
	}
	public Texture2D photo {
		get {
			return _photoTexture;
		}
	}
	public DateTime firstLoginTime {
		get {
			// Computed on every read, so two reads a moment apart return different times.
			return DateTime.Now;
		}
	}
	public LoginType loginType {
		get {
			return LoginType.Guest;
		}
	}
	public Progression progress {
		get {
			// Callers get null here and must handle it.
			return null;
		}
	}
	public Inventory inventory {
		get {
			return null;
		}
	}
	public DartConfig[] darts {
		get {
			return _darts;
		}
		// The assigned value is discarded, so darts always returns the serialized _darts array.
		set {
		}
	}
	public float threeDartAvg {
		get {
			return oneDartAvg * 3f;
		}
	}

	#endregion
}

public static class CPUProfileExtension {
	/// <summary>
	/// Filled once by the static constructor and only read afterwards.
	/// </summary>
	private static Dictionary<Bullsi.CPUProfile, string> configAssetPaths;
	static CPUProfileExtension() {
		var p = new Dictionary<Bullsi.CPUProfile, string>();
		p.Add (Bullsi.CPUProfile.BrianDawson, "Opponents/opponent_01_profile");
		p.Add (Bullsi.CPUProfile.DannyNoppert, "Opponents/opponent_02_profile");
		p.Add (Bullsi.CPUProfile.DariusLabanauskas, "Opponents/opponent_03_profile");
		p.Add (Bullsi.CPUProfile.DarrylFitton, "Opponents/opponent_04_profile");
		p.Add (Bullsi.CPUProfile.DeanReynolds, "Opponents/opponent_05_profile");
		p.Add (Bullsi.CPUProfile.GeertNevos, "Opponents/opponent_06_profile");
		p.Add (Bullsi.CPUProfile.GlenDurrant, "Opponents/opponent_07_profile");
		p.Add (Bullsi.CPUProfile.JamieHughes, "Opponents/opponent_08_profile");
		p.Add (Bullsi.CPUProfile.JeffSmith, "Opponents/opponent_09_profile");
		p.Add (Bullsi.CPUProfile.JimWilliams, "Opponents/opponent_10_profile");
		p.Add (Bullsi.CPUProfile.JimmyHendriks, "Opponents/opponent_11_profile");
		p.Add (Bullsi.CPUProfile.MarkMcGeeney, "Opponents/opponent_12_profile");
		p.Add (Bullsi.CPUProfile.MartinAdams, "Opponents/opponent_13_profile");
		p.Add (Bullsi.CPUProfile.MartinPhillips, "Opponents/opponent_14_profile");
		p.Add (Bullsi.CPUProfile.RichardVeenstra, "Opponents/opponent_15_profile");
		p.Add (Bullsi.CPUProfile.RossMontgomery, "Opponents/opponent_16_profile");
		p.Add (Bullsi.CPUProfile.ScottMitchell, "Opponents/opponent_17_profile");
		p.Add (Bullsi.CPUProfile.ScottWaites, "Opponents/opponent_18_profile");
		p.Add (Bullsi.CPUProfile.TedHankey, "Opponents/opponent_19_profile");
		p.Add (Bullsi.CPUProfile.TonyOShea, "Opponents/opponent_20_profile");
		p.Add (Bullsi.CPUProfile.WeslyHarms, "Opponents/opponent_21_profile");
		configAssetPaths = p;
	}
	/// <summary>
	/// Returns null for enum values with no entry. Resources.Load also returns null when nothing of
	/// type CPUProfile sits at the mapped path.
	/// </summary>
	public static CPUProfile LoadConfig(this Bullsi.CPUProfile p) {
		return configAssetPaths.ContainsKey (p) ? Resources.Load<CPUProfile> (configAssetPaths [p]) : null;
	}
}
