/*
 * Maps a rank to the key used to look up its localised name. Any rank not listed returns null, so
 * callers must handle null.
 */
using UnityEngine;
using static Bullsi;

static public class RankExtension
{
	static public string LocalisationKey (this Rank enumValue)
	{
		switch(enumValue)
		{
		case Rank.Club: 			return "RankClub";
		case Rank.County:			return "RankCounty";
		case Rank.National:			return "RankNational";
		case Rank.International:	return "RankInternational";
		case Rank.Champion:			return "RankChampion";
		case Rank.Master:			return "RankMaster";
		}
		return null;
	}
}
