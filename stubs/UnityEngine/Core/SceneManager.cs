// Stand-in for Unity's SceneManager: scenes are built by the builders that the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

/// <summary>
/// This Scene carries only a name, unlike Unity's Scene, which also has a build index, a path and a
/// loaded state.
/// </summary>
public struct Scene
{
    public string name { get; internal set; }

}

public static class SceneManager
{
    static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
    static Scene s_active;

    /// <summary>The host registers each scene's builder.</summary>
    public static void RegisterScene(string p_name, Action p_build)
    {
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

    internal static void Build(string p_name)
    {
        s_active = new Scene { name = p_name };
        s_builders[p_name]();
    }
}
