// Stand-in for Unity's Camera and AudioListener: an orthographic view of the world over the screen; nothing is drawn.
using System;

namespace UnityEngine;

public class Camera : Behaviour
{
    public bool orthographic = true;
    public float orthographicSize = 5f;
    public int cullingMask = -1;
    public RenderTexture targetTexture;

    public static Camera main
    {
        get
        {
            Camera first = null;
            foreach (Object found in FindObjectsOfType(typeof(Camera)))
            {
                Camera camera = (Camera)found;
                if (camera.CompareTag("MainCamera"))
                {
                    return camera;
                }
                // Unity returns null when no camera is tagged MainCamera; this stub falls back to
                // the first camera it finds.
                first = first ?? camera;
            }
            return first;
        }
    }

    public float aspect
    {
        get { return (float)Screen.width / Screen.height; }
    }

    public Vector3 WorldToScreenPoint(Vector3 p_position)
    {
        Vector3 viewport = WorldToViewportPoint(p_position);
        return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
    }

    public Vector3 WorldToViewportPoint(Vector3 p_position)
    {
        Vector3 local = p_position - transform.position;
        float halfHeight = orthographicSize;
        float halfWidth = orthographicSize * aspect;
        return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
    }

    /// <summary>
    /// Empty here; Unity renders the camera's view.
    /// </summary>
    public void Render()
    {
    }
}

public class AudioListener : Behaviour
{
    public static float volume = 1f;
    public static bool pause;
}
