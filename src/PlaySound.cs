/*
 * Empty behaviour whose start and collision callbacks do nothing.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnCollisionEnter(Collision collider)
	{
	}
}
