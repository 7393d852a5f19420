// Stand-in for Unity's ScriptableObject, TextAsset and the attributes the engine reads.
using System;

namespace UnityEngine;

public class ScriptableObject : Object
{
}

public class TextAsset : Object
{
    readonly byte[] _bytes;

    public TextAsset(string p_text)
    {
        _bytes = System.Text.Encoding.UTF8.GetBytes(p_text);
    }

    internal TextAsset(byte[] p_bytes)
    {
        _bytes = p_bytes;
    }

    public string text
    {
        get { return System.Text.Encoding.UTF8.GetString(_bytes); }
    }

    public byte[] bytes
    {
        get { return _bytes; }
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;
    public Type m_Type1;

    public RequireComponent(Type p_type)
    {
        m_Type0 = p_type;
    }

    /// <summary>
    /// Unity also has a three-type constructor and an m_Type2 field; this stub takes at most two
    /// types.
    /// </summary>
    public RequireComponent(Type p_type, Type p_type2)
    {
        m_Type0 = p_type;
        m_Type1 = p_type2;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}
