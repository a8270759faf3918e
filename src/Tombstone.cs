/*
 * Waits one frame, then parks itself inactive under TilePool; IsActive reports its own active
 * flag.
 */
using UnityEngine;
using System.Collections;

public class Tombstone : MonoBehaviour
{
	public bool IsActive()
	{
		return gameObject.active;
	}

	public IEnumerator BackToPool()
	{
		yield return null;
		transform.parent = TilePool.GetInstance.transform;
		gameObject.SetActive(false);
	}
}
