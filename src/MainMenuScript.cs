/*
 * Holds a reference to the game-over panel script.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	public GameOverScript gameOverPanel;
}
