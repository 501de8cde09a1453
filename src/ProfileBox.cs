/*
 * Drives one player's profile box: a photo turned into a sprite, a running score chosen by the
 * game rules, and a shrunk, masked look for inactive players. The score label starts empty until
 * ConfigureWithLegInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileBox : MonoBehaviour {
	public Image profilePicture;
	public Text runningScoreLabel;
	public Image disabledMask;

	private void Awake() {
		runningScoreLabel.SetEmpty();
	}

	public void ConfigureWithProfile(Profile profile) {
		// Without a photo the current sprite is kept as it is.
		if (profile.photo != null) {
			Texture2D t = profile.photo;
			Rect rect = new Rect(0, 0, t.width, t.height);
			Vector2 pivot = new Vector2(0.5f, 0.5f);
			// The sprite spans the whole texture with a centred pivot.
			Sprite sprite = Sprite.Create(profile.photo, rect, pivot);
			profilePicture.sprite = sprite;
		}
	}

	public void ConfigureWithLegInfo(Bullsi.GameRules gameRules, PlayerLegInfo legInfo) {
		switch (gameRules) {
		case Bullsi.GameRules.X01: {
			int runningTurnScore = X01Scorer.RunningScore(legInfo);
			int score = 0;
			// A bust leaves no running turn score, so the leg score is shown.
			if (runningTurnScore == X01Scorer.Bust) {
				score = X01Scorer.Score(legInfo);
			}
			else {
				score = runningTurnScore;
			}
			runningScoreLabel.LocaliseAndSetText(ScoreFormatter.UnlocalisedScoreDescription(score));
			break;
		}
		case Bullsi.GameRules.Practice: {
			int score = PracticeScorer.TurnPointsScored(legInfo);
			runningScoreLabel.LocaliseAndSetText(ScoreFormatter.UnlocalisedScoreDescription(score));
			break;
		}}
	}

	public void ConfigureAsActivePlayer(bool active) {
		disabledMask.gameObject.SetActive(!active);
		// Inactive players are drawn at 75% size; z stays 1 so depth is untouched.
		float scale = (active == false) ? 0.75f : 1.0f;
		transform.localScale = new Vector3(scale, scale, 1);
	}
	
}
