/*
 * Reset shows the first tutorial message and hides all the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	public List<GameObject> messages;

	public void Reset()
	{
		for (int i = 0; i < messages.Count; i++)
		{
			messages[i].SetActive(i == 0);
		}
	}
}
