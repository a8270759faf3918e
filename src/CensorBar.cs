/*
 * Shows or hides the bar by enabling or disabling its own renderer, which the required-component
 * attribute ensures is present.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class CensorBar : MonoBehaviour
{
	public void ActivateBox()
	{
		renderer.enabled = true;
	}

	public void DeactivateBox()
	{
		renderer.enabled = false;
	}
}
