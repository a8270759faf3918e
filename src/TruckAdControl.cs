/*
 * At game over, logs trucksActuallySeen as a "Truck Ads" stats event and commits the log.
 */
using UnityEngine;

public class TruckAdControl : MonoBehaviour
{
	public static TruckAdControl instance;
	public int trucksActuallySeen;

	void Awake()
	{
		instance = this;
	}

	public void GameOverHappened()
	{
		StatsTracking.logEvent("Truck Ads", new string[] { "seen" }, new string[] { trucksActuallySeen.ToString() });
		StatsTracking.CommitLogTransaction();
	}
}
