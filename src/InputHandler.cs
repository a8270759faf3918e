/*
 * Records the position of each primary-button or first-touch press into a queue, and
 * CancelInputFromIntro discards everything queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHandler : MonoBehaviour
{
	private Queue<Vector3> taps = new Queue<Vector3>();

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			taps.Enqueue(Input.mousePosition);
		}
	}

	public void CancelInputFromIntro()
	{
		taps.Clear();
	}
}
