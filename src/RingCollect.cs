/*
 * Counts rings collected in the current run and tells the HUD about each one. The count is kept as
 * a float and is read elsewhere to work out levels.
 */
using UnityEngine;

public class RingCollect : MonoBehaviour
{
	private static RingCollect myInstance;
	public float currRings;

	public static RingCollect GetInstance
	{
		get { return myInstance; }
	}

	void Awake()
	{
		myInstance = this;
	}

	public void Init()
	{
		currRings = 0;
	}

	public void CollectRing()
	{
		currRings++;
		GameHud.GetInstance.AddRing();
	}
}
