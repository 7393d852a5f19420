// Stand-in for Unity's selectable UI widgets (Selectable, Button, Slider, ScrollRect): they keep their state, and a button its onClick calls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Selectable : UIBehaviour
{
    [SerializeField]
    bool _interactable = true;

    public bool interactable
    {
        get { return _interactable; }
        set { _interactable = value; }
    }
}

public class Button : Selectable
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    [SerializeField]
    ButtonClickedEvent _onClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick
    {
        get { return _onClick; }
        set { _onClick = value; }
    }
}

public class Slider : Selectable
{
    [SerializeField]
    float _value;

    /// <summary>Clamped to the default range [0, 1], as the engine does.</summary>
    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }

}

public class ScrollRect : UIBehaviour
{
    [SerializeField]
    RectTransform _content;
    [SerializeField]
    Vector2 _normalizedPosition;

    public bool horizontal = true;

    public RectTransform content
    {
        get { return _content; }
        set { _content = value; }
    }

    public Vector2 velocity { get; set; }

    public float horizontalNormalizedPosition
    {
        get { return _normalizedPosition.x; }
        set { _normalizedPosition.x = value; }
    }

}
