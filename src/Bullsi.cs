/*
 * Defines the shared vocabulary of a darts game. It holds string constants for flights, shafts and
 * barrels, and enums that give each part a number and, through StringValue, one of those strings.
 * Further enums cover game types, rules, tournaments, trophies, ranks, scenes, menu entries and
 * computer profiles. Part enum members may also carry ForSale with a number, or OwnedByDefault,
 * and DartConfig bundles one member of each part enum, with DefaultDart building a set from
 * OwnedByDefault members. Scene strings are built by joining the private platformPrefix to a name
 * at compile time. Everything here is constants and type declarations, so there is no shared
 * mutable state and no call order to keep.
 */
using System;

/// <summary>
/// Static, so it has no instances, and nested types are named through it, as in Bullsi.DartFlight.
/// Its public constants are const, so their values are copied into any code that uses them when
/// that code is compiled, and a change here needs that code rebuilt.
/// </summary>
public static class Bullsi
{
	/// <summary>
	/// Strings for the country flights, each named in a StringValue attribute on DartFlight. They
	/// must stay const because attribute arguments have to be compile-time constants. Editing a
	/// string changes the StringValue of its DartFlight member but not the member's number, and the
	/// order of these declarations has no effect on the enum.
	/// </summary>
	public const String kDartFlightArgentina		= "DartFlightArgentina";
	public const String kDartFlightAustralia		= "DartFlightAustralia";
	public const String kDartFlightBrazil		= "DartFlightBrazil";
	public const String kDartFlightCanada		= "DartFlightCanada";
	public const String kDartFlightEngland		= "DartFlightEngland";
	public const String kDartFlightChina		= "DartFlightChina";
	public const String kDartFlightCuba			= "DartFlightCuba";
	public const String kDartFlightDenmark		= "DartFlightDenmark";
	public const String kDartFlightDPRK			= "DartFlightDPRK";
	public const String kDartFlightEcuador		= "DartFlightEcuador";
	public const String kDartFlightFrance		= "DartFlightFrance";
	public const String kDartFlightGermany		= "DartFlightGermany";
	public const String kDartFlightGreece		= "DartFlightGreece";
	public const String kDartFlightGuatemala	= "DartFlightGuatemala";
	public const String kDartFlightItaly			= "DartFlightItaly";
	public const String kDartFlightJapan			= "DartFlightJapan";
	public const String kDartFlightMexico		= "DartFlightMexico";
	public const String kDartFlightNetherlands	= "DartFlightNetherlands";
	public const String kDartFlightNewZealand	= "DartFlightNewZealand";
	public const String kDartFlightNigeria		= "DartFlightNigeria";
	public const String kDartFlightParaguay		= "DartFlightParaguay";
	public const String kDartFlightPeru			= "DartFlightPeru";
	public const String kDartFlightPoland		= "DartFlightPoland";
	public const String kDartFlightPortugal		= "DartFlightPortugal";
	public const String kDartFlightPuertoRico	= "DartFlightPuertoRico";
	public const String kDartFlightRussia		= "DartFlightRussia";
	public const String kDartFlightScotland		= "DartFlightScotland";
	public const String kDartFlightSerbia		= "DartFlightSerbia";
	public const String kDartFlightSlovakia		= "DartFlightSlovakia";
	public const String kDartFlightSlovenia		= "DartFlightSlovenia";
	public const String kDartFlightSouthAfrica	= "DartFlightSouthAfrica";
	public const String kDartFlightSouthKorea	= "DartFlightSouthKorea";
	public const String kDartFlightSpain			= "DartFlightSpain";
	public const String kDartFlightSweden		= "DartFlightSweden";
	public const String kDartFlightSwitzerland	= "DartFlightSwitzerland";
	public const String kDartFlightTunisia		= "DartFlightTunisia";
	public const String kDartFlightTurkey		= "DartFlightTurkey";
	public const String kDartFlightUnitedKingdom	= "DartFlightUnitedKingdom";
	public const String kDartFlightUraguay		= "DartFlightUraguay";
	public const String kDartFlightUSA			= "DartFlightUSA";
	public const String kDartFlightVenuzuela		= "DartFlightVenuzuela";
	public const String kDartFlightWales			= "DartFlightWales";
	public const String kDartFlightYemen			= "DartFlightYemen";
	public const String kDartFlightColombia		= "DartFlightColombia";
	public const String kDartFlightCostaRica		= "DartFlightCostaRica";
	public const String kDartFlightQUAVITO			= "DartFlightQUAVITO";

	/// <summary>
	/// Hotty, Wolfie and Count flight strings. Their DartFlight members take 1200, 1210 and 1220
	/// and carry StringValue alone, with no ForSale or OwnedByDefault.
	/// </summary>
	public const String kDartFlightHotty		= "DartFlightHotty";
	public const String kDartFlightWolfie		= "DartFlightWolfie";
	public const String kDartFlightCount		= "DartFlightCount";

	/// <summary>
	/// Strings for the named flights numbered 1230 to 1400 in DartFlight, also tagged by
	/// StringValue only. The same names recur below as shaft and barrel strings, each kind with its
	/// own prefix, so DartFlightDragon and DartShaftDragon are different strings.
	/// </summary>
	public const String kDartFlightDarius		= "DartFlightDarius";
	public const String kDartFlightDazzler		= "DartFlightDazzler";
	public const String kDartFlightDeVos		= "DartFlightDeVos";
	public const String kDartFlightDoggy		= "DartFlightDoggy";
	public const String kDartFlightDuzza		= "DartFlightDuzza";
	public const String kDartFlightHendricks	= "DartFlightHendricks";
	public const String kDartFlightMcGeeney		= "DartFlightMcGeeney";
	public const String kDartFlightNoppert		= "DartFlightNoppert";
	public const String kDartFlightPhillips		= "DartFlightPhillips";
	public const String kDartFlightScottyDog		= "DartFlightScottyDog";
	public const String kDartFlightSilencer		= "DartFlightSilencer";
	public const String kDartFlightSilverback	= "DartFlightSilverback";
	public const String kDartFlightSparky		= "DartFlightSparky";
	public const String kDartFlightDragon		= "DartFlightDragon";
	public const String kDartFlightTheBoss		= "DartFlightTheBoss";
	public const String kDartFlightVeenstra		= "DartFlightVeenstra";
	public const String kDartFlightYozza		= "DartFlightYozza";
	public const String kDartFlightWilliams		= "DartFlightWilliams";

	/// <summary>
	/// Standard flight strings, all five OwnedByDefault in DartFlight, with StandardYellow being
	/// the flight DefaultDart picks. TelrirexIcon is a ForSale flight at 50, against 2000 for each
	/// ForSale country flight.
	/// </summary>
	public const String kDartFlightStandardBlue	= "DartFlightStandardBlue";
	public const String kDartFlightStandardRed	= "DartFlightStandardRed";
	public const String kDartFlightStandardGreen	= "DartFlightStandardGreen";
	public const String kDartFlightStandardPurple	= "DartFlightStandardPurple";
	public const String kDartFlightStandardYellow	= "DartFlightStandardYellow";
	public const String kDartFlightTelrirexIcon		= "DartFlightTelrirexIcon";

	/// <summary>
	/// Metal shaft strings, used by DartShaft members 2020 to 2100, which carry StringValue and
	/// nothing else.
	/// </summary>
	public const String kDartShaftBlackMetal		= "DartShaftBlackMetal";
	public const String kDartShaftBlueMetal		= "DartShaftBlueMetal";
	public const String kDartShaftCharcoalMetal	= "DartShaftCharcoalMetal";
	public const String kDartShaftGreenMetal		= "DartShaftGreenMetal";
	public const String kDartShaftOrangeMetal	= "DartShaftOrangeMetal";
	public const String kDartShaftPurpleMetal	= "DartShaftPurpleMetal";
	public const String kDartShaftRedMetal		= "DartShaftRedMetal";
	public const String kDartShaftSkyBlueMetal	= "DartShaftSkyBlueMetal";
	public const String kDartShaftYellowMetal	= "DartShaftYellowMetal";

	/// <summary>
	/// The Pro shaft strings, from this group down through ProTungsten, have no DartShaft prefix,
	/// unlike the metal, Hotty, named and plastic shaft strings. A search for strings starting with
	/// DartShaft therefore misses these 31.
	/// </summary>
	public const String kDartShaftProAluminiumBlack	= "ProAluminiumBlack";
	public const String kDartShaftProAluminiumBlue	= "ProAluminiumBlue";
	public const String kDartShaftProAluminiumGreen	= "ProAluminiumGreen";
	public const String kDartShaftProAluminiumGold	= "ProAluminiumGold";
	public const String kDartShaftProAluminiumRed	= "ProAluminiumRed";

	/// <summary>
	/// Nickel is the only Pro shaft family with six colours, adding Purple, and its DartShaft
	/// members run from 2120 to 2125.
	/// </summary>
	public const String kDartShaftProNickelBlack	= "ProNickelBlack";
	public const String kDartShaftProNickelBlue	= "ProNickelBlue";
	public const String kDartShaftProNickelGold	= "ProNickelGold";
	public const String kDartShaftProNickelGreen	= "ProNickelGreen";
	public const String kDartShaftProNickelRed	= "ProNickelRed";
	public const String kDartShaftProNickelPurple	= "ProNickelPurple";

	public const String kDartShaftProPlasticBlack	= "ProPlasticBlack";
	public const String kDartShaftProPlasticBlue	= "ProPlasticBlue";
	public const String kDartShaftProPlasticGreen	= "ProPlasticGreen";
	public const String kDartShaftProPlasticRed	= "ProPlasticRed";
	public const String kDartShaftProPlasticYellow	= "ProPlasticYellow";

	public const String kDartShaftProPolyBlack		= "ProPolyBlack";
	public const String kDartShaftProPolyBlue		= "ProPolyBlue";
	public const String kDartShaftProPolyGreen		= "ProPolyGreen";
	public const String kDartShaftProPolyRed		= "ProPolyRed";
	public const String kDartShaftProPolyYellow		= "ProPolyYellow";

	public const String kDartShaftProStrandBlack	= "ProStrandBlack";
	public const String kDartShaftProStrandBlue	= "ProStrandBlue";
	public const String kDartShaftProStrandGreen	= "ProStrandGreen";
	public const String kDartShaftProStrandGold	= "ProStrandGold";
	public const String kDartShaftProStrandRed	= "ProStrandRed";

	public const String kDartShaftProTungstenBlack	= "ProTungstenBlack";
	public const String kDartShaftProTungstenBlue	= "ProTungstenBlue";
	public const String kDartShaftProTungstenGreen	= "ProTungstenGreen";
	public const String kDartShaftProTungstenGold	= "ProTungstenGold";
	public const String kDartShaftProTungstenRed	= "ProTungstenRed";

	/// <summary>
	/// Hotty shaft string. Its member sits at 2170, just before the named shafts that start at
	/// 2180.
	/// </summary>
	public const String kDartShaftHotty			= "DartShaftHotty";

	/// <summary>
	/// Strings for the named shafts 2180 to 2370. Wolfie sits among them here, while the flight
	/// list keeps it beside Hotty and Count.
	/// </summary>
	public const String kDartShaftCount			= "DartShaftCount";
	public const String kDartShaftDarius			= "DartShaftDarius";
	public const String kDartShaftDazzler		= "DartShaftDazzler";
	public const String kDartShaftDeVos			= "DartShaftDeVos";
	public const String kDartShaftDoggy			= "DartShaftDoggy";
	public const String kDartShaftDragon			= "DartShaftDragon";
	public const String kDartShaftDuzza			= "DartShaftDuzza";
	public const String kDartShaftMcGeeney		= "DartShaftMcGeeney";
	public const String kDartShaftNoppert		= "DartShaftNoppert";
	public const String kDartShaftPhillips		= "DartShaftPhillips";
	public const String kDartShaftScottyDog		= "DartShaftScottyDog";
	public const String kDartShaftSilencer		= "DartShaftSilencer";
	public const String kDartShaftSilverback		= "DartShaftSilverback";
	public const String kDartShaftSparky			= "DartShaftSparky";
	public const String kDartShaftTheBoss		= "DartShaftTheBoss";
	public const String kDartShaftVeenstra		= "DartShaftVeenstra";
	public const String kDartShaftWolfie			= "DartShaftWolfie";
	public const String kDartShaftYozza			= "DartShaftYozza";
	public const String kDartShaftHendricks		= "DartShaftHendricks";
	public const String kDartShaftWilliams		= "DartShaftWilliams";

	/// <summary>
	/// Plastic shaft strings, whose DartShaft members 2380 to 2420 are OwnedByDefault; DefaultDart
	/// uses PlasticBlack.
	/// </summary>
	public const String kDartShaftPlasticBlack	= "DartShaftPlasticBlack";
	public const String kDartShaftPlasticBlue		= "DartShaftPlasticBlue";
	public const String kDartShaftPlasticGreen	= "DartShaftPlasticGreen";
	public const String kDartShaftPlasticRed		= "DartShaftPlasticRed";
	public const String kDartShaftPlasticWhite	= "DartShaftPlasticWhite";

	/// <summary>
	/// Standard barrel strings. Only Brass and Steel among these are OwnedByDefault in DartBarrel,
	/// and they take 3021 and 3022 rather than the tens the other eight use.
	/// </summary>
	public const String kDartBarrelAluminiumStandard	= "DartBarrelAluminiumStandard";
	public const String kDartBarrelBlackMetalStandard	= "DartBarrelBlackMetalStandard";
	public const String kDartBarrelBrassStandard		= "DartBarrelBrassStandard";
	public const String kDartBarrelBronzeStandard		= "DartBarrelBronzeStandard";
	public const String kDartBarrelCopperStandard		= "DartBarrelCopperStandard";
	public const String kDartBarrelGoldStandard			= "DartBarrelGoldStandard";
	public const String kDartBarrelGreeniumStandard		= "DartBarrelGreeniumStandard";
	public const String kDartBarrelSteelStandard			= "DartBarrelSteelStandard";
	public const String kDartBarrelNickelStandard		= "DartBarrelNickelStandard";
	public const String kDartBarrelTungstenStandard		= "DartBarrelTungstenStandard";

	/// <summary>
	/// Pinch and stubby barrel strings. All four members are OwnedByDefault and numbered 3023 to
	/// 3026.
	/// </summary>
	public const String kDartBarrelBrassPinch		= "DartBarrelBrassPinch";
	public const String kDartBarrelSteelPinch		= "DartBarrelSteelPinch";

	public const String kDartBarrelSteelStubby		= "DartBarrelSteelStubby";
	public const String kDartBarrelBrassStubby		= "DartBarrelBrassStubby";

	/// <summary>
	/// Eight Pro barrel strings, each of whose members is tagged ForSale(3750).
	/// </summary>
	public const String kDartBarrelProBarrel1		= "DartBarrelProBarrel1";
	public const String kDartBarrelProBarrel2		= "DartBarrelProBarrel2";
	public const String kDartBarrelProBarrel3		= "DartBarrelProBarrel3";
	public const String kDartBarrelProBarrel4		= "DartBarrelProBarrel4";
	public const String kDartBarrelProBarrel5		= "DartBarrelProBarrel5";
	public const String kDartBarrelProBarrel6		= "DartBarrelProBarrel6";
	public const String kDartBarrelProBarrel7		= "DartBarrelProBarrel7";
	public const String kDartBarrelProBarrel8		= "DartBarrelProBarrel8";

	/// <summary>
	/// Hotty and named barrel strings, for members 3180 to 3380 that carry StringValue only.
	/// </summary>
	public const String kDartBarrelHotty			= "DartBarrelHotty";

	public const String kDartBarrelCount			= "DartBarrelCount";
	public const String kDartBarrelDarius		= "DartBarrelDarius";
	public const String kDartBarrelDazzler		= "DartBarrelDazzler";
	public const String kDartBarrelDeVos			= "DartBarrelDeVos";
	public const String kDartBarrelDoggy			= "DartBarrelDoggy";
	public const String kDartBarrelDragon		= "DartBarrelDragon";
	public const String kDartBarrelDuzza			= "DartBarrelDuzza";
	public const String kDartBarrelMcGeeney		= "DartBarrelMcGeeney";
	public const String kDartBarrelNoppert		= "DartBarrelNoppert";
	public const String kDartBarrelPhillips		= "DartBarrelPhillips";
	public const String kDartBarrelScottyDog		= "DartBarrelScottyDog";
	public const String kDartBarrelSilencer		= "DartBarrelSilencer";
	public const String kDartBarrelSilverback	= "DartBarrelSilverback";
	public const String kDartBarrelSparky		= "DartBarrelSparky";
	public const String kDartBarrelTheBoss		= "DartBarrelTheBoss";
	public const String kDartBarrelVeenstra		= "DartBarrelVeenstra";
	public const String kDartBarrelWolfie		= "DartBarrelWolfie";
	public const String kDartBarrelYozza			= "DartBarrelYozza";
	public const String kDartBarrelHendricks		= "DartBarrelHendricks";
	public const String kDartBarrelWilliams		= "DartBarrelWilliams";

	/// <summary>
	/// Private prefix joined to Scene names inside their StringValue attributes, so Title's string
	/// is "Mobile_" + "Title", that is "Mobile_Title". The nested Scene enum can read it although
	/// it is private, because nested types see their container's private members. It must stay
	/// const for use in an attribute, and the two test scenes at 900000 and 900010 don't use it.
	/// </summary>
	private const string platformPrefix = "Mobile_";

	/// <summary>
	/// One member of each part enum. Being a struct, it is copied with all three fields whenever it
	/// is assigned or passed, so changing a copy leaves the source as it was. Serializable marks it
	/// for serializers that honour that attribute.
	/// </summary>
	[Serializable]
	public struct DartConfig
	{
		/// <summary>
		/// Fields left unset hold 0. No member of DartFlight, DartShaft or DartBarrel has the value
		/// 0, since their lowest values are 1020, 2020 and 3020, so new DartConfig() gives three
		/// values with no StringValue behind them.
		/// </summary>
		public DartFlight	flight;
		public DartShaft	shaft;
		public DartBarrel	barrel;

		/// <summary>
		/// Returns a new value on each call, filled from OwnedByDefault members: flight
		/// StandardYellow (1450), shaft PlasticBlack (2380) and barrel BrassStandard (3021).
		/// </summary>
		public static DartConfig DefaultDart()
		{
			DartConfig newDartConfig = new DartConfig();
			newDartConfig.flight = DartFlight.StandardYellow;
			newDartConfig.shaft = DartShaft.PlasticBlack;
			newDartConfig.barrel = DartBarrel.BrassStandard;
			return newDartConfig;
		}
	}


	/// <summary>
	/// Six lowercase name strings: the four dart parts plus bristle and wire. The class isn't
	/// static but holds only constants, so they are read as Bullsi.PhysMaterialNames.tip and so on,
	/// without an instance.
	/// </summary>
	public class PhysMaterialNames
	{
		public const String bristle = "bristle";
		public const String tip = "tip";
		public const String barrel = "barrel";
		public const String shaft = "shaft";
		public const String wire = "wire";
		public const String flight = "flight";
	}

	/// <summary>
	/// Values step by 10 from 10. No member is 0, so default(GameType) is a value outside the named
	/// set.
	/// </summary>
	public enum GameType
	{
		Practice = 10,
		Tournament = 20,
		MultiPlayer_HotSwap	= 30,
		MultiPlayer_Online	= 40,
	}

	/// <summary>
	/// GameRules.Practice and GameType.Practice share a name but belong to separate types, numbered
	/// 20 and 10, so one can't stand for the other without a cast.
	/// </summary>
	public enum GameRules
	{
		X01	= 10,
		Practice	= 20,
	}

	/// <summary>
	/// INVALID = 0 is what an unset Tournament reads as. Local to Gegorgies line up with MenuItem's
	/// tournament section by the rule 400000 + (value − 10): World 50 gives 400040,
	/// WorldTournament, and Gegorgies 60 gives 400050, GeorgiesChallenge. TELRIREX 70 would give
	/// 400060, which MenuItem doesn't define.
	/// </summary>
	public enum Tournament
	{
		INVALID = 0,
		Local = 10,
		County = 20,
		National = 30,
		International = 40,
		World = 50,
		Gegorgies = 60,
		TELRIREX = 70
	}
	
	[Serializable]
	public enum Trophy
	{
		NoTrophy = 0,
		Local = 1000,
		County = 1010,
		International = 1020,
		World = 1030,
		OneHundredAndEighty = 1040,
		Bullseye = 1050,
		Checkout = 1060,
		NineDartFinish = 1070,
		Shield = 1080,
		TriTrophyTBC = 1090,
		GeorgiesTankard = 1100,
		TELRIREXWorldChampion = 1110,
	}
	
	/// <summary>
	/// Six ranks from 10 to 60 in steps of 10, with no member at 0, so an unset Rank matches none
	/// of them.
	/// </summary>
	public enum Rank
	{
		Club = 10,
		County = 20,
		National = 30,
		International = 40,
		Champion = 50,
		Master = 60,
	}

	/// <summary>
	/// Scenes are grouped by value, each group stepping by 10: 100000 for loading, 200000 for
	/// menus, 210000 for game scenes, 300000 for UI objects and 900000 for tests. StringValue
	/// carries the scene's name string, built with platformPrefix.
	/// </summary>
	public enum Scene
	{
		/// <summary>
		/// Loading's string is Mobile_LoadingApp, which differs from the member name, while
		/// UIObject_Loading at 300090 has Mobile_UIObject_Loading.
		/// </summary>
		[StringValue( platformPrefix + "LoadingApp" )]Loading = 100000,

		[StringValue( platformPrefix + "Title")]Title = 200000,
		[StringValue( platformPrefix + "Carousel")]Carousel = 200010,
		[StringValue( platformPrefix + "DartsEditor")]DartsEditor = 200020,
		[StringValue( platformPrefix + "ProShop")]ProShop = 200030,
		[StringValue( platformPrefix + "HowToPlay")]HowToPlay = 200040,

		/// <summary>
		/// Game scenes run from 210000 to 210030, with Practice_Game first and the other three
		/// following.
		/// </summary>
		[StringValue( platformPrefix + "Practice_Game")]Practice_Game = 210000,
		[StringValue( platformPrefix + "Lakeside")]Lakeside = 210010,
		[StringValue( platformPrefix + "Shed")]Shed = 210020,
		[StringValue( platformPrefix + "ArchersArms")]ArchersArms = 210030,
		
		/// <summary>
		/// Twelve UI object scenes run from 300000 to 300110. Each string is the prefix plus the
		/// member name, for example Mobile_UIObject_Pause for 300050.
		/// </summary>
		[StringValue( platformPrefix + "UIObject_GetCoins")]UIObject_GetCoins = 300000,
		[StringValue( platformPrefix + "UIObject_AlertBox")]UIObject_AlertBox = 300010,
		[StringValue( platformPrefix + "UIObject_WarningAlertBox")]UIObject_WarningAlertBox = 300020,
		[StringValue( platformPrefix + "UIObject_RewardAlertBox")]UIObject_RewardAlertBox = 300030,
		[StringValue( platformPrefix + "UIObject_Intro")]UIObject_Intro = 300040,
		[StringValue( platformPrefix + "UIObject_Pause")]UIObject_Pause = 300050,
		[StringValue( platformPrefix + "UIObject_Results")]UIObject_Results = 300060,
		[StringValue( platformPrefix + "UIObject_GameUI")]UIObject_GameUI = 300070,
		[StringValue( platformPrefix + "UIObject_Login")] UIObject_Login = 300080,
		[StringValue( platformPrefix + "UIObject_Loading")]UIObject_Loading = 300090,
		[StringValue( platformPrefix + "UIObject_All4Credits")]UIObject_All4Credits = 300100,
		[StringValue( platformPrefix + "UIObject_Achievement")]UIObject_Achievement = 300110,

		/// <summary>
		/// Test scene strings have no prefix and contain a space.
		/// </summary>
		[StringValue( "Match Test" )]MatchTest = 900000,
		[StringValue( "PlayFab Test" )]PlayFabTest = 900010,
	};
	
	/// <summary>
	/// Unknown = 0 is what an unset MenuItem reads as. Each commented section starts at a multiple
	/// of 100000 and steps by 10. The gaps leave room for entries such as TELRIREXTournamentOffline
	/// at 300011, placed beside TELRIREXTournament at 300010.
	/// </summary>
	public enum MenuItem
	{
		Unknown = 0,

		// MainMenu
		Games = 100000,
		News = 100010,
		Restore = 100020,
		TrophyRoom = 100030, 
		GuestPlayerMenu = 100040,
		ProPlayerMenu = 100050,
		HelpEmail = 100060,
		StrikeApp = 100070,
		All4Games = 100080,
		GetCoins = 100090,
		SocialSharing = 100100,
		RemoveAdverts = 100110,
		
		// ProPlayerMenu
		DartsEditor = 200000,
		MultiDarts = 200010,
		ProShop = 200020,
		FlightCreator = 200030,
		EditProfileCard = 200040,
		GuestProfileCard = 200050,

		// Games
		Practice = 300000,
		TELRIREXTournament = 300010,
		TELRIREXTournamentOffline = 300011,
		HotSwap = 300020,
		Tournaments = 300030,
		HowToPlay = 300040,
		
		// Tournaments
		LocalTournament = 400000,
		CountyTournament = 400010,
		NationalTournament = 400020,
		InternationalTournament = 400030,
		WorldTournament = 400040,
		GeorgiesChallenge = 400050,
		
		
		// Trophy
		WonTrophyLocal = 500000,
		WonTrophyCounty = 500010,
		WonTrophyInternational = 500020,
		WonTrophyWorld = 500030,
		WonTrophyOneEighty = 500040,
		WonTrophyBullseye = 500050,
		WonTrophyCheckout = 500060,
		WonTrophyNineDartFinish = 500070,
		WonTrophyShield = 500080,
		WonTrophyTriTrophyTBC = 500090,
		WonTrophyGeorgiesTankard = 500100,
		WonTrophyTELRIREXWorldChampion = 500110,
	}

	/// <summary>
	/// No explicit numbers, so Hidden = 0, Locked = 1 and Available = 2, and an unset value reads
	/// as Hidden. Inserting or reordering members changes the meaning of any number already stored.
	/// </summary>
	public enum MenuItemState
	{
		Hidden,
		Locked,
		Available,
	}

	/// <summary>
	/// Two int constants, 8 and 10, inlined into the code that uses them.
	/// </summary>
	public class Layers
	{
		public const int reflection = 8;
		public const int closeUp = 10;
	}
		
	/// <summary>
	/// INVALID = 0 is what an unset profile reads as. The 21 profiles run from 10 to 210 in steps
	/// of 10.
	/// </summary>
	public enum CPUProfile
	{
		INVALID = 0,
		BrianDawson = 10,
		DannyNoppert = 20,
		DariusLabanauskas = 30,
		DarrylFitton = 40,
		DeanReynolds = 50,
		GeertNevos = 60,
		GlenDurrant = 70,
		JamieHughes = 80,
		JeffSmith = 90,
		JimWilliams = 100,
		JimmyHendriks = 110,
		MarkMcGeeney = 120,
		MartinAdams = 130,
		MartinPhillips = 140,
		RichardVeenstra = 150,
		RossMontgomery = 160,
		ScottMitchell = 170,
		ScottWaites = 180,
		TedHankey = 190,
		TonyOShea = 200,
		WeslyHarms = 210,
	};


	/// <summary>
	/// Flights take numbers in the 1000s, shafts the 2000s and barrels the 3000s, so no number is
	/// shared across the three part enums. Within this enum, 1020 to 1199 hold country flights,
	/// 1200 to 1400 the named ones, 1410 to 1450 the standard set and 1460 TelrirexIcon.
	/// </summary>
	public enum DartFlight
	{
		[ForSale(2000)][StringValue( kDartFlightArgentina) ]	Argentina = 1020,
		[ForSale(2000)][StringValue( kDartFlightAustralia) ]	Australia = 1030,
		[ForSale(2000)][StringValue( kDartFlightBrazil) ]		Brazil = 1040,
		[ForSale(2000)][StringValue( kDartFlightCanada) ]		Canada = 1050,
		/// <summary>
		/// Members added between existing tens take the units in between: Colombia to DPRK are 1051
		/// to 1054, between Canada 1050 and England 1060, and Cuba is 1061. A new flight needs a
		/// number not yet used; reusing one would make two members equal, and a lookup of the name
		/// by value could then return either of them.
		/// </summary>
		[ForSale(2000)][StringValue( kDartFlightColombia) ]    Colombia = 1051,
		[ForSale(2000)][StringValue( kDartFlightCostaRica) ]   CostaRica = 1052,
		[ForSale(2000)][StringValue( kDartFlightEcuador) ]     Ecuador = 1053,
        [ForSale(2000)][StringValue( kDartFlightDPRK) ]        DPRK = 1054,
		[ForSale(2000)][StringValue( kDartFlightEngland) ]		England = 1060,
		[ForSale(2000)][StringValue( kDartFlightCuba) ]			Cuba = 1061,
		/// <summary>
		/// QUAVITO carries neither ForSale nor OwnedByDefault, unlike the country flights around it.
		/// </summary>
		[					StringValue( kDartFlightQUAVITO) ]			QUAVITO = 1070,
		[ForSale(2000)][StringValue( kDartFlightChina) ]		China = 1080,
		[ForSale(2000)][StringValue( kDartFlightDenmark) ]		Denmark = 1090,
		[ForSale(2000)][StringValue( kDartFlightFrance) ]		France = 1100,
		[ForSale(2000)][StringValue( kDartFlightGermany) ]		Germany = 1110,
		[ForSale(2000)][StringValue( kDartFlightGreece) ]		Greece = 1120,
        [ForSale(2000)][StringValue( kDartFlightGuatemala) ]	Guatemala = 1121,
		[ForSale(2000)][StringValue( kDartFlightItaly) ]		Italy = 1130,
		[ForSale(2000)][StringValue( kDartFlightJapan) ]		Japan = 1140,
		[ForSale(2000)][StringValue( kDartFlightMexico) ]		Mexico = 1150,
		[ForSale(2000)][StringValue( kDartFlightNetherlands) ]	Netherlands = 1160,
		[ForSale(2000)][StringValue( kDartFlightNewZealand) ]	NewZealand = 1170,
        /// <summary>
        /// Tunisia to SouthKorea fill 1171 to 1175 after NewZealand at 1170. From Nigeria at 1180
        /// to Venuzuela at 1199 the steps are mostly 1, so the enum's order follows its numbers,
        /// not the alphabet.
        /// </summary>
        [ForSale(2000)][StringValue( kDartFlightTunisia) ]      Tunisia = 1171,
        [ForSale(2000)][StringValue( kDartFlightTurkey) ]       Turkey = 1172,
        [ForSale(2000)][StringValue( kDartFlightPortugal) ]     Portugal = 1173,
        [ForSale(2000)][StringValue( kDartFlightPoland) ]       Poland = 1174,
        [ForSale(2000)][StringValue( kDartFlightSouthKorea) ]   SouthKorea = 1175,
		[ForSale(2000)][StringValue( kDartFlightNigeria) ]		Nigeria = 1180,
        [ForSale(2000)][StringValue( kDartFlightPeru) ]         Peru = 1181,
        [ForSale(2000)][StringValue( kDartFlightPuertoRico) ]   PuertoRico = 1182,
        [ForSale(2000)][StringValue( kDartFlightYemen) ]        Yemen = 1184,
        [ForSale(2000)][StringValue( kDartFlightParaguay) ]		Paraguay = 1185,
		[ForSale(2000)][StringValue( kDartFlightRussia) ]		Russia = 1186,
		[ForSale(2000)][StringValue( kDartFlightScotland) ]		Scotland = 1187,
		[ForSale(2000)][StringValue( kDartFlightSerbia) ]		Serbia = 1188,
        [ForSale(2000)][StringValue( kDartFlightSlovakia) ]     Slovakia = 1189,
        [ForSale(2000)][StringValue( kDartFlightSlovenia) ]     Slovenia = 1190,
		[ForSale(2000)][StringValue( kDartFlightSouthAfrica) ]	SouthAfrica = 1191,
		[ForSale(2000)][StringValue( kDartFlightSpain) ]		Spain = 1192,
		[ForSale(2000)][StringValue( kDartFlightSweden) ]		Sweden = 1193,
		[ForSale(2000)][StringValue( kDartFlightSwitzerland) ]	Switzerland = 1194,
		[ForSale(2000)][StringValue( kDartFlightUnitedKingdom) ] UnitedKingdom = 1195,
		[ForSale(2000)][StringValue( kDartFlightUraguay) ]		Uraguay = 1196,
		[ForSale(2000)][StringValue( kDartFlightUSA) ]			USA = 1197,
		[ForSale(2000)][StringValue( kDartFlightWales) ]		Wales = 1198,
        [ForSale(2000)][StringValue( kDartFlightVenuzuela) ]    Venuzuela = 1199,

		/// <summary>
		/// From Hotty on, flights carry StringValue alone, with no ForSale or OwnedByDefault,
		/// stepping by 10 from 1200 to 1400.
		/// </summary>
		[					StringValue( kDartFlightHotty) ]		Hotty = 1200,
		[					StringValue( kDartFlightWolfie) ]		Wolfie = 1210,
		[					StringValue( kDartFlightCount) ]		Count = 1220,
		
		[					StringValue( kDartFlightDarius) ]		Darius = 1230,
		[					StringValue( kDartFlightDazzler) ]		Dazzler = 1240,
		[					StringValue( kDartFlightDeVos) ]		DeVos = 1250,
		[					StringValue( kDartFlightDoggy) ]		Doggy = 1260,
		[					StringValue( kDartFlightDuzza) ]		Duzza = 1270,
		[					StringValue( kDartFlightHendricks) ]	Hendricks = 1280,
		[					StringValue( kDartFlightMcGeeney) ]		McGeeney = 1290,
		[					StringValue( kDartFlightNoppert) ]		Noppert = 1300,
		[					StringValue( kDartFlightPhillips) ]		Phillips = 1310,
		[					StringValue( kDartFlightScottyDog) ]	ScottyDog = 1320,
		[					StringValue( kDartFlightSilencer) ]		Silencer = 1330,
		[					StringValue( kDartFlightSilverback) ]	Silverback = 1340,
		[					StringValue( kDartFlightSparky) ]		Sparky = 1350,
		[					StringValue( kDartFlightDragon) ]		Dragon = 1360,
		[					StringValue( kDartFlightTheBoss) ]		TheBoss = 1370,
		[					StringValue( kDartFlightVeenstra) ]		Veenstra = 1380,
		[					StringValue( kDartFlightYozza) ]		Yozza = 1390,
		[					StringValue( kDartFlightWilliams) ]		Williams = 1400,

		/// <summary>
		/// The five OwnedByDefault flights, 1410 to 1450, with StandardYellow being DefaultDart's
		/// choice.
		/// </summary>
		[OwnedByDefault][	StringValue( kDartFlightStandardBlue) ]	StandardBlue = 1410,
		[OwnedByDefault][	StringValue( kDartFlightStandardRed) ]	StandardRed = 1420,
		[OwnedByDefault][	StringValue( kDartFlightStandardGreen) ]StandardGreen = 1430,
		[OwnedByDefault][	StringValue( kDartFlightStandardPurple) ] StandardPurple = 1440,
		[OwnedByDefault][	StringValue( kDartFlightStandardYellow) ] StandardYellow = 1450,
		/// <summary>
		/// The only ForSale flight outside the country range, with 50 as its number.
		/// </summary>
		[ForSale(   50)][	StringValue( kDartFlightTelrirexIcon) ]		 TelrirexIcon = 1460,
	}

	/// <summary>
	/// Shafts are grouped by value: 2020 to 2100 metal, 2110 to 2164 the Pro families, 2170 to 2370
	/// Hotty and the named ones, and 2380 to 2420 plastic.
	/// </summary>
	public enum DartShaft
	{
		[StringValue( kDartShaftBlackMetal )]		BlackMetal = 2020,
		[StringValue( kDartShaftBlueMetal )]		BlueMetal = 2030,
		[StringValue( kDartShaftCharcoalMetal )]	CharcoalMetal = 2040,
		[StringValue( kDartShaftGreenMetal )]		GreenMetal = 2050,
		[StringValue( kDartShaftOrangeMetal )]		OrangeMetal = 2060,
		[StringValue( kDartShaftPurpleMetal )]		PurpleMetal = 2070,
		[StringValue( kDartShaftRedMetal )]		RedMetal = 2080,
		[StringValue( kDartShaftSkyBlueMetal )]	SkyBlueMetal = 2090,
		[StringValue( kDartShaftYellowMetal )]		YellowMetal = 2100, 


		/// <summary>
		/// Each Pro family starts on a multiple of 10 and steps by 1 per colour, leaving room for
		/// up to ten members before the next family. ForSale numbers differ by family: Aluminium
		/// and Strand 3250, Nickel 3200, Plastic 3150, Poly 3000 and Tungsten 3300.
		/// </summary>
		[ForSale(3250)][StringValue( kDartShaftProAluminiumBlack)]	ProAluminiumBlack = 2110,
		[ForSale(3250)][StringValue( kDartShaftProAluminiumBlue)]	ProAluminiumBlue = 2111,
		[ForSale(3250)][StringValue( kDartShaftProAluminiumGold)]	ProAluminiumGold = 2112,
		[ForSale(3250)][StringValue( kDartShaftProAluminiumGreen)]	ProAluminiumGreen = 2113,
		[ForSale(3250)][StringValue( kDartShaftProAluminiumRed)]	ProAluminiumRed = 2114,

		[ForSale(3200)][StringValue( kDartShaftProNickelBlack)]		ProNickelBlack = 2120,
		[ForSale(3200)][StringValue( kDartShaftProNickelBlue)]		ProNickelBlue = 2121,
		[ForSale(3200)][StringValue( kDartShaftProNickelGold)]		ProNickelGold = 2122,
		[ForSale(3200)][StringValue( kDartShaftProNickelGreen)]		ProNickelGreen = 2123,
		[ForSale(3200)][StringValue( kDartShaftProNickelRed)]		ProNickelRed = 2124,
		[ForSale(3200)][StringValue( kDartShaftProNickelPurple)]	ProNickelPurple = 2125,

		[ForSale(3150)][StringValue( kDartShaftProPlasticBlack)]	ProPlasticBlack = 2130,
		[ForSale(3150)][StringValue( kDartShaftProPlasticBlue)]		ProPlasticBlue = 2131,
		[ForSale(3150)][StringValue( kDartShaftProPlasticGreen)]	ProPlasticGreen = 2132,
		[ForSale(3150)][StringValue( kDartShaftProPlasticRed)]		ProPlasticRed = 2133,
		[ForSale(3150)][StringValue( kDartShaftProPlasticYellow)]	ProPlasticyellow = 2134,

		[ForSale(3000)][StringValue( kDartShaftProPolyBlack)]		ProPolyBlack = 2140,
		[ForSale(3000)][StringValue( kDartShaftProPolyBlue)]		ProPolyBlue = 2141,
		[ForSale(3000)][StringValue( kDartShaftProPolyGreen)]		ProPolyGreen = 2142,
		[ForSale(3000)][StringValue( kDartShaftProPolyRed)]			ProPolyRed = 2143,
		[ForSale(3000)][StringValue( kDartShaftProPolyYellow)]		ProPolyYellow = 2144,

		[ForSale(3250)][StringValue( kDartShaftProStrandBlack)]		ProStrandBlack = 2150,
		[ForSale(3250)][StringValue( kDartShaftProStrandBlue)]		ProStrandBlue = 2151,
		[ForSale(3250)][StringValue( kDartShaftProStrandGold)]		ProStrandGold = 2152,
		[ForSale(3250)][StringValue( kDartShaftProStrandGreen)]		ProStrandGreen = 2153,
		[ForSale(3250)][StringValue( kDartShaftProStrandRed)]		ProStrandRed = 2154,

		[ForSale(3300)][StringValue( kDartShaftProTungstenBlack)]	ProTungstenBlack = 2160,
		[ForSale(3300)][StringValue( kDartShaftProTungstenBlue)]	ProTungstenBlue = 2161,
		[ForSale(3300)][StringValue( kDartShaftProTungstenGold)]	ProTungstenGold = 2162,
		[ForSale(3300)][StringValue( kDartShaftProTungstenGreen)]	ProTungstenGreen = 2163,
		[ForSale(3300)][StringValue( kDartShaftProTungstenRed)]		ProTungstenRed = 2164,

		/// <summary>
		/// Hotty and the named shafts carry StringValue only, and Count at 2180 opens the named
		/// run.
		/// </summary>
		[StringValue( kDartShaftHotty ) ]		Hotty = 2170,
	
		[StringValue( kDartShaftCount ) ]		Count = 2180,
		[StringValue( kDartShaftDarius ) ]		Darius = 2190,
		[StringValue( kDartShaftDazzler ) ]		Dazzler = 2200,
		[StringValue( kDartShaftDeVos ) ]		DeVos = 2210,
		[StringValue( kDartShaftDoggy ) ]		Doggy = 2220,
		[StringValue( kDartShaftDragon ) ]		Dragon = 2230,
		[StringValue( kDartShaftDuzza ) ]		Duzza = 2240,
		[StringValue( kDartShaftMcGeeney ) ]	McGeeney = 2250,
		[StringValue( kDartShaftNoppert ) ]		Noppert = 2260,
		[StringValue( kDartShaftPhillips ) ]	Phillips = 2270,
		[StringValue( kDartShaftScottyDog ) ]	ScottyDog = 2280,
		[StringValue( kDartShaftSilencer ) ]	Silencer = 2290,
		[StringValue( kDartShaftSilverback ) ]	Silverback = 2300, 
		[StringValue( kDartShaftSparky ) ]		Sparky = 2310,
		[StringValue( kDartShaftTheBoss ) ]		TheBoss = 2320,
		[StringValue( kDartShaftVeenstra ) ]	Veenstra = 2330,
		[StringValue( kDartShaftWolfie ) ]		Wolfie = 2340,
		[StringValue( kDartShaftYozza ) ]		Yozza = 2350,
		[StringValue( kDartShaftHendricks ) ]	Hendricks = 2360,
		[StringValue( kDartShaftWilliams ) ]	Williams = 2370,

		/// <summary>
		/// The five OwnedByDefault shafts, of which PlasticBlack is the one DefaultDart uses.
		/// </summary>
		[OwnedByDefault][StringValue( kDartShaftPlasticBlack )]	PlasticBlack = 2380,
		[OwnedByDefault][StringValue( kDartShaftPlasticBlue)]	PlasticBlue = 2390,
		[OwnedByDefault][StringValue( kDartShaftPlasticGreen )] PlasticGreen= 2400, 
		[OwnedByDefault][StringValue( kDartShaftPlasticRed )]	PlasticRed = 2410, 
		[OwnedByDefault][StringValue( kDartShaftPlasticWhite )]	PlasticWhite = 2420, 
	}
	
	/// <summary>
	/// Declaration order isn't value order here. BrassStandard 3021 and SteelStandard 3022 sit
	/// between AluminiumStandard 3020 and BlackMetalStandard 3030, and the pinch and stubby barrels
	/// take 3023 to 3026, so the six OwnedByDefault barrels hold 3021 to 3026. No barrel uses 3040
	/// or 3090.
	/// </summary>
	public enum DartBarrel
	{
		[StringValue( kDartBarrelAluminiumStandard )]	AluminiumStandard = 3020,
		[StringValue( kDartBarrelBlackMetalStandard )]	BlackMetalStandard = 3030,
		[OwnedByDefault][StringValue( kDartBarrelBrassStandard )]	BrassStandard = 3021,
		[StringValue( kDartBarrelBronzeStandard )]		BronzeStandard = 3050,
		[StringValue( kDartBarrelCopperStandard )]		CopperStandard = 3060,
		[StringValue( kDartBarrelGoldStandard )]		GoldStandard = 3070,
		[StringValue( kDartBarrelGreeniumStandard )]	GreeniumStandard = 3080,
		[OwnedByDefault][StringValue( kDartBarrelSteelStandard )]		SteelStandard = 3022,
		[StringValue( kDartBarrelNickelStandard )]		NickelStandard = 3100,
		[StringValue( kDartBarrelTungstenStandard )]	TungstenStandard = 3110,

		[OwnedByDefault][StringValue( kDartBarrelBrassPinch )]	BrassPinch = 3023,
		[OwnedByDefault][StringValue( kDartBarrelSteelPinch )]	SteelPinch = 3024,

		[OwnedByDefault][StringValue( kDartBarrelBrassStubby )]	BrassStubby = 3025,
		[OwnedByDefault][StringValue( kDartBarrelSteelStubby )]	SteelStubby = 3026,

		/// <summary>
		/// ProBarrel1 to ProBarrel6 step by 10 from 3120. ProBarrel7 and ProBarrel8 then take 3171
		/// and 3172, the units after ProBarrel6 at 3170 and before Hotty at 3180.
		/// </summary>
		[ForSale(3750)][StringValue( kDartBarrelProBarrel1 )]		ProBarrel1 = 3120,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel2 )]		ProBarrel2 = 3130,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel3 )]		ProBarrel3 = 3140,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel4 )]		ProBarrel4 = 3150,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel5 )]		ProBarrel5 = 3160,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel6 )]		ProBarrel6 = 3170,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel7 )]		ProBarrel7 = 3171,
		[ForSale(3750)][StringValue( kDartBarrelProBarrel8 )]		ProBarrel8 = 3172,

		/// <summary>
		/// Hotty and the named barrels step by 10 from 3180 to 3380, with StringValue only. Each
		/// name also has a DartShaft member whose number is the barrel's minus 1010, for example
		/// barrel Hotty 3180 and shaft Hotty 2170.
		/// </summary>
		[StringValue( kDartBarrelHotty ) ]		Hotty = 3180,
		[StringValue( kDartBarrelCount ) ]		Count = 3190,
		[StringValue( kDartBarrelDarius ) ]		Darius = 3200,
		[StringValue( kDartBarrelDazzler ) ]	Dazzler = 3210,
		[StringValue( kDartBarrelDeVos ) ]		DeVos = 3220,
		[StringValue( kDartBarrelDoggy ) ]		Doggy = 3230,
		[StringValue( kDartBarrelDragon ) ]		Dragon = 3240,
		[StringValue( kDartBarrelDuzza ) ]		Duzza = 3250,
		[StringValue( kDartBarrelMcGeeney ) ]	McGeeney = 3260,
		[StringValue( kDartBarrelNoppert ) ]	Noppert = 3270,
		[StringValue( kDartBarrelPhillips ) ]	Phillips = 3280,
		[StringValue( kDartBarrelScottyDog ) ]	ScottyDog = 3290,
		[StringValue( kDartBarrelSilencer ) ]	Silencer = 3300,
		[StringValue( kDartBarrelSilverback ) ]	Silverback = 3310,
		[StringValue( kDartBarrelSparky ) ]		Sparky = 3320, 
		[StringValue( kDartBarrelTheBoss ) ]	TheBoss = 3330,
		[StringValue( kDartBarrelVeenstra ) ]	Veenstra = 3340,
		[StringValue( kDartBarrelWolfie ) ]		Wolfie = 3350,
		[StringValue( kDartBarrelYozza ) ]		Yozza = 3360,
		[StringValue( kDartBarrelHendricks ) ]	Hendricks = 3370,
		[StringValue( kDartBarrelWilliams ) ]	Williams = 3380,
	}
}
