// Stand-in for Unity's selectable UI widgets (Selectable, Button, Toggle, Slider, ScrollRect): they keep their state and fire their events.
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

    public virtual bool IsInteractable()
    {
        return _interactable;
    }
}

public class Button : Selectable, IPointerClickHandler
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

    /// <summary>A click: invokes onClick when the button is active and interactable, as the engine does.</summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (IsActive() && IsInteractable())
        {
            _onClick.Invoke();
        }
    }
}

public class Toggle : Selectable, IPointerClickHandler
{
    [Serializable]
    public class ToggleEvent : UnityEvent<bool>
    {
    }

    [SerializeField]
    bool _isOn;
    [SerializeField]
    ToggleEvent _onValueChanged = new ToggleEvent();

    public ToggleEvent onValueChanged
    {
        get { return _onValueChanged; }
        set { _onValueChanged = value; }
    }

    public bool isOn
    {
        get { return _isOn; }
        set
        {
            if (_isOn != value)
            {
                _isOn = value;
                _onValueChanged.Invoke(value);
            }
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (IsActive() && IsInteractable())
        {
            isOn = !isOn;
        }
    }
}

public class Slider : Selectable
{
    [Serializable]
    public class SliderEvent : UnityEvent<float>
    {
    }

    [SerializeField]
    float _minValue;
    [SerializeField]
    float _maxValue = 1f;
    [SerializeField]
    float _value;
    [SerializeField]
    SliderEvent _onValueChanged = new SliderEvent();

    public SliderEvent onValueChanged
    {
        get { return _onValueChanged; }
        set { _onValueChanged = value; }
    }

    public float minValue
    {
        get { return _minValue; }
        set { _minValue = value; this.value = _value; }
    }

    public float maxValue
    {
        get { return _maxValue; }
        set { _maxValue = value; this.value = _value; }
    }

    /// <summary>Clamped to [minValue, maxValue], as the engine does.</summary>
    public float value
    {
        get { return _value; }
        set
        {
            float clamped = Mathf.Clamp(value, _minValue, _maxValue);
            if (_value != clamped)
            {
                _value = clamped;
                _onValueChanged.Invoke(clamped);
            }
        }
    }

}

public class ScrollRect : UIBehaviour
{
    [Serializable]
    public class ScrollRectEvent : UnityEvent<Vector2>
    {
    }

    [SerializeField]
    RectTransform _content;
    [SerializeField]
    ScrollRectEvent _onValueChanged = new ScrollRectEvent();
    [SerializeField]
    Vector2 _normalizedPosition;

    public bool horizontal = true;

    public RectTransform content
    {
        get { return _content; }
        set { _content = value; }
    }

    public ScrollRectEvent onValueChanged
    {
        get { return _onValueChanged; }
        set { _onValueChanged = value; }
    }

    public Vector2 velocity { get; set; }

    public float horizontalNormalizedPosition
    {
        get { return _normalizedPosition.x; }
        set { _normalizedPosition.x = value; }
    }

}
