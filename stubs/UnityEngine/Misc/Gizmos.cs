// Stand-in for Unity's Gizmos and LayerMask: editor drawing does nothing; layers are the engine's built-in ones.
using System;

namespace UnityEngine;

public static class Gizmos
{
    public static Color color { get; set; }

    public static void DrawWireCube(Vector3 p_center, Vector3 p_size)
    {
    }
}

public struct LayerMask
{
    static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

    public int value;

    public static implicit operator int(LayerMask p_mask)
    {
        return p_mask.value;
    }

    public static implicit operator LayerMask(int p_value)
    {
        return new LayerMask { value = p_value };
    }

    /// <summary>The built-in layers (Default 0, ..., Water 4, UI 5); -1 for any other name.</summary>
    public static int NameToLayer(string p_name)
    {
        return string.IsNullOrEmpty(p_name) ? -1 : Array.IndexOf(s_layers, p_name);
    }
}
