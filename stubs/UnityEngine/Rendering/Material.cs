// Stand-in for Unity's Material and MaterialPropertyBlock: named shader properties kept in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Each kind of property is a dictionary keyed by name. The copy constructor copies these
/// dictionaries, so later sets on either material miss the other, but the Texture objects stay
/// shared.
/// </summary>
public class Material : Object
{
    Dictionary<string, Color> _colors = new Dictionary<string, Color>();
    Dictionary<string, float> _floats = new Dictionary<string, float>();
    Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
    Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

    /// <summary>
    /// Unity has no parameterless Material; it needs a shader or a source material.
    /// </summary>
    public Material()
    {
    }

    public Material(Material p_source)
    {
        name = p_source.name;
        _colors = new Dictionary<string, Color>(p_source._colors);
        _floats = new Dictionary<string, float>(p_source._floats);
        _textures = new Dictionary<string, Texture>(p_source._textures);
        _offsets = new Dictionary<string, Vector2>(p_source._offsets);
    }

    public Color color
    {
        get { return GetColor("_Color"); }
        set { SetColor("_Color", value); }
    }

    public Vector2 mainTextureOffset
    {
        get { return GetTextureOffset("_MainTex"); }
        set { SetTextureOffset("_MainTex", value); }
    }

    public void SetColor(string p_name, Color p_value)
    {
        _colors[p_name] = p_value;
    }

    /// <summary>White when never set (the usual shader default).</summary>
    public Color GetColor(string p_name)
    {
        Color value;
        return _colors.TryGetValue(p_name, out value) ? value : Color.white;
    }

    public void SetFloat(string p_name, float p_value)
    {
        _floats[p_name] = p_value;
    }

    public void SetTexture(string p_name, Texture p_value)
    {
        _textures[p_name] = p_value;
    }

    public void SetTextureOffset(string p_name, Vector2 p_value)
    {
        _offsets[p_name] = p_value;
    }

    public Vector2 GetTextureOffset(string p_name)
    {
        Vector2 value;
        return _offsets.TryGetValue(p_name, out value) ? value : Vector2.zero;
    }
}

public class MaterialPropertyBlock
{
    Dictionary<string, float> _floats = new Dictionary<string, float>();

    public void SetFloat(string p_name, float p_value)
    {
        _floats[p_name] = p_value;
    }

    public void Clear()
    {
        _floats.Clear();
    }

    internal void CopyFrom(MaterialPropertyBlock p_source)
    {
        _floats = new Dictionary<string, float>(p_source._floats);
    }
}
