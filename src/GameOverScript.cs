/*
 * Fills the game-over score texts and, later, shows follow-up dialogs. LoadGameOverTextValues
 * reads the score and stored high score and decides whether to mark a new best. Update waits until
 * aboutToShowOnGameOver is set and the main menu is up with no load screen, then runs once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameOverScript : MonoBehaviour {
	public Transform noAdsButtonGroup;
	public Transform buySomethingButtonGroup;
	public UILabel scoreText;
	public UILabel bestScoreText;
	public UILabel newHSText;
	public bool aboutToShowOnGameOver;
	bool newBest;

	public void LoadGameOverTextValues(bool fromGameOver, List<int> achievementsCompleted) {
		long score = GameHud.GetInstance.GetScore();
		int best = PlayerPrefs.GetInt("HighScore", 0);
		scoreText.text = score.ToString();
		bestScoreText.text = best.ToString();
		// Ties count as a new best, but a score of zero never does. With score 1200 and stored
		// best 1200 the mark shows.
		newBest = score > 0 && score >= best;
		newHSText.gameObject.active = newBest;
	}

	// Once the menu is back after a game over: the new-best mark, then the spin nudge, else the store nudge.
	void Update() {
		GameHud hud = GameHud.GetInstance;
		if (!aboutToShowOnGameOver || !hud.inMainMenu || hud.loadScreenIsUp) {
			return;
		}
		// The flag is cleared first, so the dialogs are attempted only once per game over.
		aboutToShowOnGameOver = false;
		newHSText.gameObject.active = newBest;
		if (!hud.CheckAndShowSpinAwardedDialog()) {
			hud.CheckAndShowStoreStuffDialog();
		}
	}

	public void OnCollectionWonClosed() {
		scoreText.gameObject.active = true;
		bestScoreText.gameObject.active = true;
	}
}
