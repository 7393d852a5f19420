// Stand-in for Unity's renderers (Renderer, SpriteRenderer, ParticleSystemRenderer) and TextMesh: they keep their state and draw nothing.
using System;

namespace UnityEngine;

public class Renderer : Component
{
    public bool enabled = true;

    [SerializeField]
    Material _sharedMaterial;
    [NonSerialized]
    Material _material;
    MaterialPropertyBlock _block;

    public Material sharedMaterial
    {
        get { return _material ?? _sharedMaterial; }
        set { _sharedMaterial = value; _material = null; }
    }

    /// <summary>This renderer's own copy of its material, made on first use, as in the engine.</summary>
    public Material material
    {
        get
        {
            if (_material == null)
            {
                _material = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material();
            }
            return _material;
        }
        set { _material = value; }
    }

    public void GetPropertyBlock(MaterialPropertyBlock p_block)
    {
        if (_block != null)
        {
            p_block.CopyFrom(_block);
        }
        else
        {
            p_block.Clear();
        }
    }

    public void SetPropertyBlock(MaterialPropertyBlock p_block)
    {
        if (p_block == null)
        {
            _block = null;
            return;
        }
        _block = new MaterialPropertyBlock();
        _block.CopyFrom(p_block);
    }
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class ParticleSystemRenderer : Renderer
{
}

public class TextMesh : Component
{
    public string text = string.Empty;
    public Color color = Color.white;
}
