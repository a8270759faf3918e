using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static registry from a fixed key to the scene object carrying it.
/// </summary>
public class ObjectFinder : MonoBehaviour
{

    public enum ObjectName { GirlfriendAnimation, HouseAnimation, WindowSmash, Tiles, TutorialTriggers, Pool, ClothesDrop, AccessoryPool, RingDestination, WindowNotSmash };
    public static Dictionary<ObjectName, GameObject> mapping = new Dictionary<ObjectName, GameObject>();

    public ObjectName myKey;

    void Awake()
    {
        // The first object with a key keeps it; later duplicates are not registered.
        if (!mapping.ContainsKey(myKey))
        {
            mapping.Add(myKey, gameObject);
        }
    }

    void OnDestroy()
    {
        // Removes the key only when this object holds it, so destroying a duplicate keeps the
        // original registered.
        if (mapping.ContainsKey(myKey) && mapping[myKey] == gameObject)
        {
            mapping.Remove(myKey);
        }
    }
}
