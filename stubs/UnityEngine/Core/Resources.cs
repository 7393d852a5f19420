// Stand-in for Unity's Resources: JSON ScriptableObject assets and text assets under the build's Resources/ folder,
// the host's registered prefabs, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
    static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
    static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
    static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

    static string Root
    {
        get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
    }

    /// <summary>The host registers each prefab that scripts load by path; it is built once, on first use.</summary>
    public static void RegisterPrefab(string p_path, Func<GameObject> p_build)
    {
        s_prefabBuilders[p_path] = p_build;
        s_prefabs.Remove(p_path);
    }

    internal static void Reset()
    {
        s_prefabs.Clear();
        s_assets.Clear();
    }

    public static T Load<T>(string p_path) where T : Object
    {
        return Load(p_path, typeof(T)) as T;
    }

    public static Object Load(string p_path, Type p_type)
    {
        if (typeof(GameObject) == p_type || typeof(Component).IsAssignableFrom(p_type))
        {
            GameObject prefab = LoadPrefab(p_path);
            if (prefab == null || p_type == typeof(GameObject))
            {
                return prefab;
            }
            return prefab.GetComponent(p_type);
        }
        string json = Path.Combine(Root, p_path + ".json");
        // A .json file is always read as a ScriptableObject, so asking for a TextAsset at that
        // path gives null; in Unity a .json file under Resources is a TextAsset.
        if (File.Exists(json))
        {
            Object asset = LoadJson(p_path);
            return p_type.IsInstanceOfType(asset) ? asset : null;
        }
        foreach (string extension in new[] { ".xml", ".txt", ".bytes" })
        {
            string file = Path.Combine(Root, p_path + extension);
            if (File.Exists(file) && p_type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(p_path) };
            }
        }
        // Unity's Resources.Load gives null for a path with no asset; here a missing asset of most
        // other types yields a cached blank object named after the path.
        if (!typeof(ScriptableObject).IsAssignableFrom(p_type) && p_type != typeof(TextAsset) && !p_type.IsAbstract)
        {
            return Placeholder(p_path, p_type);
        }
        return null;
    }

    public static T[] LoadAll<T>(string p_path) where T : Object
    {
        return LoadAll(p_path, typeof(T)).Cast<T>().ToArray();
    }

    public static Object[] LoadAll(string p_path, Type p_type)
    {
        List<Object> result = new List<Object>();
        string folder = Path.Combine(Root, p_path);
        if (!Directory.Exists(folder))
        {
            return result.ToArray();
        }
        foreach (string file in Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
        {
            string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
            Object asset = LoadJson(relative.Substring(0, relative.Length - ".json".Length));
            if (p_type.IsInstanceOfType(asset))
            {
                result.Add(asset);
            }
        }
        return result.ToArray();
    }

    static GameObject LoadPrefab(string p_path)
    {
        GameObject prefab;
        if (s_prefabs.TryGetValue(p_path, out prefab) && prefab != null)
        {
            return prefab;
        }
        Func<GameObject> build;
        if (!s_prefabBuilders.TryGetValue(p_path, out build))
        {
            return null;
        }
        bool wasBuilding = Engine.BuildingAsset;
        Engine.BuildingAsset = true;
        try
        {
            prefab = build();
        }
        finally
        {
            Engine.BuildingAsset = wasBuilding;
        }
        s_prefabs[p_path] = prefab;
        return prefab;
    }

    internal static Object Placeholder(string p_name, Type p_type)
    {
        string key = p_type.FullName + ":" + p_name;
        Object placeholder;
        if (!s_assets.TryGetValue(key, out placeholder))
        {
            placeholder = (Object)(p_type.GetConstructor(Type.EmptyTypes) != null || p_type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Any(c => c.GetParameters().Length == 0)
                ? Activator.CreateInstance(p_type, true)
                : RuntimeHelpers.GetUninitializedObject(p_type));
            placeholder.name = Path.GetFileName(p_name);
            s_assets[key] = placeholder;
        }
        return placeholder;
    }

    static Object LoadJson(string p_path)
    {
        Object asset;
        if (!s_assets.TryGetValue(p_path, out asset))
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(Path.Combine(Root, p_path + ".json"))))
            {
                asset = AssetReader.ReadObject(document.RootElement, typeof(ScriptableObject), Path.GetFileName(p_path));
            }
            s_assets[p_path] = asset;
        }
        return asset;
    }
}
