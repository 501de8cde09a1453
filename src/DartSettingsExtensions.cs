/*
 * Maps dart part enum values to relative asset paths, and reads shop data from attributes placed
 * on enum members. Each part kind (flight, shaft, barrel) has a private table keyed by the string
 * that GetStringValue() returns, and its AssetPath() extension looks that string up.
 * ForSaleAttribute and OwnedByDefaultAttribute go on enum fields. The reflection helpers in
 * DartComponentExtension find the field named by a value and read those attributes.
 * DiscriminatedUnion holds one part of any of the three kinds and forwards path, string, catalogue
 * id and price queries to the extension for whichever kind is set. An optional online price takes
 * precedence over the attribute price.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using static Bullsi;

/// <summary>
/// Resolves a DartFlight value to its asset path through the private table below.
/// </summary>
public static class DartFlightExtension
{
/// <summary>
/// Each key must equal the string GetStringValue() yields for a DartFlight member. Keys are
/// compared case-sensitively, because the dictionary uses its default string comparer. Most paths
/// sit under Flights/Flags, and the rest are split between the General, BDO and PlayerDefault
/// folders.
/// </summary>
private static Dictionary<string, string> assetPaths = new Dictionary<string, string>() {
        { "DartFlightArgentina", "Flights/Flags/argentina_flight"},
        { "DartFlightAustralia", "Flights/Flags/australia_flight"},
        { "DartFlightBrazil", "Flights/Flags/brazil_flight"},
        { "DartFlightCanada", "Flights/Flags/canada_flight"},
        { "DartFlightColombia", "Flights/Flags/colombia_flight"},
        { "DartFlightCostaRica", "Flights/Flags/costa_rica_flight"},
        { "DartFlightEcuador", "Flights/Flags/ecuador_flight"},
        { "DartFlightEngland", "Flights/Flags/england_flight"},
        { "DartFlightChina", "Flights/Flags/china_flight"},
        { "DartFlightCuba", "Flights/Flags/cuba_flight"},
        { "DartFlightDenmark", "Flights/Flags/denmark_flight"},
        { "DartFlightDPRK", "Flights/Flags/dprk_flight"},
        { "DartFlightFrance", "Flights/Flags/france_flight"},
        { "DartFlightGermany", "Flights/Flags/germany_flight"},
        { "DartFlightGreece", "Flights/Flags/greece_flight"},
        { "DartFlightGuatemala", "Flights/Flags/guatemala_flight"},
        { "DartFlightItaly", "Flights/Flags/italy_flight"},
        { "DartFlightJapan", "Flights/Flags/japan_flight"},
        { "DartFlightMexico", "Flights/Flags/mexico_flight"},
        { "DartFlightNetherlands", "Flights/Flags/netherlands_flight"},
        { "DartFlightNewZealand", "Flights/Flags/new_zealand_flight"},
        { "DartFlightNigeria", "Flights/Flags/nigeria_flight"},
        { "DartFlightParaguay", "Flights/Flags/paraguay_flight"},
        { "DartFlightPeru", "Flights/Flags/peru_flight"},
        { "DartFlightPortugal", "Flights/Flags/portugal_flight"},
        { "DartFlightPoland", "Flights/Flags/poland_flight"},
        { "DartFlightPuertoRico", "Flights/Flags/puerto_rico_flight"},
        { "DartFlightRussia", "Flights/Flags/russia_flight"},
        { "DartFlightScotland", "Flights/Flags/scotland_flight"},
        { "DartFlightSerbia", "Flights/Flags/serbia_flight"},
        { "DartFlightSlovakia", "Flights/Flags/slovakia_flight"},
        { "DartFlightSlovenia", "Flights/Flags/slovenia_flight"},
        { "DartFlightSouthAfrica", "Flights/Flags/southafrica_flight"},
        { "DartFlightSpain", "Flights/Flags/spain_flight"},
        { "DartFlightSouthKorea", "Flights/Flags/south_korea_flight"},
        { "DartFlightSweden", "Flights/Flags/sweden_flight"},
        { "DartFlightSwitzerland", "Flights/Flags/switzerland_flight"},
        { "DartFlightTunisia", "Flights/Flags/tunisia_flight"},
        { "DartFlightTurkey", "Flights/Flags/turkey_flight"},
        { "DartFlightUnitedKingdom", "Flights/Flags/united_kingdom_flight"},
        { "DartFlightUraguay", "Flights/Flags/uraguay_flight"},
        { "DartFlightUSA", "Flights/Flags/usa_flight"},
        { "DartFlightVenuzuela", "Flights/Flags/venuzuela_flight"},
        { "DartFlightWales", "Flights/Flags/wales_flight"},
        { "DartFlightYemen", "Flights/Flags/yemen_flight"},

        { "DartFlightQUAVITO", "Flights/General/quavito_flight"},

        { "DartFlightHotty", "Flights/BDO/hotty_flight"},
        { "DartFlightWolfie", "Flights/BDO/wolfie_flight"},
        { "DartFlightCount", "Flights/BDO/count_flight"},
        { "DartFlightDarius", "Flights/BDO/darius_flight"},
        { "DartFlightDazzler", "Flights/BDO/dazzler_flight"},
        { "DartFlightDeVos", "Flights/BDO/devos_flight"},
        { "DartFlightDoggy", "Flights/BDO/doggy_flight"},
        { "DartFlightDuzza", "Flights/BDO/duzza_flight"},
        { "DartFlightHendricks", "Flights/BDO/hendricks_flight"},
        { "DartFlightMcGeeney", "Flights/BDO/mcgeeney_flight"},
        { "DartFlightNoppert", "Flights/BDO/noppert_flight"},
        { "DartFlightPhillips", "Flights/BDO/phillips_flight"},
        { "DartFlightScottyDog", "Flights/BDO/scottydog_flight"},
        { "DartFlightSilencer", "Flights/BDO/silencer_flight"},
        { "DartFlightSilverback", "Flights/BDO/silverback_flight"},
        { "DartFlightSparky", "Flights/BDO/sparky_flight"},
        { "DartFlightDragon", "Flights/BDO/dragon_flight"},
        { "DartFlightTheBoss", "Flights/BDO/theboss_flight"},
        { "DartFlightVeenstra", "Flights/BDO/veenstra_flight"},
        { "DartFlightYozza", "Flights/BDO/yozza_flight"},
        { "DartFlightWilliams", "Flights/BDO/williams_flight"},

        { "DartFlightStandardBlue", "Flights/PlayerDefault/standard_blue_flight"},
        { "DartFlightStandardRed", "Flights/PlayerDefault/standard_red_flight"},
        { "DartFlightStandardGreen", "Flights/PlayerDefault/standard_green_flight"},
        { "DartFlightStandardPurple", "Flights/PlayerDefault/standard_purple_flight"},
        { "DartFlightStandardYellow", "Flights/PlayerDefault/standard_yellow_flight"},
        { "DartFlightTelrirexIcon", "Flights/General/bdo_icon_flight"},
    };
    /// <summary>
    /// Example: a value whose string form is "DartFlightUSA" returns "Flights/Flags/usa_flight".
    /// </summary>
    public static string AssetPath(this DartFlight enumValue)
    {
        // The indexer throws KeyNotFoundException rather than returning null when the key is
        // absent, so every new enum member needs a matching entry.
        return assetPaths[enumValue.GetStringValue()];
    }
}

/// <summary>
/// Same lookup scheme as DartFlightExtension, applied to shafts.
/// </summary>
public static class DartShaftExtension
{
/// <summary>
/// Not every key here starts with the part prefix. The Pro entries are keyed by strings such as
/// "ProAluminiumBlack", so the enum's string values for those members must match them exactly.
/// </summary>
private static Dictionary<string, string> assetPaths = new Dictionary<string, string>() {
        { "DartShaftBlackMetal", "Shafts/Metal/black_metal_shaft" },
        { "DartShaftBlueMetal", "Shafts/Metal/blue_metal_shaft" },
        { "DartShaftCharcoalMetal", "Shafts/Metal/charcoal_metal_shaft" },
        { "DartShaftGreenMetal", "Shafts/Metal/green_metal_shaft" },
        { "DartShaftOrangeMetal", "Shafts/Metal/orange_metal_shaft" },
        { "DartShaftPurpleMetal", "Shafts/Metal/purple_metal_shaft" },
        { "DartShaftRedMetal", "Shafts/Metal/red_metal_shaft" },
        { "DartShaftSkyBlueMetal", "Shafts/Metal/skyblue_metal_shaft" },
        { "DartShaftYellowMetal", "Shafts/Metal/yellow_metal_shaft" },

        { "ProAluminiumBlack", "Shafts/ProShafts/pro_aluminium_black" },
        { "ProAluminiumBlue", "Shafts/ProShafts/pro_aluminium_blue" },
        { "ProAluminiumGold", "Shafts/ProShafts/pro_aluminium_gold" },
        { "ProAluminiumGreen", "Shafts/ProShafts/pro_aluminium_green" },
        { "ProAluminiumRed", "Shafts/ProShafts/pro_aluminium_red" },

        { "ProNickelBlack", "Shafts/ProShafts/pro_nickel_black" },
        { "ProNickelBlue", "Shafts/ProShafts/pro_nickel_blue" },
        { "ProNickelPurple", "Shafts/ProShafts/pro_nickel_purple" },
        { "ProNickelRed", "Shafts/ProShafts/pro_nickel_red" },
        { "ProNickelGold", "Shafts/ProShafts/pro_nickel_yellow" },
        { "ProNickelGreen", "Shafts/ProShafts/pro_nickel_green" },

        { "ProPlasticBlack", "Shafts/ProShafts/pro_plastic_black" },
        { "ProPlasticBlue", "Shafts/ProShafts/pro_plastic_blue" },
        { "ProPlasticGreen", "Shafts/ProShafts/pro_plastic_green" },
        { "ProPlasticRed", "Shafts/ProShafts/pro_plastic_red" },
        { "ProPlasticYellow", "Shafts/ProShafts/pro_plastic_yellow" },

        { "ProPolyBlack", "Shafts/ProShafts/pro_poly_black" },
        { "ProPolyBlue", "Shafts/ProShafts/pro_poly_blue" },
        { "ProPolyGreen", "Shafts/ProShafts/pro_poly_green" },
        { "ProPolyRed", "Shafts/ProShafts/pro_poly_red" },
        { "ProPolyYellow", "Shafts/ProShafts/pro_poly_yellow" },

        { "ProStrandBlack", "Shafts/ProShafts/pro_strand_black" },
        { "ProStrandBlue", "Shafts/ProShafts/pro_strand_blue" },
        { "ProStrandGold", "Shafts/ProShafts/pro_strand_gold" },
        { "ProStrandGreen", "Shafts/ProShafts/pro_strand_green" },
        { "ProStrandRed", "Shafts/ProShafts/pro_strand_red" },

        { "ProTungstenBlack", "Shafts/ProShafts/pro_tungsten_black" },
        { "ProTungstenBlue", "Shafts/ProShafts/pro_tungsten_blue" },
        { "ProTungstenGreen", "Shafts/ProShafts/pro_tungsten_green" },
        { "ProTungstenGold", "Shafts/ProShafts/pro_tungsten_gold" },
        { "ProTungstenRed", "Shafts/ProShafts/pro_tungsten_red" },

        { "DartShaftHotty", "Shafts/BDO/Hotty_shaft" },
        { "DartShaftCount", "Shafts/BDO/count_shaft" },
        { "DartShaftDarius", "Shafts/BDO/darius_shaft" },
        { "DartShaftDazzler", "Shafts/BDO/dazzler_shaft" },
        { "DartShaftDeVos", "Shafts/BDO/deVos_shaft" },
        { "DartShaftDoggy", "Shafts/BDO/doggy_shaft" },
        { "DartShaftDragon", "Shafts/BDO/dragon_shaft" },
        { "DartShaftDuzza", "Shafts/BDO/duzza_shaft" },
        { "DartShaftMcGeeney", "Shafts/BDO/mcgeeney_shaft" },
        { "DartShaftNoppert", "Shafts/BDO/noppert_shaft" },
        { "DartShaftPhillips", "Shafts/BDO/phillips_shaft" },
        { "DartShaftScottyDog", "Shafts/BDO/scottydog_shaft" },
        { "DartShaftSilencer", "Shafts/BDO/silencer_shaft" },
        { "DartShaftSilverback", "Shafts/BDO/silverback_shaft" },
        { "DartShaftSparky", "Shafts/BDO/sparky_shaft" },
        { "DartShaftTheBoss", "Shafts/BDO/theboss_shaft" },
        { "DartShaftVeenstra", "Shafts/BDO/veenstra_shaft" },
        { "DartShaftWolfie", "Shafts/BDO/wolfie_shaft" },
        { "DartShaftYozza", "Shafts/BDO/yozza_shaft" },
        { "DartShaftHendricks", "Shafts/BDO/hendricks_shaft" },
        { "DartShaftWilliams", "Shafts/BDO/williams_shaft" },

        { "DartShaftPlasticBlack", "Shafts/PlayerDefault/plastic_black_shaft" },
        { "DartShaftPlasticBlue", "Shafts/PlayerDefault/plastic_blue_shaft" },
        { "DartShaftPlasticGreen", "Shafts/PlayerDefault/plastic_green_shaft" },
        { "DartShaftPlasticRed", "Shafts/PlayerDefault/plastic_red_shaft" },
        { "DartShaftPlasticWhite", "Shafts/PlayerDefault/plastic_white_shaft" },
    };
    /// <summary>
    /// Example: "DartShaftPlasticRed" resolves to "Shafts/PlayerDefault/plastic_red_shaft"; an
    /// unmapped string throws KeyNotFoundException.
    /// </summary>
    public static string AssetPath(this DartShaft enumValue)
    {
        return assetPaths[enumValue.GetStringValue()];
    }
}

/// <summary>
/// Same lookup scheme again, applied to barrels.
/// </summary>
public static class DartBarrelExtension
{
/// <summary>
/// Path casing is kept exactly as written and keys are matched case-sensitively, so both must stay
/// in step with the enum strings and the asset names.
/// </summary>
private static Dictionary<string, string> assetPaths = new Dictionary<string, string>() {
        { "DartBarrelAluminiumStandard", "Barrels/Standard/aluminium_standard_barrel" },
        { "DartBarrelBlackMetalStandard", "Barrels/Standard/black_metal_standard_barrel" },
        { "DartBarrelNickelStandard", "Barrels/Standard/nickel_standard_barrel" },
        { "DartBarrelTungstenStandard", "Barrels/Standard/tungsten_standard_barrel" },
        { "DartBarrelBronzeStandard", "Barrels/Standard/bronze_standard_barrel" },
        { "DartBarrelCopperStandard", "Barrels/Standard/copper_standard_barrel" },
        { "DartBarrelGoldStandard", "Barrels/Standard/gold_standard_barrel" },
        { "DartBarrelGreeniumStandard", "Barrels/Standard/greenium_standard_barrel" },

        { "DartBarrelBrassPinch", "Barrels/PlayerDefault/brass_pinch_barrel" },
        { "DartBarrelSteelPinch", "Barrels/PlayerDefault/steel_pinch_barrel" },
        { "DartBarrelBrassStubby", "Barrels/PlayerDefault/brass_fat_barrel" },
        { "DartBarrelSteelStubby", "Barrels/PlayerDefault/steel_fat_barrel" },
        { "DartBarrelBrassStandard", "Barrels/PlayerDefault/brass_standard_barrel" },
        { "DartBarrelSteelStandard", "Barrels/PlayerDefault/steel_standard_barrel" },

        { "DartBarrelProBarrel1", "Barrels/Pro/pro_barrel_1" },
        { "DartBarrelProBarrel2", "Barrels/Pro/pro_barrel_2" },
        { "DartBarrelProBarrel3", "Barrels/Pro/pro_barrel_3" },
        { "DartBarrelProBarrel4", "Barrels/Pro/pro_barrel_4" },
        { "DartBarrelProBarrel5", "Barrels/Pro/pro_barrel_5" },
        { "DartBarrelProBarrel6", "Barrels/Pro/pro_barrel_6" },
        { "DartBarrelProBarrel7", "Barrels/Pro/pro_barrel_7" },
        { "DartBarrelProBarrel8", "Barrels/Pro/pro_barrel_8" },

        { "DartBarrelHotty", "Barrels/BDO/Hotty_barrel" },
        { "DartBarrelCount", "Barrels/BDO/count_barrel" },
        { "DartBarrelDarius", "Barrels/BDO/darius_barrel" },
        { "DartBarrelDazzler", "Barrels/BDO/dazzler_barrel" },
        { "DartBarrelDeVos", "Barrels/BDO/deVos_barrel" },
        { "DartBarrelDoggy", "Barrels/BDO/doggy_barrel" },
        { "DartBarrelDragon", "Barrels/BDO/dragon_barrel" },
        { "DartBarrelDuzza", "Barrels/BDO/duzza_barrel" },
        { "DartBarrelMcGeeney", "Barrels/BDO/mcgeeney_barrel" },
        { "DartBarrelNoppert", "Barrels/BDO/noppert_barrel" },
        { "DartBarrelPhillips", "Barrels/BDO/phillips_barrel" },
        { "DartBarrelScottyDog", "Barrels/BDO/scottydog_barrel" },
        { "DartBarrelSilencer", "Barrels/BDO/silencer_barrel" },
        { "DartBarrelSilverback", "Barrels/BDO/silverback_barrel" },
        { "DartBarrelSparky", "Barrels/BDO/sparky_barrel" },
        { "DartBarrelTheBoss", "Barrels/BDO/theboss_barrel" },
        { "DartBarrelVeenstra", "Barrels/BDO/veenstra_barrel" },
        { "DartBarrelWolfie", "Barrels/BDO/wolfie_barrel" },
        { "DartBarrelYozza", "Barrels/BDO/yozza_barrel" },
        { "DartBarrelHendricks", "Barrels/BDO/hendricks_barrel" },
        { "DartBarrelWilliams", "Barrels/BDO/williams_barrel" },
    };
    /// <summary>
    /// Example: "DartBarrelProBarrel3" resolves to "Barrels/Pro/pro_barrel_3"; a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    public static string AssetPath(this DartBarrel enumValue)
    {
        return assetPaths[enumValue.GetStringValue()];
    }
}

/// <summary>
/// Marks an enum member as purchasable: isForSale checks that it is present, and GetPrice reads its
/// price. It is limited to fields because reflection sees enum members as fields.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class ForSaleAttribute : System.Attribute
{
    /// <summary>
    /// Only this class or a subclass can set it, so from outside the price is fixed once the
    /// attribute is constructed.
    /// </summary>
    public int price {get; protected set;}
    public ForSaleAttribute(int price){  this.price = price; }
}

/// <summary>
/// Carries no data; isOwnedByDefault checks only whether it is present on the member.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class OwnedByDefaultAttribute : System.Attribute
{
}


/// <summary>
/// Declared on System.Enum, so the same helpers serve every part enum, and any other enum too.
/// </summary>
public static class DartComponentExtension
{
    /// <summary>
    /// Builds the id by putting OnlineCatalogue.itemPrefix in front of the member's string value,
    /// the same string the asset tables use as keys.
    /// </summary>
    public static string GetCatalogueIdentifier(this System.Enum value)
    {
        return OnlineCatalogue.itemPrefix + value.GetStringValue();
    }

    /// <summary>
    /// Reflection finds the enum field whose name equals value.ToString(). That needs a single
    /// named member: an undefined number or a flag combination turns into a string that names no
    /// field, GetField then returns null, and IsDefined throws NullReferenceException. Inherited
    /// attributes are not searched.
    /// </summary>
    public static bool isOwnedByDefault(this System.Enum value)
    {
        System.Type type = value.GetType();
        FieldInfo fieldInfo = type.GetField(value.ToString());
        return fieldInfo.IsDefined(typeof(OwnedByDefaultAttribute), false);
    }
    /// <summary>
    /// Same field lookup and the same precondition as isOwnedByDefault, testing for
    /// ForSaleAttribute instead.
    /// </summary>
    public static bool isForSale(this System.Enum value)
    {
       System.Type type = value.GetType();
       FieldInfo fieldInfo = type.GetField(value.ToString());
       return fieldInfo.IsDefined(typeof(ForSaleAttribute), false);
    }
    /// <summary>
    /// Returns the price from the member's ForSaleAttribute, or 1 when it has none. Example: a
    /// member marked [ForSale(250)] gives 250 and an unmarked one gives 1, so only isForSale tells
    /// whether the price came from an attribute.
    /// </summary>
    public static int GetPrice(this System.Enum value) 
 {
     System.Type type = value.GetType();
     FieldInfo fieldInfo = type.GetField(value.ToString());
     // Passing a type to GetCustomAttributes returns an array of that attribute type. The as-cast
     // therefore yields a ForSaleAttribute[], and an unmarked member gives an empty array rather
     // than null.
     ForSaleAttribute[] attribs = fieldInfo.GetCustomAttributes(
         typeof(ForSaleAttribute), false) as ForSaleAttribute[];
     // AllowMultiple is left at its default of false, so at most one attribute is found and index
     // 0 is that one.
     return attribs.Length > 0 ? attribs[0].price : 1;
 }
}


/// <summary>
/// Groups the MonoBehaviour tags for each part kind with a union type that can hold any single
/// part.
/// </summary>
public static class DartComponent {
    /// <summary>
    /// Put on a GameObject to record which barrel it shows. As a public enum field on a
    /// MonoBehaviour, it can be set in the inspector or from code.
    /// </summary>
    public class Barrel : MonoBehaviour
    {
        public DartBarrel barrel;
    }

    /// <summary>
    /// Same tag for a shaft.
    /// </summary>
    public class Shaft : MonoBehaviour
    {
        public DartShaft shaft;
    }

    /// <summary>
    /// Same tag for a flight.
    /// </summary>
    public class Flight : MonoBehaviour
    {
        public DartFlight flight;
    }

    /// <summary>
    /// Holds one part kind at a time when filled through the Barrel, Shaft or Flight setters, which
    /// store the value, null the other two fields and set type. The fields are public, so writing
    /// them directly skips that bookkeeping. A default-constructed value has type Barrel (the
    /// enum's first member) and a null barrel, so without an online price any query on it throws
    /// InvalidOperationException from .Value.
    /// </summary>
    public struct DiscriminatedUnion
    {
        public enum ComponentType { Barrel, Shaft, Flight}
        public DartComponent.DiscriminatedUnion.ComponentType type;
        public DartBarrel? barrel;
        public DartShaft? shaft;
        public DartFlight? flight;
        /// <summary>
        /// When non-null, GetPrice returns it in place of the attribute price. The setters do not
        /// touch it, so it stays when the held part is replaced.
        /// </summary>
        public int? onlinePrice;
        /// <summary>
        /// Write-only; read type and the nullable fields to get the part back.
        /// </summary>
        public DartBarrel Barrel { set { barrel = value; shaft = null; flight = null; type = DartComponent.DiscriminatedUnion.ComponentType.Barrel; } }
        public DartShaft Shaft { set { barrel = null; shaft = value; flight = null; type = DartComponent.DiscriminatedUnion.ComponentType.Shaft; } }
        public DartFlight Flight { set { barrel = null; shaft = null; flight = value; type = DartComponent.DiscriminatedUnion.ComponentType.Flight; } }

        /// <summary>
        /// Dispatches on type to the matching AssetPath extension. The final null is reached only
        /// when type holds a value outside the three named members.
        /// </summary>
        public string AssetPath() {
            switch(this.type)
            {
                case DartComponent.DiscriminatedUnion.ComponentType.Barrel:
                    return this.barrel.Value.AssetPath();
                case DartComponent.DiscriminatedUnion.ComponentType.Shaft:
                    return this.shaft.Value.AssetPath();
                case DartComponent.DiscriminatedUnion.ComponentType.Flight:
                    return this.flight.Value.AssetPath();
            }
            return null;
        }

        /// <summary>
        /// Same dispatch, returning the member's string value, which is also its key in the asset
        /// tables.
        /// </summary>
        public string GetStringValue() {
            switch(this.type)
            {
                case DartComponent.DiscriminatedUnion.ComponentType.Barrel:
                    return this.barrel.Value.GetStringValue();
                case DartComponent.DiscriminatedUnion.ComponentType.Shaft:
                    return this.shaft.Value.GetStringValue();
                case DartComponent.DiscriminatedUnion.ComponentType.Flight:
                    return this.flight.Value.GetStringValue();
            }
            return null;
        }
        /// <summary>
        /// Same dispatch, giving the prefixed id built by
        /// DartComponentExtension.GetCatalogueIdentifier.
        /// </summary>
        public string GetCatalogueIdentifier() {
            switch(this.type)
            {
                case DartComponent.DiscriminatedUnion.ComponentType.Barrel:
                    return this.barrel.Value.GetCatalogueIdentifier();
                case DartComponent.DiscriminatedUnion.ComponentType.Shaft:
                    return this.shaft.Value.GetCatalogueIdentifier();
                case DartComponent.DiscriminatedUnion.ComponentType.Flight:
                    return this.flight.Value.GetCatalogueIdentifier();
            }
            return null;
        }

        /// <summary>
        /// The online price is used when set; otherwise the attribute price, or 1 for an unmarked
        /// member. Example: onlinePrice 300 returns 300 even for a member marked [ForSale(500)],
        /// and with onlinePrice null that member returns 500.
        /// </summary>
        public int GetPrice() {
            if(onlinePrice != null)
                return this.onlinePrice.Value;
            switch(this.type)
            {
                case DartComponent.DiscriminatedUnion.ComponentType.Barrel:
                    return this.barrel.Value.GetPrice();
                case DartComponent.DiscriminatedUnion.ComponentType.Shaft:
                    return this.shaft.Value.GetPrice();
                case DartComponent.DiscriminatedUnion.ComponentType.Flight:
                    return this.flight.Value.GetPrice();
            }
            // Reached only for a type value outside the three members, and differs from the 1 that
            // the enum GetPrice returns for an unmarked member.
            return 0;
        }
    }
}
