// Stand-in for Unity's Sprite and SpriteAtlas: a named rectangle of a texture; missing art is a blank placeholder with its name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels, from the rectangle's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }

        /// <summary>Placeholder sprite (missing art): no texture, empty rectangle.</summary>
        public Sprite()
        {
        }

        public static Sprite Create(Texture2D p_texture, Rect p_rect, Vector2 p_pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = p_texture;
            sprite.rect = p_rect;
            sprite.pivot = new Vector2(p_pivot.x * p_rect.width, p_pivot.y * p_rect.height);
            return sprite;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>A blank placeholder sprite with the asked name (a new one on each call, as the engine clones).</summary>
        public Sprite GetSprite(string p_name)
        {
            Sprite sprite = new Sprite();
            sprite.name = p_name;
            return sprite;
        }
    }
}
