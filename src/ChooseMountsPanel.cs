/*
 * Builds a menu of mount buttons at runtime. Each show destroys the previous buttons and creates
 * one per mount, named by product key and wired to MountButtonOnClick. A click maps the button
 * back to its mount by that name, hides the panel, and hands the mount to the HUD before play
 * begins.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseMountsPanel : MonoBehaviour {
	List<MountItem> mounts = new List<MountItem>();
	List<GameObject> mountButtons = new List<GameObject>();

	public void ShowWithMounts(List<MountItem> mounts) {
		gameObject.SetActiveRecursively(true);
		foreach (GameObject old in mountButtons) {
			Destroy(old);
		}
		mountButtons.Clear();
		this.mounts = mounts;
		foreach (MountItem mount in mounts) {
			// The object name carries the product key, and the click handler uses it to find the
			// mount again.
			GameObject button = new GameObject(mount.productKey);
			button.transform.parent = transform;
			button.AddComponent<UIButton>();
			button.AddComponent<UILabel>().text = mount.productName;
			UIButtonMessage m = button.AddComponent<UIButtonMessage>();
			m.target = gameObject;
			m.functionName = "MountButtonOnClick";
			mountButtons.Add(button);
		}
	}

	void MountButtonOnClick(GameObject button) {
		// Find returns the first mount whose key matches. With no match it gives null, which is
		// still passed on to the HUD.
		MountItem mount = mounts.Find(item => item.productKey == button.name);
		gameObject.SetActiveRecursively(false);
		GameHud.GetInstance.MountClicked(mount);
		GameHud.GetInstance.BeginPlaying();
	}
}
