/*
 * A base class giving each subclass a lazily found static instance. Because Unity objects compare
 * false once destroyed, a destroyed instance is looked up again on next access.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T GetInstance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType(typeof(T)) as T;
			}
			return instance;
		}
	}
}
