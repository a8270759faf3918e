/*
 * Manages powerup objects that are children of this one. InitMount selects the first child mount
 * whose type matches the mount item, after hiding any previous mount. If none matches, no mount is
 * selected. InitMountAndPowerups deactivates and hides every non-mount powerup, and then shows or
 * hides the selected mount.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour
{
	public enum PowerupType { Mower, Pogo, Skateboard, Tricycle, BucketOCash, WadOCash, FreeSpin }

	public static PowerupManager instance;
	private PowerupControl currentMount;

	void Awake()
	{
		instance = this;
	}

	public void InitMount(bool fromSpinner, bool showNow, MountItem mount)
	{
		// Unloading first means a failed match leaves no mount selected instead of the old one.
		UnloadMount();
		foreach (PowerupControl powerup in GetComponentsInChildren<PowerupControl>())
		{
			if (powerup.isMount && powerup.powerupType == mount.mountType)
			{
				currentMount = powerup;
				currentMount.Renderers(showNow);
				return;
			}
		}
	}

	public PowerupControl GetCurrentMount()
	{
		return currentMount;
	}

	public void UnloadMount()
	{
		if (currentMount)
		{
			currentMount.Renderers(false);
		}
		currentMount = null;
	}

	public void InitMountAndPowerups(bool showMount)
	{
		foreach (PowerupControl powerup in GetComponentsInChildren<PowerupControl>())
		{
			if (!powerup.isMount)
			{
				powerup.DeActivate();
				powerup.Renderers(false);
			}
		}
		if (currentMount)
		{
			currentMount.Renderers(showMount);
		}
	}
}
