/*
 * Wraps Unity logging and flags a low-end device: under 1024 MB of memory or fewer than two
 * processors.
 */
using UnityEngine;

public static class UtilScript
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static bool isShittyDevice()
	{
		return SystemInfo.systemMemorySize < 1024 || SystemInfo.processorCount < 2;
	}
}
