// Stand-in for Unity's Inspector and component attributes (SerializeField and RequireComponent are in Core/Assets.cs): markers only.
using System;

namespace UnityEngine;

/// <summary>
/// Each attribute only stores its constructor arguments in fields or properties. The defaults match
/// Unity's: Space is 8 high, TextArea spans 3 to 3 lines and Multiline has 3 lines.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute
{
}

public abstract class PropertyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : PropertyAttribute
{
    public readonly string header;

    public HeaderAttribute(string p_header)
    {
        header = p_header;
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class SpaceAttribute : PropertyAttribute
{
    public readonly float height;

    public SpaceAttribute() : this(8f)
    {
    }

    public SpaceAttribute(float p_height)
    {
        height = p_height;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : PropertyAttribute
{
    public readonly float min;
    public readonly float max;

    public RangeAttribute(float p_min, float p_max)
    {
        min = p_min;
        max = p_max;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class TooltipAttribute : PropertyAttribute
{
    public readonly string tooltip;

    public TooltipAttribute(string p_tooltip)
    {
        tooltip = p_tooltip;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class TextAreaAttribute : PropertyAttribute
{
    public readonly int minLines;
    public readonly int maxLines;

    public TextAreaAttribute() : this(3, 3)
    {
    }

    public TextAreaAttribute(int p_minLines, int p_maxLines)
    {
        minLines = p_minLines;
        maxLines = p_maxLines;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class MultilineAttribute : PropertyAttribute
{
    public readonly int lines;

    public MultilineAttribute(int p_lines = 3)
    {
        lines = p_lines;
    }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute
{
    public string menuName { get; set; }
    public string fileName { get; set; }
    public int order { get; set; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class DisallowMultipleComponent : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class AddComponentMenu : Attribute
{
    public string componentMenu { get; private set; }
    public int componentOrder { get; private set; }

    public AddComponentMenu(string p_menuName, int p_order = 0)
    {
        componentMenu = p_menuName;
        componentOrder = p_order;
    }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class ContextMenu : Attribute
{
    public readonly string menuItem;

    /// <summary>
    /// Takes only the item name, where Unity's ContextMenu also has constructors with a validate
    /// flag and a priority.
    /// </summary>
    public ContextMenu(string p_itemName)
    {
        menuItem = p_itemName;
    }
}
