/*
 * Fills one column of statistics per player from that player's match info. Every label array is
 * indexed by player position, and a player past an array's length just gets no label there, so the
 * arrays may differ in size. The figures come from MatchStats and X01Stats, and this method only
 * formats them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchStatsUI : MonoBehaviour {
	public Text[] setsLabels;
	public Text[] legsLabels;
	public Text[] dart1AvgLabels;
	public Text[] dart2AvgLabels;
	public Text[] dart3AvgLabels;
	public Text[] threeDartAvgLabels;
	public Text[] total180sLabels;
	public Text[] total140sLabels;
	public Text[] total100sLabels;
	public Text[] highestFinishLabels;
	public Text[] total100PlusCheckoutLabels;
	public Text[] checkoutPercentageLabels;
	public Text[] matchResultLabels;
	
	public void ConfigureWithMatchInfos(PlayerMatchInfo[] matchInfos) {
		for (int match = 0; match < matchInfos.Length; match++) {
			PlayerMatchInfo info = matchInfos[match];
			// LastSet may be null, and then the legs label shows 0.
			PlayerSetInfo set = info.LastSet;
			
			// sets won
			if (match < setsLabels.Length) {
				setsLabels[match].LocaliseAndSetText(string.Format("{0}",
					MatchStats.TotalSetsWon(info)));
			}
			
			// legs won
			if (match < legsLabels.Length) {
				if (set != null) {
					legsLabels[match].LocaliseAndSetText(string.Format("{0}",
						MatchStats.TotalLegsWon(set)));
				} else {
					legsLabels[match].LocaliseAndSetText(string.Format("{0}", 0));
				}
			}
			
			// Individual dart averages
			float[] indivDart = X01Stats.IndividualDartsAverage(info);
			
			if (match < dart1AvgLabels.Length) {
				// "0.##" keeps up to two decimals and drops trailing zeros, so 45.678 shows as
				// "45.68" and 60.0 as "60".
				dart1AvgLabels[match].LocaliseAndSetText(string.Format("{0:0.##}",
					indivDart[0]));
			}
			
			if (match < dart2AvgLabels.Length) {
				dart2AvgLabels[match].LocaliseAndSetText(string.Format("{0:0.##}",
					indivDart[1]));
			}
			
			if (match < dart3AvgLabels.Length) {
				dart3AvgLabels[match].LocaliseAndSetText(string.Format("{0:0.##}",
					indivDart[2]));
			}
			
			// Three dart average
			if (match < threeDartAvgLabels.Length) {
				threeDartAvgLabels[match].LocaliseAndSetText(string.Format("{0:0.##}",
					X01Stats.ThreeDartAverage(info)));
			}
			
			// Total 180s
			if (match < total180sLabels.Length) {
				total180sLabels[match].LocaliseAndSetText(string.Format("{0}",
					X01Stats.Total180s(info)));
			}
			
			// Total 140s plus
			if (match < total140sLabels.Length) {
				total140sLabels[match].LocaliseAndSetText(string.Format("{0}",
					X01Stats.Total140sPlus(info)));
			}
			
			// Total 100s plus
			if (match < total100sLabels.Length) {
				total100sLabels[match].LocaliseAndSetText(string.Format("{0}",
					X01Stats.Total100sPlus(info)));
			}

			// checkouts
			int totalCheckouts;
			int totalCheckoutsHit;
			float checkoutPercentage;
			int highestCheckout;
			int total100PlusCheckouts;
			// One call returns every checkout figure. Only the highest finish, the count of
			// 100-plus checkouts and the percentage are shown.
			X01Stats.CheckoutStats(info, out totalCheckouts, out totalCheckoutsHit, out checkoutPercentage, out highestCheckout, out total100PlusCheckouts);

			if (match < highestFinishLabels.Length) {
				highestFinishLabels[match].LocaliseAndSetText(string.Format("{0}", highestCheckout));
			}
			if (match < total100PlusCheckoutLabels.Length) {
				total100PlusCheckoutLabels[match].LocaliseAndSetText(string.Format("{0}", total100PlusCheckouts));
			}
			if (match < checkoutPercentageLabels.Length) {
				// The fraction becomes a whole percent: 0.4567 becomes 45.67, rounds to 46 and
				// shows as "46%", so "0.#" never shows a decimal here.
				float percentage = checkoutPercentage;
				percentage *= 100.0f;
				percentage = Mathf.Round(percentage);
				checkoutPercentageLabels[match].LocaliseAndSetText(string.Format("{0:0.#}%", percentage));
			}

			// result
			if ((matchResultLabels != null) && (match < matchResultLabels.Length)) {
				string resultText = ScoreFormatter.ResultDescription(info.result);
				matchResultLabels[match].LocaliseAndSetText(resultText);
			}
		}
	}
}
