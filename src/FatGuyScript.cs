/*
 * Shows or hides this object's renderer and every active child renderer together.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class FatGuyScript : MonoBehaviour
{
	public void Enable(bool enable)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = enable;
		}
	}
}
