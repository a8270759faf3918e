/*
 * Runs the collection panel. On Awake the back button is wired to BackOnClick and the panel starts
 * hidden. Back always hides the panel and returns to the main menu.
 */
using UnityEngine;

public class CollectionManager : MonoBehaviour {
	public static CollectionManager instance;
	public GameObject collectionPanel;
	public UIButton collectionBackButton;

	void Awake() {
		instance = this;
		UIButtonMessage m = collectionBackButton.gameObject.AddComponent<UIButtonMessage>();
		m.target = gameObject;
		m.functionName = "BackOnClick";
		SetCollectionActive(false);
	}

	public void SetCollectionActive(bool active) {
		collectionPanel.SetActiveRecursively(active);
	}

	void BackOnClick() {
		SetCollectionActive(false);
		GameHud.GetInstance.GoToMainMenu(false);
	}
}
