/*
 * Holds a single Running flag that other code sets and reads.
 */
using UnityEngine;

public class GameOverAdRunner : MonoBehaviour
{
	public bool Running { get; set; }
}
