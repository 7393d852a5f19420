// Stand-in for the Unity player's loop: lifecycle messages by name, frames, coroutines, Invoke, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    class Invocation
    {
        public MonoBehaviour m_owner;
        public string m_method;
        public float m_time;
        public float m_repeat;
    }

    class Delayed
    {
        public float m_time;
        public Action m_action;
    }

    static readonly List<GameObject> s_objects = new List<GameObject>();
    static readonly List<Behaviour> s_pendingStart = new List<Behaviour>();
    static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
    static readonly List<Invocation> s_invokes = new List<Invocation>();
    static readonly List<Delayed> s_after = new List<Delayed>();
    static readonly List<Object> s_pendingDestroy = new List<Object>();
    static readonly List<KeyValuePair<float, Object>> s_delayedDestroy = new List<KeyValuePair<float, Object>>();
    static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
    static string s_pendingScene;

    internal static bool BuildingAsset;
    internal static bool Loading;

    /// <summary>Whether the last frame ended by loading a scene, whose objects start in the next frame.</summary>
    public static bool SceneLoaded { get; private set; }

    /// <summary>Where Debug.Log and the stand-ins' reports print.</summary>
    public static TextWriter Out = Console.Out;

    /// <summary>The exceptions thrown in scripts' callbacks since the last Reset (tests fail on one).</summary>
    public static readonly List<Exception> Errors = new List<Exception>();

    /// <summary>Set by Application.Quit.</summary>
    public static bool QuitRequested;

    public const float FrameTime = 1f / 60f;

    internal static GameObject[] Objects
    {
        get { return s_objects.ToArray(); }
    }

    /// <summary>The root objects of the scene, in creation order.</summary>
    public static GameObject[] Roots
    {
        get { return Objects.Where(g => g.transform.parent == null).ToArray(); }
    }

    public static void Report(string p_line)
    {
        Out.WriteLine(p_line);
    }

    internal static void LogException(Exception p_exception)
    {
        if (p_exception is TargetInvocationException && p_exception.InnerException != null)
        {
            p_exception = p_exception.InnerException;
        }
        Errors.Add(p_exception);
        Out.WriteLine("Exception: " + p_exception);
    }

    public static void Reset()
    {
        foreach (GameObject go in s_objects.ToArray())
        {
            go._destroyed = true;
            foreach (Component component in go.Components)
            {
                component._destroyed = true;
            }
        }
        s_objects.Clear();
        s_pendingStart.Clear();
        s_coroutines.Clear();
        s_invokes.Clear();
        s_after.Clear();
        s_pendingDestroy.Clear();
        s_delayedDestroy.Clear();
        s_pendingScene = null;
        UnityEngine.AudioSource.OneShots.Clear();
        Errors.Clear();
        QuitRequested = false;
        Time.Reset();
        Input.Reset();
        Physics2D.Reset();
        Resources.Reset();
        Social.Reset();
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
        UnityEngine.Purchasing.UnityPurchasing.Reset();
    }

    internal static void Register(GameObject p_object)
    {
        if (!p_object._asset)
        {
            s_objects.Add(p_object);
        }
    }

    internal static void ComponentAdded(Component p_component)
    {
        GameObject go = p_component.gameObject;
        if (!Loading && !go._asset && go.activeInHierarchy)
        {
            Activate(p_component);
        }
    }

    internal static void RefreshActive(GameObject p_object)
    {
        if (!Loading && !p_object._asset && !p_object._destroyed)
        {
            Refresh(p_object);
        }
    }

    static void Refresh(GameObject p_object)
    {
        bool active = p_object.activeInHierarchy;
        foreach (Component component in p_object.Components)
        {
            if (active)
            {
                Activate(component);
            }
            else
            {
                Deactivate(component);
            }
        }
        if (!active)
        {
            StopCoroutines(c => ReferenceEquals(c.m_owner.gameObject, p_object));
        }
        for (int i = 0; i < p_object.transform.childCount; i++)
        {
            Refresh(p_object.transform.GetChild(i).gameObject);
        }
    }

    internal static void RefreshBehaviour(Behaviour p_behaviour)
    {
        GameObject go = p_behaviour.gameObject;
        if (Loading || go._asset || !go.activeInHierarchy)
        {
            return;
        }
        if (p_behaviour.enabled)
        {
            Activate(p_behaviour);
        }
        else
        {
            Deactivate(p_behaviour);
        }
    }

    static void Activate(Component p_component)
    {
        if (p_component._destroyed || !p_component.gameObject.activeInHierarchy)
        {
            return;
        }
        if (!p_component._awoken)
        {
            p_component._awoken = true;
            Message(p_component, "Awake");
        }
        if (p_component is Behaviour behaviour && behaviour.enabled && !behaviour._enabledCalled
            && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
        {
            behaviour._enabledCalled = true;
            Message(behaviour, "OnEnable");
            if (!behaviour._started && !s_pendingStart.Contains(behaviour))
            {
                s_pendingStart.Add(behaviour);
            }
        }
    }

    static void Deactivate(Component p_component)
    {
        if (p_component._enabledCalled)
        {
            p_component._enabledCalled = false;
            Message(p_component, "OnDisable");
        }
    }

    static object Message(Component p_component, string p_method, object p_argument = null)
    {
        return p_component is Behaviour behaviour ? Call(behaviour, p_method, p_argument) : null;
    }

    static MethodInfo FindMethod(Type p_type, string p_method, int p_arguments)
    {
        var key = (p_type, p_method, p_arguments);
        MethodInfo method;
        if (!s_methods.TryGetValue(key, out method))
        {
            for (Type type = p_type; type != null && method == null; type = type.BaseType)
            {
                method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == p_method && m.GetParameters().Length == p_arguments);
            }
            s_methods[key] = method;
        }
        return method;
    }

    /// <summary>Calls a script's method by name, as Invoke and the lifecycle do; an exception is printed.</summary>
    static object Call(Behaviour p_target, string p_method, object p_argument)
    {
        MethodInfo method = FindMethod(p_target.GetType(), p_method, p_argument == null ? 0 : 1);
        object[] arguments = p_argument == null ? null : new[] { p_argument };
        if (method == null)
        {
            return null;
        }
        try
        {
            object result = method.Invoke(p_target, arguments);
            if (result is IEnumerator routine && p_target is MonoBehaviour behaviour && (p_method == "Start" || p_method.StartsWith("OnTrigger")))
            {
                StartCoroutine(behaviour, routine);
            }
            return result;
        }
        catch (Exception exception)
        {
            LogException(exception);
            return null;
        }
    }

    /// <summary>Runs an action as a script callback: an exception is printed and counted, and the frame goes on.</summary>
    public static void Guard(Action p_action)
    {
        try
        {
            p_action();
        }
        catch (Exception exception)
        {
            LogException(exception);
        }
    }

    public static void After(float p_realSeconds, Action p_action)
    {
        s_after.Add(new Delayed { m_time = Time.realtimeSinceStartup + p_realSeconds, m_action = p_action });
    }

    // Coroutines

    internal static Coroutine StartCoroutine(MonoBehaviour p_owner, IEnumerator p_routine)
    {
        if (p_routine == null)
        {
            return null;
        }
        if (!p_owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + p_owner.name + "' is inactive!");
            return null;
        }
        Coroutine coroutine = new Coroutine { m_owner = p_owner, m_routine = p_routine };
        s_coroutines.Add(coroutine);
        Advance(coroutine);
        return coroutine;
    }

    static void Advance(Coroutine p_coroutine)
    {
        bool more;
        try
        {
            more = p_coroutine.m_routine.MoveNext();
        }
        catch (Exception exception)
        {
            LogException(exception);
            more = false;
        }
        if (!more || p_coroutine.m_done)
        {
            Finish(p_coroutine);
            return;
        }
        object current = p_coroutine.m_routine.Current;
        p_coroutine.m_frame = Time.frameCount;
        p_coroutine.m_time = current is WaitForSeconds wait ? Time.time + wait.m_seconds : -1f;
        p_coroutine.m_endOfFrame = current is WaitForEndOfFrame;
        p_coroutine.m_waitFor = current as Coroutine;
        if (current is IEnumerator nested)
        {
            p_coroutine.m_waitFor = StartCoroutine(p_coroutine.m_owner, nested);
        }
    }

    /// <summary>Ends a coroutine; one that waited for it goes on in the same frame.</summary>
    static void Finish(Coroutine p_coroutine)
    {
        p_coroutine.m_done = true;
        s_coroutines.Remove(p_coroutine);
        foreach (Coroutine waiting in s_coroutines.ToArray())
        {
            if (waiting.m_waitFor == p_coroutine && !waiting.m_done)
            {
                Advance(waiting);
            }
        }
    }

    internal static void StopCoroutines(Func<Coroutine, bool> p_which)
    {
        foreach (Coroutine coroutine in s_coroutines.ToArray())
        {
            if (p_which(coroutine))
            {
                coroutine.m_done = true;
                s_coroutines.Remove(coroutine);
            }
        }
    }

    static void RunCoroutines(bool p_endOfFrame)
    {
        foreach (Coroutine coroutine in s_coroutines.ToArray())
        {
            if (coroutine.m_done || coroutine.m_endOfFrame != p_endOfFrame || coroutine.m_waitFor != null)
            {
                continue;
            }
            if (Object.IsNull(coroutine.m_owner))
            {
                Finish(coroutine);
            }
            else if (coroutine.m_time >= 0f ? Time.time >= coroutine.m_time : p_endOfFrame || coroutine.m_frame < Time.frameCount)
            {
                Advance(coroutine);
            }
        }
    }

    // Invoke

    internal static void Invoke(MonoBehaviour p_owner, string p_method, float p_delay, float p_repeat)
    {
        s_invokes.Add(new Invocation { m_owner = p_owner, m_method = p_method, m_time = Time.time + p_delay, m_repeat = p_repeat });
    }

    static void CancelInvoke(MonoBehaviour p_owner)
    {
        s_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, p_owner));
    }

    static void RunInvokes()
    {
        foreach (Invocation invocation in s_invokes.ToArray())
        {
            if (Object.IsNull(invocation.m_owner))
            {
                s_invokes.Remove(invocation);
                continue;
            }
            if (Time.time >= invocation.m_time && s_invokes.Contains(invocation))
            {
                if (invocation.m_repeat < 0f)
                {
                    s_invokes.Remove(invocation);
                }
                else
                {
                    invocation.m_time += Mathf.Max(invocation.m_repeat, FrameTime);
                }
                Call(invocation.m_owner, invocation.m_method, null);
            }
        }
    }

    // Destroy

    internal static void Destroy(Object p_object, float p_delay)
    {
        if (p_object is Transform)
        {
            Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            return;
        }
        if (Object.IsNull(p_object))
        {
            return;
        }
        if (p_delay > 0f)
        {
            s_delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + p_delay, p_object));
        }
        else if (!s_pendingDestroy.Contains(p_object))
        {
            s_pendingDestroy.Add(p_object);
        }
    }

    internal static void DestroyNow(Object p_object)
    {
        if (Object.IsNull(p_object))
        {
            return;
        }
        if (p_object is GameObject go)
        {
            Disable(go);
            DestroyTree(go);
            if (go.transform.parent != null)
            {
                go.transform.SetParent(null, true);
            }
        }
        else if (p_object is Component component && !(component is Transform))
        {
            Deactivate(component);
            DestroyComponent(component);
            component.gameObject.RemoveComponent(component);
        }
        else
        {
            p_object._destroyed = true;
        }
    }

    static void Disable(GameObject p_object)
    {
        foreach (Component component in p_object.Components)
        {
            Deactivate(component);
        }
        for (int i = 0; i < p_object.transform.childCount; i++)
        {
            Disable(p_object.transform.GetChild(i).gameObject);
        }
    }

    static void DestroyComponent(Component p_component)
    {
        if (p_component._awoken)
        {
            Message(p_component, "OnDestroy");
        }
        if (p_component is MonoBehaviour behaviour)
        {
            StopCoroutines(c => ReferenceEquals(c.m_owner, behaviour));
            CancelInvoke(behaviour);
        }
        p_component._destroyed = true;
    }

    static void DestroyTree(GameObject p_object)
    {
        foreach (Component component in p_object.Components)
        {
            DestroyComponent(component);
        }
        p_object._destroyed = true;
        s_objects.Remove(p_object);
        for (int i = 0; i < p_object.transform.childCount; i++)
        {
            DestroyTree(p_object.transform.GetChild(i).gameObject);
        }
    }

    static void RunDestroys()
    {
        foreach (var delayed in s_delayedDestroy.ToArray())
        {
            if (Time.time >= delayed.Key)
            {
                s_delayedDestroy.Remove(delayed);
                Destroy(delayed.Value, 0f);
            }
        }
        Object[] pending = s_pendingDestroy.ToArray();
        s_pendingDestroy.Clear();
        foreach (Object item in pending)
        {
            DestroyNow(item);
        }
    }

    // Scenes

    internal static void RequestScene(string p_name)
    {
        s_pendingScene = p_name;
    }

    /// <summary>Loads a scene at once: all but the kept objects are destroyed, the scene is built, then woken.</summary>
    public static void LoadScene(string p_name)
    {
        s_pendingScene = null;
        foreach (GameObject root in Roots)
        {
            if (!root._dontDestroy)
            {
                DestroyNow(root);
            }
        }
        Loading = true;
        try
        {
            UnityEngine.SceneManagement.SceneManager.Build(p_name);
        }
        finally
        {
            Loading = false;
        }
        foreach (GameObject root in Roots)
        {
            Refresh(root);
        }
    }

    // The frame

    static IEnumerable<MonoBehaviour> Running()
    {
        foreach (GameObject go in Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Component component in go.Components)
            {
                if (component is MonoBehaviour behaviour && behaviour._started && behaviour._enabledCalled && !behaviour._destroyed)
                {
                    yield return behaviour;
                }
            }
        }
    }

    static void RunStarts()
    {
        while (s_pendingStart.Count > 0)
        {
            Behaviour[] pending = s_pendingStart.ToArray();
            s_pendingStart.Clear();
            foreach (Behaviour behaviour in pending)
            {
                if (!behaviour._started && !behaviour._destroyed && behaviour.isActiveAndEnabled)
                {
                    behaviour._started = true;
                    Message(behaviour, "Start");
                }
            }
        }
    }

    static void Each(string p_method, object p_argument = null)
    {
        foreach (MonoBehaviour behaviour in Running().ToArray())
        {
            if (!behaviour._destroyed && behaviour.isActiveAndEnabled)
            {
                Call(behaviour, p_method, p_argument);
            }
        }
    }

    /// <summary>Runs one frame of 1/60 s.</summary>
    public static void Step()
    {
        // Every frame lasts exactly FrameTime here, unlike the Unity player, whose frame time
        // varies.
        Time.Advance(FrameTime);
        Input.BeginFrame();
        RunStarts();
        // Physics steps once per frame, and no FixedUpdate is sent to scripts, unlike Unity, which
        // calls FixedUpdate before each fixed physics step.
        Physics2D.Simulate(Time.deltaTime);
        RunStarts();
        Each("Update");
        RunCoroutines(false);
        RunInvokes();
        RunStarts();
        Each("LateUpdate");
        // Coroutines waiting for the end of the frame resume right after LateUpdate because
        // nothing is rendered here; Unity resumes them after the frame is rendered.
        RunCoroutines(true);
        foreach (Delayed delayed in s_after.ToArray())
        {
            if (Time.realtimeSinceStartup >= delayed.m_time)
            {
                s_after.Remove(delayed);
                Guard(delayed.m_action);
            }
        }
        RunDestroys();
        SceneLoaded = s_pendingScene != null;
        if (SceneLoaded)
        {
            LoadScene(s_pendingScene);
        }
    }

    /// <summary>Sends a message to every running script, as the player does for OnApplicationPause.</summary>
    public static void Broadcast(string p_method, object p_argument)
    {
        Each(p_method, p_argument);
    }

    internal static void SendTrigger(Component p_target, string p_method, Collider2D p_other)
    {
        Message(p_target, p_method, p_other);
    }
}
