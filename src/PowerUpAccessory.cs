/*
 * Handles an accessory that a powerup puts on the player. Awake caches renderers, hides them,
 * records the animatable object's local pose and puts it to sleep. Activate parents it to an
 * attach point with the configured offset and rotation and shows it, and DeActivate hides it and
 * parks it at the TilePool origin. PutToSleep(false) hands back the rigidbody with physics on so
 * the caller can push it.
 */
using UnityEngine;

public class PowerUpAccessory : MonoBehaviour
{
    public Vector3 posRelativeToPlayer;
    public Vector3 rotRelativeToPlayer;
    public ParticleSystem particlesOnEnable;
	public GameObject animatableObj;
	public Renderer myRenderer;
    private Renderer[] myRenderers;
    private Rigidbody myRigidbody;
    private Collider myCollider;
    private Vector3 origPos;
    private Quaternion origRot;

    private void Awake ()
    {
        // Cached once; later Awakes keep the first list.
        if(myRenderers == null || myRenderers.Length == 0)
        {
            myRenderers = GetComponentsInChildren<Renderer>();
        }
	    Renderers(false);
		if(animatableObj)
		{
			myRigidbody = animatableObj.GetComponentInChildren<Rigidbody>();
			myCollider = animatableObj.GetComponentInChildren<Collider>();
			origPos = animatableObj.transform.localPosition;
			origRot = animatableObj.transform.localRotation;
		}
		PutToSleep(true);
	}

    private void Start(){
        transform.rotation = Quaternion.identity;
    }

	/// <summary>
	/// Sleeping restores the recorded pose and makes the body a kinematic trigger without gravity;
	/// waking leaves the pose and turns physics on. Returns null when there is no rigidbody.
	/// </summary>
	public Rigidbody PutToSleep(bool sleep)
	{
		if(animatableObj && sleep)
		{
			animatableObj.transform.localPosition = origPos;
			animatableObj.transform.localRotation = origRot;
		}
		if(myRigidbody)
		{
			myRigidbody.isKinematic = sleep;
			myRigidbody.useGravity = !sleep;
			// Expects a collider under animatableObj whenever a rigidbody is found there.
			myCollider.isTrigger = sleep;
			return myRigidbody;
		}
		return null;
	}
	
	public void Activate(Transform attachPoint)
	{
		PutToSleep(true);
        Renderers(true);
		transform.parent = attachPoint;
        transform.localPosition = posRelativeToPlayer;
        transform.localRotation = Quaternion.Euler(rotRelativeToPlayer.x, rotRelativeToPlayer.y,
                                                   rotRelativeToPlayer.z);
        if(particlesOnEnable)
        {
            particlesOnEnable.Play();
        }
	}

	public void DeActivate()
	{
		PutToSleep(true);
        Renderers(false);
        transform.parent = TilePool.GetInstance.transform;
        transform.localPosition = Vector3.zero;
	}
	
	private void Renderers(bool enabled)
	{
	    foreach (Renderer r in myRenderers)
        {
            r.enabled = enabled;
        }
	}
}
