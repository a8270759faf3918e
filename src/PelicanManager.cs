/*
 * Keeps a static reference to the live pelican. KillPelican hides and destroys it and clears the
 * reference.
 */
using UnityEngine;

public class PelicanManager : MonoBehaviour
{
	public static PelicanManager selfRef;

	void Awake()
	{
		selfRef = this;
	}

	public void KillPelican()
	{
		gameObject.SetActive(false);
		Destroy(gameObject);
		// Clearing the reference makes later checks of selfRef see null instead of a destroyed
		// object.
		selfRef = null;
	}
}
