// Stand-in for Unity's SceneManager: scenes are built by the builders that the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
    public int buildIndex { get; internal set; }

}

public enum LoadSceneMode
{
    Single,
    Additive
}

public static class SceneManager
{
    static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
    static readonly List<string> s_order = new List<string>();
    static Scene s_active;

    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    /// <summary>The host registers each scene's builder; the first registered is build index 0.</summary>
    public static void RegisterScene(string p_name, Action p_build)
    {
        if (!s_order.Contains(p_name))
        {
            s_order.Add(p_name);
        }
        s_builders[p_name] = p_build;
    }

    public static Scene GetActiveScene()
    {
        return s_active;
    }

    public static void LoadScene(string p_name)
    {
        if (!s_builders.ContainsKey(p_name))
        {
            Debug.LogError("Scene '" + p_name + "' couldn't be loaded because it has not been added to the build settings");
            return;
        }
        Engine.RequestScene(p_name);
    }

    public static void LoadScene(int p_index)
    {
        LoadScene(s_order[p_index]);
    }

    internal static void Build(string p_name)
    {
        s_active = new Scene { name = p_name, buildIndex = s_order.IndexOf(p_name) };
        s_builders[p_name]();
    }

    internal static void Loaded(string p_name)
    {
        sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);
    }
}
