/*
 * Scales an icon up and down while its throbbing flag is set. Enabled icons sit in a shared static
 * list, so StopAllThrobs can halt every one of them and restore its base scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrobbingIcon : MonoBehaviour
{
	private static List<ThrobbingIcon> icons = new List<ThrobbingIcon>();
	public bool throbbing;
	private Vector3 baseScale;

	void Awake()
	{
		baseScale = transform.localScale;
	}

	void OnEnable()
	{
		icons.Add(this);
	}

	void OnDisable()
	{
		icons.Remove(this);
	}

	void Update()
	{
		if (throbbing)
		{
			// The factor runs from 0.9 to 1.1, one cycle about every 1.05 seconds.
			transform.localScale = baseScale * (1 + 0.1f * (float)System.Math.Sin(Time.time * 6));
		}
	}

	public static void StopAllThrobs()
	{
		foreach (ThrobbingIcon icon in icons)
		{
			icon.throbbing = false;
			icon.transform.localScale = icon.baseScale;
		}
	}
}
