/*
 * Runs the achievements panel. On Awake the back button is wired by message to BackOnClick and the
 * panel starts hidden. SetAchievementActive shows or hides it. Back hides the panel, then calls
 * the back delegate if one is set, or else returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager : MonoBehaviour {
	public static AchievementsManager instance;
	public delegate void BackClickDelegate();
	public BackClickDelegate backClickDelegate;
	public GameObject achievementsPanel;
	public UIButton achievementsBackButton;

	void Awake() {
		instance = this;
		UIButtonMessage m = achievementsBackButton.gameObject.AddComponent<UIButtonMessage>();
		m.target = gameObject;
		m.functionName = "BackOnClick";
		achievementsPanel.SetActiveRecursively(false);
	}

	public void SetAchievementActive(bool active, List<int> completed) {
		achievementsPanel.SetActiveRecursively(active);
	}

	void BackOnClick() {
		achievementsPanel.SetActiveRecursively(false);
		// If a caller sets the delegate, it replaces the main-menu return completely, and nothing
		// clears it here.
		if (backClickDelegate != null) {
			backClickDelegate();
		} else {
			GameHud.GetInstance.GoToMainMenu(false);
		}
	}
}
