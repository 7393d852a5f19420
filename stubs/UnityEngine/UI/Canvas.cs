// Stand-in for Unity's Canvas and CanvasGroup: they keep their state and render nothing.
using System;

namespace UnityEngine;

public enum RenderMode
{
    ScreenSpaceOverlay,
    ScreenSpaceCamera,
    WorldSpace
}

public class Canvas : Behaviour
{
    public RenderMode renderMode;
    public Camera worldCamera;
}

public class CanvasGroup : Behaviour
{
    public float alpha = 1f;
    public bool interactable = true;
}
