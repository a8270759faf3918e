/*
 * Drives a chaser model's animations and visibility. Animations cross-fade by name, IntroAnimation
 * plays "intro" and returns its length so callers can time the switch to RunAfterIntro, and Init
 * clears the dead flag and stops all animation.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animation))]
public class Chaser : MonoBehaviour
{
	public Renderer myRenderer;
	public bool zombieChaser;
	public bool defaultChaser;
	public bool gnomeHerd;
	public List<string> tauntSounds;
	public bool dead;
	public Material shittyMaterial;

	public void LoadAndPlayAnimation(string anim)
	{
		animation.CrossFade(anim);
	}

	/// <summary>
	/// Replaces the shared material, so every object using that material asset sees the change.
	/// </summary>
	public void MakeShittyShader()
	{
		myRenderer.sharedMaterial = shittyMaterial;
	}

	public float IntroAnimation()
	{
		animation.Play("intro");
		return animation["intro"].length;
	}

	public void ActivateRenderers(bool active)
	{
		// This touches only active children and the object itself.
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = active;
		}
	}

	public void RunAfterIntro()
	{
		animation.CrossFade("run");
	}

	public void Init()
	{
		dead = false;
		animation.Stop();
	}
}
