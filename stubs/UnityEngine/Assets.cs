// Stand-in for the Unity engine: assets and Resources, read from Resources/ beside the assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>Straight lines between keys, held flat past the ends; an empty curve gives 0.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    // Keys are joined by straight lines, whereas Unity follows each key's
                    // tangents, so a curve built with this constructor can evaluate differently
                    // from Unity.
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Adds an asset the host makes in code, such as a prefab, under a path.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        internal static void Clear() => registered.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset)) return type.IsInstanceOfType(asset) ? asset : null;
            // Files are read from a Resources folder beside the running assemblies, whereas Unity
            // loads assets built into the game from the project's Resources folders.
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && Read(f, type) != null);
            return file == null ? null : Read(file, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Read(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        /// <summary>Text files are TextAssets, images Sprites, sounds AudioClips, and JSON files
        /// ScriptableObjects of the asked type; the same file gives the same asset each time.</summary>
        static Object Read(string file, Type type)
        {
            string key = file + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".csv":
                case ".txt":
                    asset = new TextAsset { text = File.ReadAllText(file) };
                    break;
                case ".png":
                case ".jpg":
                    // The sprite carries no image data, unlike a Unity Sprite, which holds its
                    // texture.
                    asset = new Sprite();
                    break;
                case ".wav":
                case ".ogg":
                    // The clip likewise holds no sound data, unlike a Unity AudioClip.
                    asset = new AudioClip();
                    break;
                case ".json":
                    // A ScriptableObject is built here from a JSON file filled by reflection,
                    // whereas Unity loads it from its own serialized asset file.
                    if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
                    asset = (Object)Activator.CreateInstance(type, true);
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file))) Fill(asset, doc.RootElement);
                    break;
            }
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            asset.name = name;
            loaded[key] = asset;
            return asset;
        }

        /// <summary>Sets the public and [SerializeField] fields named in the JSON object.</summary>
        static void Fill(object target, JsonElement json)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && json.TryGetProperty(f.Name, out JsonElement value))
                        f.SetValue(target, Convert(value, f.FieldType));
                }
            }
        }

        static object Convert(JsonElement value, Type type)
        {
            if (type == typeof(string)) return value.GetString();
            if (type == typeof(bool)) return value.GetBoolean();
            if (type.IsEnum) return Enum.ToObject(type, value.GetInt32());
            if (type.IsPrimitive) return System.Convert.ChangeType(value.GetDouble(), type);
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray()) array.SetValue(Convert(item, type.GetElementType()), i++);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in value.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0]));
                return list;
            }
            object result = Activator.CreateInstance(type, true);
            Fill(result, value);
            return result;
        }
    }
}
