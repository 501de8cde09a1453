/*
 * Writes the tournament and match names, plus optional best-of-sets and legs-per-set lines built
 * from localised singular or plural strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchDetailsUI : MonoBehaviour {
	public Text tournamentNameLabel;
	public Text matchNameLabel;
	public Text setsLabel;
	public Text legsLabel;
	
	public void ConfigureWithMatchState(MatchState matchState) {
		tournamentNameLabel.LocaliseAndSetText(matchState.tournamentName);
		matchNameLabel.LocaliseAndSetText(matchState.matchName);

		// Either count label may be missing from the object, and then it is skipped.
		if (setsLabel != null) {
			// A total of zero or less leaves the label blank. 1 picks the singular key and
			// anything else the plural one, so 5 sets uses the plural string with §{N} replaced by
			// "5".
			if (matchState.totalSets > 0) {
				string lockey = matchState.totalSets == 1 ? "BestOfNSets_Singular" : "BestOfNSets_Plural";
				string locstring = setsLabel.GetLocalisedStringForKey(lockey);
				locstring = locstring.Replace("§{N}", matchState.totalSets.ToString());
				setsLabel.SetText(locstring);
			} else {
				setsLabel.SetText(string.Empty);
			}
		}

		if (legsLabel != null) {
			if (matchState.totalLegsPerSet > 0) {
				string lockey = matchState.totalLegsPerSet == 1 ? "NLegsPerSet_Singular" : "NLegsPerSet_Plural";
				string locstring = legsLabel.GetLocalisedStringForKey(lockey);
				locstring = locstring.Replace("§{N}", matchState.totalLegsPerSet.ToString());
				legsLabel.SetText(locstring);
			} else {
				legsLabel.SetText(string.Empty);
			}
		}
	}
}
