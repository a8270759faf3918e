using UnityEngine;
using System.Collections.Generic;

public class GameOverScript : MonoBehaviour {
	public Transform noAdsButtonGroup;
	public Transform buySomethingButtonGroup;
	public UILabel scoreText;
	public UILabel bestScoreText;
	public UILabel newHSText;
	public bool aboutToShowOnGameOver;

	public void LoadGameOverTextValues(bool fromGameOver, List<int> achievementsCompleted) {
		long score = GameHud.GetInstance.GetScore();
		int best = PlayerPrefs.GetInt("HighScore", 0);
		scoreText.text = score.ToString();
		bestScoreText.text = best.ToString();
		newHSText.gameObject.active = score > 0 && score >= best;
		aboutToShowOnGameOver = false;
	}

	public void OnCollectionWonClosed() {
		scoreText.gameObject.active = true;
		bestScoreText.gameObject.active = true;
	}
}
