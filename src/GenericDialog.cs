/*
 * A reusable modal with two layouts: yes/no and a single OK. Awake wires each button by message to
 * its handler. Each Show call stores that layout's callbacks, fills the texts, and shows only the
 * matching buttons. Any click hides the dialog first and then runs the stored callback.
 */
using UnityEngine;

public class GenericDialog : MonoBehaviour {
	public delegate void DialogCallback();
	public UILabel titleLabel;
	public UILabel textLabel;
	public UIButton dialogYesButton;
	public UILabel dialogYesLabel;
	public UIButton dialogNoButton;
	public UILabel dialogNoLabel;
	public UIButton dialogOkButton;
	public UILabel dialogOkLabel;
	/// <summary>
	/// Callbacks stay stored after the dialog closes and are replaced by the next Show call of the
	/// same layout.
	/// </summary>
	DialogCallback onYes, onNo, onOk;

	void Awake() {
		Wire(dialogYesButton, "YesOnClick");
		Wire(dialogNoButton, "NoOnClick");
		Wire(dialogOkButton, "OkOnClick");
	}

	void Wire(UIButton button, string functionName) {
		UIButtonMessage m = button.gameObject.AddComponent<UIButtonMessage>();
		m.target = gameObject;
		m.functionName = functionName;
	}

	public void ShowYesNo(string title, string text, string yesText, string noText, DialogCallback onYes, DialogCallback onNo) {
		this.onYes = onYes;
		this.onNo = onNo;
		// An empty or null label falls back to "Yes" and "No". The OK label has no such fallback.
		dialogYesLabel.text = string.IsNullOrEmpty(yesText) ? "Yes" : yesText;
		dialogNoLabel.text = string.IsNullOrEmpty(noText) ? "No" : noText;
		Show(title, text, false);
	}

	public void ShowOk(string title, string text, string okText, DialogCallback onOk) {
		this.onOk = onOk;
		dialogOkLabel.text = okText;
		Show(title, text, true);
	}

	void Show(string title, string text, bool ok) {
		titleLabel.text = title;
		textLabel.text = text;
		// Activating the root recursively turns on all three buttons, so the unused ones must be
		// turned off after this call.
		gameObject.SetActiveRecursively(true);
		dialogYesButton.gameObject.SetActiveRecursively(!ok);
		dialogNoButton.gameObject.SetActiveRecursively(!ok);
		dialogOkButton.gameObject.SetActiveRecursively(ok);
	}

	void Close(DialogCallback callback) {
		// Hiding before the callback lets a callback open the dialog again without it being hidden
		// right afterward.
		gameObject.SetActiveRecursively(false);
		if (callback != null) {
			callback();
		}
	}

	void YesOnClick() {
		Close(onYes);
	}

	void NoOnClick() {
		Close(onNo);
	}

	void OkOnClick() {
		Close(onOk);
	}
}
