/*
 * Loads a JSON settings resource once in Awake and serves typed lookups by key path. GetSetting
 * walks nested objects one key at a time and converts the leaf with invariant culture. For
 * example, {"a":{"b":30}} with path {"a","b"} gives the raw text "30", which converts to 30 as an
 * int.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text.Json;

public class FetchSettings : MonoBehaviour
{
	private static FetchSettings myInstance;
	private JsonElement settings;

	public static FetchSettings GetInstance
	{
		get { return myInstance; }
	}

	void Awake()
	{
		myInstance = this;
		TextAsset asset = (TextAsset)Resources.Load("Settings", typeof(TextAsset));
		settings = JsonDocument.Parse(asset.text).RootElement;
	}

	public T GetSetting<T>(T defaultValue, string[] path)
	{
		JsonElement e = settings;
		foreach (string key in path) {
			// A missing key, or an intermediate value that is not an object, returns the default
			// instead of throwing.
			if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(key, out e)) {
				return defaultValue;
			}
		}
		// A string is unwrapped so its quotes are not part of the value. Numbers and booleans pass
		// as raw JSON text. A value that cannot convert to T throws instead of falling back to the
		// default.
		object value = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}
}
