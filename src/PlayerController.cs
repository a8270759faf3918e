/*
 * Moves the runner and handles what it picks up. While the game runs, Update advances the runner
 * by runSpeed per second, adds the step to RunDistance, and takes any tile powerup it has reached.
 * Cash and free spins are counted at once. Any other powerup becomes a timed ride on the master
 * joint that Update ends when its time is up. Init resets everything for a new run, and
 * SetStartVars starts distance counting from startDistance. Animations play on the modelOffset
 * child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : Singleton<PlayerController>
{
	public bool isPlayingDeath;
	public bool dead;
	public bool dying;
	public float runSpeed;
	public Renderer playerRenderer;
	public CensorBar censorBar;
	public bool playingOpenAnim;
	public string currStreaker;
	public Transform playerMasterJoint;
	public Transform blobShadowProjector;
	public Vector3 lastTutorialPosition;
	public int lastTutorialState;
	public float lookBackTimer;
	public ParticleSystem runSmoke;
	public string yellSoundPath;
	public GameObject modelOffset;
	public bool usedTricycle;
	public int bucksCollected;
	public float RunDistance;
	public float startDistance;
	private int lastLevel;
	private PowerupControl ride;
	private float rideEnds;

	public float Distance
	{
		get { return RunDistance; }
	}

	void Start()
	{
		LoadStreaker(false, true);
	}

	void Update()
	{
		if (GameHud.GetInstance.startGame && !dead)
		{
			float step = runSpeed * Time.deltaTime;
			transform.Translate(0, 0, step);
			RunDistance += step;
			foreach (Tile tile in TileGenerator.GetInstance.tilesInUse)
			{
				// A powerup counts as reached once its z is at or behind the runner's z, so no
				// collider contact is needed.
				if (tile.currentPowerUp && tile.currentPowerUp.transform.position.z <= transform.position.z)
				{
					TakePowerup(tile);
				}
			}
		}
		// The ride timer is checked even when the runner is stopped or dead, so a ride still ends
		// on time.
		if (ride && Time.time >= rideEnds)
		{
			EndRide();
		}
	}

	void TakePowerup(Tile tile)
	{
		PowerupControl powerup = tile.currentPowerUp;
		powerup.RemoveFromScene(tile);
		if (powerup.powerupType == PowerupManager.PowerupType.BucketOCash || powerup.powerupType == PowerupManager.PowerupType.WadOCash)
		{
			// A bucket gives 5 bucks and a wad gives 1.
			int bucks = powerup.powerupType == PowerupManager.PowerupType.BucketOCash ? 5 : 1;
			bucksCollected += bucks;
			GameHud.GetInstance.DisplayBucks(bucks);
		}
		else if (powerup.powerupType == PowerupManager.PowerupType.FreeSpin)
		{
			InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Spins, 1, InventoryManager.TransactionType.Earned);
			GameHud.GetInstance.DisplaySpins();
		}
		else
		{
			// Any current ride is ended first, so a new mount replaces the old one instead of
			// stacking with it.
			EndRide();
			ride = powerup;
			// Every ride type uses the tricycle duration.
			rideEnds = Time.time + GameValues.TRICYCLE_DURATION;
			powerup.Activate1(playerMasterJoint);
			powerup.Activate2(playerMasterJoint);
			powerup.PlayAnimation(powerup.animationPrefix + "ride");
			if (powerup.powerupType == PowerupManager.PowerupType.Tricycle)
			{
				usedTricycle = true;
			}
		}
	}

	void EndRide()
	{
		if (ride)
		{
			ride.DetachFromStreaker(transform);
			ride.StopAnimations();
			ride.DeActivate();
			ride = null;
		}
	}

	public void Init()
	{
		EndRide();
		RunDistance = 0;
		startDistance = 0;
		dead = false;
		dying = false;
		isPlayingDeath = false;
		usedTricycle = false;
		bucksCollected = 0;
		lookBackTimer = 0;
		lastLevel = 0;
	}

	public void SetStartVars()
	{
		RunDistance = startDistance;
		bucksCollected = 0;
		lastLevel = 0;
	}

	public float IntroAnimation()
	{
		modelOffset.animation.Play("intro");
		return modelOffset.animation["intro"].length;
	}

	public void BeforeIntro()
	{
		modelOffset.animation.Stop();
	}

	public void RunAfterIntro()
	{
		PlayRunAnimation();
	}

	public void PlayRunAnimation()
	{
		modelOffset.animation.CrossFade("run");
	}

	public void UnloadAllAnimations()
	{
		modelOffset.animation.Stop();
	}

	/// <summary>
	/// This picks a random index in [0, count) that differs from last. With count 3 and last 1 it
	/// redraws until it gets 0 or 2. A count of 0 or 1 returns 0 without looping.
	/// </summary>
	public int GetRandomVO(int count, int last)
	{
		if (count <= 1)
		{
			return 0;
		}
		int index;
		do
		{
			index = Random.Range(0, count);
		}
		while (index == last);
		return index;
	}

	public void LoadStreaker(bool random, bool atMenu)
	{
		StoreItem streaker = InventoryManager.instance.GetCurrentlyEquipped(StoreManager.EquipType.Streaker);
		if (random)
		{
			// Qualifying streakers are equippable ones that are either default or owned. The
			// random pick needs at least one, because indexing an empty list throws.
			List<StoreItem> owned = new List<StoreItem>();
			foreach (StoreItem item in StoreManager.instance.GetProductList().Values)
			{
				if (item.equippable && item.equipType == StoreManager.EquipType.Streaker
					&& (item.isDefault || InventoryManager.instance.OwnsItem(item.productKey)))
				{
					owned.Add(item);
				}
			}
			streaker = owned[Random.Range(0, owned.Count)];
		}
		// Without random, this relies on a streaker being equipped, since the returned item is
		// used directly.
		currStreaker = streaker.productName;
		if (atMenu)
		{
			PlayRunAnimation();
		}
	}

	public IEnumerator PlayParticleAndDie(ParticleSystem ps, int count)
	{
		ps.Emit(count);
		// The system emits a burst, waits one frame, and then stops.
		yield return null;
		ps.Stop();
	}

	public void PauseLoopingSounds()
	{
		SoundManager.GetInstance.PauseLoopingSounds();
	}

	public void ResumeLoopingSounds()
	{
		SoundManager.GetInstance.ResumeLoopingSounds();
	}

	public void CheckForNewLevelEvent()
	{
		// A level is every 40 rings, counted with integer division. At 85 rings the level is 2,
		// "LEVEL 2" shows once, and it does not show again until 120 rings.
		int level = (int)RingCollect.GetInstance.currRings / 40;
		if (level > lastLevel)
		{
			lastLevel = level;
			GameHud.GetInstance.ShowText("LEVEL " + level);
		}
	}
}
