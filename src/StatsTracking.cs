/*
 * Buffers analytics-style events as formatted strings and writes them to the Unity log only when
 * CommitLogTransaction is called. ToRange buckets a number into a labeled range.
 */
using UnityEngine;
using System.Collections.Generic;

public static class StatsTracking
{
	public static int sessionCount;
	public static int[] rangesExponentialish = new int[] { 0, 10, 100, 1000, 10000, 100000 };
	private static List<string> pendingEvents = new List<string>();

	public static string ToRange(int value, int[] ranges)
	{
		// This scans from the top bucket down to the first lower bound not above the value. For
		// 250 with the default ranges it stops at 100 and gives "100-999". 200000 gives "100000+",
		// and negatives fall to the first bucket, "0-9".
		int i = ranges.Length - 1;
		while (i > 0 && value < ranges[i]) {
			i--;
		}
		return i == ranges.Length - 1 ? ranges[i] + "+" : ranges[i] + "-" + (ranges[i + 1] - 1);
	}

	public static void logEvent(string eventName, string[] keys, string[] values)
	{
		string[] pairs = new string[keys.Length];
		// Keys and values are paired by index, so values must have at least as many entries as
		// keys.
		for (int i = 0; i < keys.Length; i++) {
			pairs[i] = keys[i] + "=" + values[i];
		}
		pendingEvents.Add("StatsEvent " + eventName + " " + string.Join(", ", pairs));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		// A Dictionary lists Keys and Values in the same order, so the arrays pair up correctly.
		logEvent(eventName, new List<string>(parameters.Keys).ToArray(), new List<string>(parameters.Values).ToArray());
	}

	public static void CommitLogTransaction()
	{
		foreach (string e in pendingEvents) {
			Debug.Log(e);
		}
		pendingEvents.Clear();
	}
}
