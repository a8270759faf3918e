/*
 * Fills the stats labels. High score and best gems come from PlayerPrefs, and games played and
 * total collected come from KeychainPrefs.
 */
using UnityEngine;

public class StatsScript : MonoBehaviour {
	public UILabel statsHighScoreLabel;
	public UILabel statsBestGemsLabel;
	public UILabel statsGamesPlayedLabel;
	public UILabel statsGemsCollectedLabel;

	public void UpdateStats() {
		statsHighScoreLabel.text = PlayerPrefs.GetInt("HighScore", 0).ToString();
		statsBestGemsLabel.text = PlayerPrefs.GetInt("BananaScore", 0).ToString();
		statsGamesPlayedLabel.text = KeychainPrefs.GetInt("GamesPlayed", 0).ToString();
		// The stored float total is truncated, so 12.9 shows as 12.
		statsGemsCollectedLabel.text = ((int)KeychainPrefs.GetFloat("totalCollected")).ToString();
	}
}
