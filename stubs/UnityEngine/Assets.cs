// Stand-in for the Unity engine (UnityEngine): assets, the Resources folder, animations, audio (printed) and PlayerPrefs (kept in a file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object { }
    public class TextAsset : Object { public string text; }
    public class AudioClip : Object { public float length; }
    public class AnimationClip : Object { public float length; }
    public class RenderTexture : Object { }
    public class AssetBundle : Object { }
    public class Material : Object { }

    public static class Resources
    {
        static Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The Resources folder that ships beside the game's assembly.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The host registers scene content that is not kept as files: animations and prefabs.</summary>
        public static void Register(string path, Component asset)
        {
            Engine.MakeAsset(asset.gameObject);
            registered[path] = asset;
        }
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            GameObject prefab = new GameObject(Path.GetFileName(path)) { prefab = build };
            Engine.MakeAsset(prefab);
            registered[path] = prefab;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset))
                return asset is GameObject go && type != typeof(Object) && type != typeof(GameObject) ? go.GetComponent(type) : asset;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : FromFile(file, type);
        }
        public static Object[] LoadAll(string folder, Type type)
        {
            string dir = Path.Combine(root, folder);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => FromFile(f, type)).Where(o => o != null).ToArray();
        }
        public static void UnloadUnusedAssets() { loaded.Clear(); }

        static Object FromFile(string file, Type type)
        {
            string key = file + "|" + type.Name;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".json" && !typeof(TextAsset).IsAssignableFrom(type)) asset = FromJson(File.ReadAllText(file));
                else if (ext == ".json" || ext == ".txt") asset = new TextAsset { text = File.ReadAllText(file) };
                else asset = new AudioClip();
                asset.name = Path.GetFileNameWithoutExtension(file);
                loaded[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // A JSON asset names its class in "type"; its other keys set the public fields of that name.
        static Object FromJson(string json)
        {
            JsonElement doc = JsonDocument.Parse(json).RootElement;
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(doc.GetProperty("type").GetString())).First(t => t != null);
            Object asset = (Object)Activator.CreateInstance(type);
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter());
            foreach (JsonProperty p in doc.EnumerateObject())
            {
                FieldInfo f = type.GetField(p.Name);
                if (f == null) continue;
                f.SetValue(asset, typeof(Object).IsAssignableFrom(f.FieldType) ? Load(p.Value.GetString(), f.FieldType) : p.Value.Deserialize(f.FieldType, options));
            }
            return asset;
        }
    }

    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float length { get { return clip ? clip.length : 0f; } }
        public static implicit operator bool(AnimationState s) { return s != null; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
            if (!this.clip) this.clip = clip;
        }
        public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }
        public bool Play(string name) { return this[name] != null; }
        public void CrossFade(string name) { Play(name); }
        public void Stop() { }
    }

    /// <summary>The device's speaker: a clip that plays prints one line.</summary>
    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing, paused;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute;

        public bool isPlaying
        {
            get { return playing && !paused && (loop || Time.realtimeSinceStartup < startedAt + (clip ? clip.length : 0f) / pitch); }
        }
        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay)
        {
            if (!clip) return;
            playing = true;
            paused = false;
            startedAt = Time.realtimeSinceStartup + delay;
            if (!mute && volume > 0)
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "[sound] {0} volume {1:0.##} pitch {2:0.##}{3}", clip.name, volume, pitch, loop ? " (loop)" : ""));
        }
        public void Stop() { playing = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.prefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                return values;
            }
        }
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Values)); }
    }
}
