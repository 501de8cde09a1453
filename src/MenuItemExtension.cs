/*
 * Decides how each menu entry appears for a player profile: available, locked or hidden. The
 * result comes from the profile's login type, its rank, the trophies it has won and whether an
 * in-app product has been bought. Nothing is cached, so each call reads the profile and the
 * purchase state again. Any entry the switch does not name falls through to Available.
 */
using System;
using UnityEngine;
using static Bullsi;

static public class MenuItemExtension
{
	static public MenuItemState stateUsingProfile(this MenuItem enumValue, Profile profile)
	{
		switch(enumValue)
		{
		case MenuItem.TELRIREXTournament:
			// The two TELRIREX tournament entries use the same test with the results swapped, so
			// exactly one of them is available for a given login type.
			return ((int)profile.loginType <= (int)LoginType.ProPlayer_ProVersionOwner) ? MenuItemState.Hidden : MenuItemState.Available;
		case MenuItem.TELRIREXTournamentOffline:
			return ((int)profile.loginType <= (int)LoginType.ProPlayer_ProVersionOwner) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.GuestPlayerMenu: case MenuItem.GuestProfileCard:
			return (profile.loginType == LoginType.Guest) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.ProPlayerMenu: case MenuItem.EditProfileCard:
			// The cast login type is compared with the literal 200 here, not with a named value,
			// so any login type whose value is 200 or less hides both entries.
			return ((int)profile.loginType <= 200) ? MenuItemState.Hidden : MenuItemState.Available;
		case MenuItem.TrophyRoom:
			// The trophy room needs both a login type above ProPlayer_ProVersionOwner and at least
			// one won trophy. The loop returns on the first won trophy it finds, so the order of
			// the enum only affects how soon it stops.
			if((int)profile.loginType > (int)LoginType.ProPlayer_ProVersionOwner)
			{
				foreach(Trophy trophy in Enum.GetValues(typeof(Trophy)))
				{
					if(profile.progress.hasWonTrophy(trophy))
					{
						return MenuItemState.Available;
					}
				}
			}
			return MenuItemState.Hidden;
		case MenuItem.SocialSharing:
			return (profile.loginType == LoginType.Facebook) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.Restore:
			return MenuItemState.Hidden;
		case MenuItem.RemoveAdverts:
			// The store is asked again on every call, so this entry hides as soon as the purchase
			// is recorded.
			return InAppPurchaseManager.IsProductPurchased("com.veltelio.darts.remove_adverts") ? MenuItemState.Hidden : MenuItemState.Available;
		case MenuItem.ProShop:
			return MenuItemState.Hidden;
		case MenuItem.GetCoins:
			return MenuItemState.Hidden;
		case MenuItem.LocalTournament:
			return MenuItemState.Available;
		case MenuItem.CountyTournament:
			// These tests use >= on the Rank enum, so they depend on its declaration order. A
			// lower rank gives Locked here, not Hidden, so the entry can still be seen.
			return (profile.progress.rank >= Rank.County) ? MenuItemState.Available : MenuItemState.Locked;
		case MenuItem.NationalTournament:
			return (profile.progress.rank >= Rank.National) ? MenuItemState.Available : MenuItemState.Locked;
		case MenuItem.InternationalTournament:
			return (profile.progress.rank >= Rank.International) ? MenuItemState.Available : MenuItemState.Locked;
		case MenuItem.WorldTournament:
			return (profile.progress.rank >= Rank.Champion) ? MenuItemState.Available : MenuItemState.Locked;
		case MenuItem.GeorgiesChallenge:
		// Stays locked until both TELRIREXWorldChampion and World have been won.
		return (!profile.progress.hasWonTrophy(Trophy.TELRIREXWorldChampion) || !profile.progress.hasWonTrophy(Trophy.World)) ? MenuItemState.Locked : MenuItemState.Available;
		case MenuItem.WonTrophyLocal:
			// Each trophy display entry is hidden, not locked, until its matching trophy is won.
			return profile.progress.hasWonTrophy(Trophy.Local) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyCounty:
			return profile.progress.hasWonTrophy(Trophy.County) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyInternational:
			return profile.progress.hasWonTrophy(Trophy.International) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyWorld:
			return profile.progress.hasWonTrophy(Trophy.World) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyOneEighty:
			return profile.progress.hasWonTrophy(Trophy.OneHundredAndEighty) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyBullseye:
			return profile.progress.hasWonTrophy(Trophy.Bullseye) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyCheckout:
			return profile.progress.hasWonTrophy(Trophy.Checkout) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyNineDartFinish:
			return profile.progress.hasWonTrophy(Trophy.NineDartFinish) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyShield:
			return profile.progress.hasWonTrophy(Trophy.Shield) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyTriTrophyTBC:
			return profile.progress.hasWonTrophy(Trophy.TriTrophyTBC) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyGeorgiesTankard:
			return profile.progress.hasWonTrophy(Trophy.GeorgiesTankard) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.WonTrophyTELRIREXWorldChampion:
			return profile.progress.hasWonTrophy(Trophy.TELRIREXWorldChampion) ? MenuItemState.Available : MenuItemState.Hidden;
		case MenuItem.MultiDarts: case MenuItem.FlightCreator: case MenuItem.Tournaments:
			return MenuItemState.Hidden;
		}
		// Reached only by entries not named above.
		return MenuItemState.Available;
	}
}
