using UnityEngine;

public static class CameraExtensions
{
    /// <summary>
    /// The orthographic camera's visible rectangle, centred on the camera.
    /// </summary>
    public static Bounds OrthographicBounds(this Camera p_camera)
    {
        float height = p_camera.orthographicSize * 2f;
        return new Bounds(p_camera.transform.position, new Vector3(height * p_camera.aspect, height, 0f));
    }
}
