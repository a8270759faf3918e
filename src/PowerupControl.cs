/*
 * Controls a pickup that tiles place and remove. AddToScene shows it, registers it on the tile and
 * with GemParticleManager, positions it and marks the tile. RemoveFromScene undoes that, parks it
 * at the TilePool position under PowerupManager and resets its accessories. While in use and on
 * screen it spins at a rate set in BecameVisible; accessory instances are attached to the player
 * by Activate1 and Activate2, flung off with physics by DetachFromStreaker and parked by
 * DeActivate.
 */
using System;
using UnityEngine;

public class PowerupControl : MonoBehaviour
{
	public Renderer myRenderer;
    public bool usesSprite = true;

	public PowerUpAccessory powerUpAccessory1;
	public PowerUpAccessory powerUpAccessory2;
	
	public PowerUpAccessory powerUpAccessory1Instance;
	public PowerUpAccessory powerUpAccessory2Instance;

    public ParticleSystem particleOnActivate;
    public ParticleSystem particleOnFollow;

    public Vector3 activatedParticleOffset;
    public Vector3 followParticleOffset;
    
    public bool particlesFollowJump;

    public Transform powerupParticleParent;

    private Transform myTransform;

    public PowerupManager.PowerupType powerupType;
    public InventoryManager.UpgradeableType upgradeType;

    [HideInInspector]
    public bool isBeingUsed;
    public bool isMount;
    public string animationPrefix;

    private Renderer[] myRenderers;
    private ParticleSystem[] allParticleSystems;
    private PowerupManager powerupManager;
    private bool isVisible = false;
    private float timeForFullRotation = 0;
    
    private void Awake()
    {
        if(allParticleSystems == null || allParticleSystems.Length == 0)
        {
            allParticleSystems = GetComponentsInChildren<ParticleSystem>();
        }
        Renderers(false);
    }
	
	private void Start()
	{
        powerupManager = PowerupManager.instance;
        // AddToScene and EnableParticlesOnBillboard use myTransform, so they rely on Start having
        // run.
        myTransform = transform;
        EnableParticlesOnBillboard(false);
        // Deactivates the objects of every particle system found in Awake.
        DisableAllPowerupsAtStart();
	}

    private void DisableAllPowerupsAtStart()
    {
        foreach (ParticleSystem p in allParticleSystems)
        {
            p.gameObject.SetActiveRecursively(false);
        }
    }
	
	public void EnableParticlesOnBillboard(bool enable)
	{
		GemParticleManager gemParticleManager = GemParticleManager.instance;
		// Each enabled powerup sparkles; only Mower, Pogo, Skateboard and Tricycle also sunburst.
		// List Add accepts duplicates and Remove drops one copy, so enable and disable calls need
		// to pair. Nothing happens without a GemParticleManager.
		if(enable && gemParticleManager){
			gemParticleManager.powerupsToSparkle.Add(myTransform);
			if(powerupType == PowerupManager.PowerupType.Mower ||
               powerupType == PowerupManager.PowerupType.Pogo ||
               powerupType == PowerupManager.PowerupType.Skateboard ||
               powerupType == PowerupManager.PowerupType.Tricycle)
			{
				gemParticleManager.powerupsToSunburst.Add(myTransform);
			}
		}
		if(!enable && gemParticleManager){
			gemParticleManager.powerupsToSparkle.Remove(myTransform);
			if(powerupType == PowerupManager.PowerupType.Mower ||
               powerupType == PowerupManager.PowerupType.Pogo ||
               powerupType == PowerupManager.PowerupType.Skateboard ||
               powerupType == PowerupManager.PowerupType.Tricycle)
			{
				gemParticleManager.powerupsToSunburst.Remove(myTransform);
			}
		}
	}
	
	public void AddToScene(Tile tile, Orientation entrance)
	{
        Renderers(true);
        tile.currentPowerUp = this;
        isBeingUsed = true;

		EnableParticlesOnBillboard(true);

        myTransform.parent = tile.transform;
		if(isMount)
		{
			// Random.Range over ints returns 0 to 99, so 51 to 99 (49 chances in 100) puts the
			// mount at -1.5 and the rest at 1.5; roof tiles center it.
			float xOffset = 1.5f;
			if(UnityEngine.Random.Range(0, 100) > 50)
			{
				xOffset = -1.5f;
			}

			if(tile.myTileSet == TileSet.Roof)
			{
				xOffset = 0;
			}

			//make the powerup on what ever side does not have the wall
			if (entrance == Orientation.EAST ||
			entrance == Orientation.WEST) {
				transform.localPosition = new Vector3 (xOffset, tile.floor + 1, 0);

			} else {
				transform.localPosition = new Vector3 (0, tile.floor + 1, xOffset);

			}
		}
		else
		{
			// Non-mounts sit centered three above the floor, and cash and free spin pickups two
			// above.
			float yOffset = tile.floor + 3;
            if(powerupType == PowerupManager.PowerupType.BucketOCash
                || powerupType == PowerupManager.PowerupType.WadOCash
                || powerupType == PowerupManager.PowerupType.FreeSpin)
			{
                yOffset = tile.floor + 2;
			}
			transform.localPosition = new Vector3 (0, yOffset, 0);
		}
		
		// Only mounts become the tile's blocking object, but every powerup marks the tile as an
		// obstacle.
		if (isMount) {
			tile.blockingObject = transform;
		}
		tile.obstacle = true;
		myTransform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
	}
	
	public void RemoveFromScene(Tile tile)
	{
        Renderers(false);
        tile.currentPowerUp = null;
        isBeingUsed = false;

        EnableParticlesOnBillboard(false);
        // Ends under the PowerupManager but placed at the TilePool's world position.
        transform.parent = powerupManager.transform;
        transform.localPosition = Vector3.zero;
        transform.position = TilePool.GetInstance.transform.position;
		// Only straight tiles get the obstacle flag cleared; other tile types keep it.
		if (tile.currentType == TileType.Straight) {
			tile.obstacle = false;
        }
        if (powerUpAccessory1Instance)
        {
            powerUpAccessory1Instance.PutToSleep(true);
        }
        if (powerUpAccessory2Instance)
        {
            powerUpAccessory2Instance.PutToSleep(true);
        }
	}
	
	public void Renderers(bool enabled)
    {
        if (myRenderer)
        {
            myRenderer.enabled = enabled;
        }
    }

    private void Update()
    {
        // Spins at 360/timeForFullRotation degrees per second; whenever it is not in use or not
        // sprite based, isVisible resets, so it spins again only after another BecameVisible.
        if (usesSprite && isBeingUsed && isVisible)
        {
            myTransform.Rotate(0, (360 * Time.deltaTime) / timeForFullRotation, 0);
        }
        else
        {
            isVisible = false;
        }
    }

    public void BecameVisible()
    {
        myTransform.LookAt(Camera.main.transform);
         // Seconds per turn equal the time the player needs at runSpeed to cover the camera
         // distance: a distance of 30 at runSpeed 15 gives 2 seconds, or 180 degrees per second.
         timeForFullRotation = Vector3.Distance(Camera.main.transform.position, myTransform.position) /
                              PlayerController.GetInstance.runSpeed;
        isVisible = true;
    }

    public void DetachFromStreaker(Transform streaker)
	{
		if(powerUpAccessory1Instance)
		{
			// Waking returns the accessory's rigidbody, which is pushed before being unparented
			// into world space.
			ApplyForce(streaker, powerUpAccessory1Instance.PutToSleep(false));
			powerUpAccessory1Instance.transform.parent = null;
		}
		if(powerUpAccessory2Instance)
		{
			ApplyForce(streaker, powerUpAccessory2Instance.PutToSleep(false));
			powerUpAccessory2Instance.transform.parent = null;
		}
	}

	private void ApplyForce(Transform streaker, Rigidbody r)
	{
		if(r)
		{
            // ForceMode.Force applies the streaker's velocity as a force for one physics step; the
            // streaker needs a rigidbody.
            r.AddForce(streaker.rigidbody.velocity,ForceMode.Force);
		}
	}
	
	public void Activate1(Transform attachPoint)
	{
        if (powerUpAccessory1Instance){
			powerUpAccessory1Instance.Activate(attachPoint);
		}
	}
	
	public void Activate2(Transform attachPoint)
	{
        if (powerUpAccessory2Instance){
			powerUpAccessory2Instance.Activate(attachPoint);
		}
	}
	
	public void DeActivate()
	{
		// Each accessory's own DeActivate then reparents it to the TilePool at zero, so that is
		// where it ends.
		if (powerUpAccessory1Instance){
			powerUpAccessory1Instance.transform.parent = powerupManager.transform;
            powerUpAccessory1Instance.transform.localPosition = Vector3.zero;
            powerUpAccessory1Instance.DeActivate();
		}
		if (powerUpAccessory2Instance){
			powerUpAccessory2Instance.transform.parent = powerupManager.transform;
            powerUpAccessory2Instance.transform.localPosition = Vector3.zero;
            powerUpAccessory2Instance.DeActivate();
		}
	}
	
	public void StopAnimations()
	{
		if(powerUpAccessory1Instance != null && powerUpAccessory1Instance.animatableObj){
			powerUpAccessory1Instance.animatableObj.animation.Stop();
		}
		if(powerUpAccessory2Instance != null && powerUpAccessory2Instance.animatableObj){
			powerUpAccessory2Instance.animatableObj.animation.Stop();
		}
	}
	
	public void PlayAnimation(string anim)
	{
		if(powerUpAccessory1Instance != null && powerUpAccessory1Instance.animatableObj 
            && powerUpAccessory1Instance.animatableObj.animation[anim])
		{
			powerUpAccessory1Instance.animatableObj.animation.Stop();
			powerUpAccessory1Instance.animatableObj.animation.CrossFade(anim);
		}
		if(powerUpAccessory2Instance != null && powerUpAccessory2Instance.animatableObj
            && powerUpAccessory2Instance.animatableObj.animation[anim])
		{
			powerUpAccessory2Instance.animatableObj.animation.Stop();
			powerUpAccessory2Instance.animatableObj.animation.CrossFade(anim);
		}
	}
}
