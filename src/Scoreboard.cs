/*
 * Shows a match scoreboard: a localised best-of heading with player names from a MatchState, and
 * per-player sets, legs, darts thrown, leg score and a suggested outshot from PlayerMatchInfo.
 * Awake clears the heading and every stat label so nothing shows before data arrives. The
 * per-player label arrays are indexed together, so each must be at least as long as setsLabels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Scoreboard : MonoBehaviour {
	public Text bestOfLabel;
	public Text[] nameLabels;
	public Text[] setsLabels;
	public Text[] legsLabels;
	public GameObject[] activeDots;
	public Text[] dartsThrownLabels;
	public Text[] scoreLabels;
	public Text[] outshotLabels;

	private void Awake() {
		ConfigureWithNoMatchSettings();
		ConfigureWithMatchInfos(null, -1);
	}

	public void ConfigureWithNoMatchSettings() {
		bestOfLabel.SetEmpty();
	}

	public void ConfigureWithMatchState(MatchState matchState) {
		// The legs phrase is built first because it is substituted into the best-of template; for
		// 3 sets of 5 legs, §{N} gets 3 and §{NLegs} gets the plural legs text with 5 in it.
		string legsPerSet = (matchState.totalLegsPerSet == 1) ? "NLegs_Singular" : "NLegs_Plural";
		string legsDescription = bestOfLabel.GetLocalisedStringForKey(legsPerSet);
		legsDescription = legsDescription.Replace("§{N}", matchState.totalLegsPerSet.ToString());
		string bestOf = (matchState.totalSets == 1) ? "BestOfNSetsWithLegs_Singular" : "BestOfNSetsWithLegs_Plural";
		string text = bestOfLabel.GetLocalisedStringForKey(bestOf);
		text = text.Replace("§{N}", matchState.totalSets.ToString());
		text = text.Replace("§{NLegs}", legsDescription);
		bestOfLabel.SetText(text);
		for (int i=0; i<nameLabels.Length; i++) {
			if (matchState.profiles != null && i<matchState.profiles.Count) {
				Profile profile = matchState.profiles[i];
				nameLabels[i].SetText(profile.fullName);
			}
			else {
				nameLabels[i].SetEmpty();
			}
		}
	}

	public void ConfigureWithMatchInfos(PlayerMatchInfo[] matchInfos, int activePlayerIndex = -1) {
		// Every slot is cleared first, so players missing from matchInfos stay blank.
		for (int i=0; i<setsLabels.Length; i++) {
			setsLabels[i].SetEmpty();
			legsLabels[i].SetEmpty();
			dartsThrownLabels[i].SetEmpty();
			scoreLabels[i].SetEmpty();
			outshotLabels[i].SetEmpty();
			activeDots[i].SetActive(false);
			if (matchInfos != null && i < matchInfos.Length) {
				PlayerMatchInfo info = matchInfos[i];
				setsLabels[i].LocaliseAndSetText(ScoreFormatter.TotalSetsWonDescription(info));
				PlayerSetInfo lastSetInfo = info.LastSet;
				if (lastSetInfo != null) {
					legsLabels[i].LocaliseAndSetText(ScoreFormatter.TotalLegsWonDescription(lastSetInfo));
					PlayerLegInfo lastLegInfo = info.LastLeg;
					if (lastLegInfo != null) {
						dartsThrownLabels[i].LocaliseAndSetText(ScoreFormatter.TotalDartsThrownDescription(lastLegInfo));
						scoreLabels[i].LocaliseAndSetText(ScoreFormatter.UnlocalisedScoreDescription(X01Scorer.Score(lastLegInfo)));
						// Only the active player's slot gets the dot and the outshot; nextIndex is
						// not used here.
						if (i == activePlayerIndex) {
							int nextIndex;
							OutShot outShotForTurn = OutShotManager.DefaultManager.OutShotForTurn(info.LastLeg, out nextIndex);
							if (outShotForTurn != null) {
								outshotLabels[i].LocaliseAndSetText(outShotForTurn.ToString());
							}
							activeDots[i].SetActive(true);
						}
					}
				}
			}
		}
	}
}
