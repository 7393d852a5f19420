// Stand-in for Unity's EventSystems: the event system, pointer data, handler interfaces and ExecuteEvents; no raycasting.
using System;

namespace UnityEngine.EventSystems;

public interface IEventSystemHandler
{
}

public interface IPointerDownHandler : IEventSystemHandler
{
    void OnPointerDown(PointerEventData eventData);
}

public interface IPointerUpHandler : IEventSystemHandler
{
    void OnPointerUp(PointerEventData eventData);
}

public interface IBeginDragHandler : IEventSystemHandler
{
    void OnBeginDrag(PointerEventData eventData);
}

public interface IDragHandler : IEventSystemHandler
{
    void OnDrag(PointerEventData eventData);
}

public interface IEndDragHandler : IEventSystemHandler
{
    void OnEndDrag(PointerEventData eventData);
}

public class UIBehaviour : MonoBehaviour
{
}

public class EventSystem : UIBehaviour
{
    public static EventSystem current { get; set; }

    void OnEnable()
    {
        // The last system enabled becomes current, and disabling it leaves none; Unity keeps a
        // list, so the first enabled one stays current.
        current = this;
    }

    void OnDisable()
    {
        if (current == this)
        {
            current = null;
        }
    }
}

public class BaseEventData
{
    public BaseEventData(EventSystem p_eventSystem)
    {
    }

    public bool used { get; private set; }

    public void Use()
    {
        used = true;
    }
}

public class PointerEventData : BaseEventData
{
    public PointerEventData(EventSystem p_eventSystem) : base(p_eventSystem)
    {
    }

    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
}

public static class ExecuteEvents
{
    public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

    public static EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
    public static EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
    public static EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
    public static EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);

    /// <summary>Calls the handler on each active and enabled component of the object that implements T; true if there was one.</summary>
    public static bool Execute<T>(GameObject p_target, BaseEventData p_eventData, EventFunction<T> p_functor) where T : IEventSystemHandler
    {
        bool handled = false;
        if (p_target == null || !p_target.activeInHierarchy)
        {
            return false;
        }
        foreach (T handler in p_target.GetComponents<T>())
        {
            Behaviour behaviour = handler as Behaviour;
            if (behaviour != null && !behaviour.isActiveAndEnabled)
            {
                continue;
            }
            // An exception from a handler stops the loop and reaches the caller; Unity logs it and
            // goes on.
            p_functor(handler, p_eventData);
            handled = true;
        }
        return handled;
    }
}
