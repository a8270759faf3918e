/*
 * A string key/value store kept in a JSON file in the persistent data folder. The file is read
 * lazily on first access and rewritten in full on every set. Numbers are stored as
 * invariant-culture text, so 1.5 is always written "1.5".
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

public static class KeychainPrefs
{
	private static Dictionary<string, string> prefs;

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "Keychain.prefs.json"); }
	}

	private static Dictionary<string, string> Prefs
	{
		get {
			if (prefs == null) {
				// If the file does not exist yet, the store starts empty, and the file is created
				// on the first save.
				prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
			}
			return prefs;
		}
	}

	public static string GetString(string key, string defaultValue)
	{
		string value;
		return Prefs.TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		Prefs[key] = value;
		// Each set writes the whole dictionary to disk straight away.
		Save();
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		string value = GetString(key, null);
		// A missing key gives the default. A stored value that is not an integer makes int.Parse
		// throw.
		return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetFloat(string key)
	{
		string value = GetString(key, null);
		// A missing key reads as 0, because this overload has no default parameter.
		return value == null ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
	}

	public static void SetFloat(string key, float value)
	{
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void Save()
	{
		File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
	}

	/// <summary>
	/// Clears every key and writes an empty store to the file.
	/// </summary>
	public static void DeleteAll()
	{
		Prefs.Clear();
		Save();
	}
}
