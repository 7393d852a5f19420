// Stand-in for Unity's UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage): they keep their state and render nothing.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : UIBehaviour
{
    [SerializeField]
    Color _color = Color.white;
    [SerializeField]
    Material _material;

    public virtual Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public virtual Material material
    {
        // Gives null when no material is set; Unity's Graphic gives its default material instead.
        get { return _material; }
        set { _material = value; }
    }

}

public class MaskableGraphic : Graphic
{
}

public class Text : MaskableGraphic
{
    [SerializeField]
    string _text = string.Empty;

    public virtual string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }
}

public class Image : MaskableGraphic
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled
    }

    [SerializeField]
    Sprite _sprite;
    [SerializeField]
    Type _type;

    public Sprite sprite
    {
        get { return _sprite; }
        set { _sprite = value; }
    }

    public Type type
    {
        get { return _type; }
        set { _type = value; }
    }

}

public class RawImage : MaskableGraphic
{
    [SerializeField]
    Texture _texture;

    public Texture texture
    {
        get { return _texture; }
        set { _texture = value; }
    }
}
