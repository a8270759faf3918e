/*
 * Tracks the player's spin count and reports increases. CalculateConsumables reads the stored
 * "Spins" count and calls the earned delegate when it has grown since the last check. Activate
 * shows the spinner and refreshes its label from that count.
 */
using UnityEngine;

public class SpinnerManager : MonoBehaviour {
	private static SpinnerManager myInstance;
	public delegate void SpinEarnedDelegate();
	public UILabel spinnerCountLabel;
	SpinEarnedDelegate spinEarned;
	int spinCount;

	public static SpinnerManager GetInstance {
		get { return myInstance; }
	}

	void Awake() {
		myInstance = this;
	}

	public void SetSpinEarnedDelegate(SpinEarnedDelegate spinEarnedDelegate) {
		spinEarned = spinEarnedDelegate;
	}

	public void CalculateConsumables() {
		int count = InventoryManager.instance.GetItemCount("Spins");
		// The first check compares against 0, so any spins already stored count as growth and fire
		// the delegate.
		bool grew = count > spinCount;
		spinCount = count;
		if (grew && spinEarned != null) {
			spinEarned();
		}
	}

	public int GetSpinCount() {
		return spinCount;
	}

	public void Activate(bool fromGameOver) {
		gameObject.SetActiveRecursively(true);
		CalculateConsumables();
		spinnerCountLabel.text = spinCount.ToString();
	}
}
