/*
 * Keeps the camera on the flock leader. Zoom widens and the horizontal offset shifts as the flock
 * grows, and height moves only when the leader leaves a vertical dead zone.
 */
using UnityEngine;

public class CameraFocus : MonoBehaviour
{
    float _range;
    Transform _target;
    public float m_minCameraSize;
    public float m_maxCameraSize;
    public Vector2 m_minOffset;
    public Vector2 m_maxOffset;
    Transform _transform;
    Camera _camera;
    Vector3 _pos;
    public int m_maxBird = 8;
    Vector3 gizmo;
    public float m_cameraBorderUp;
    public float m_cameraBorderDown;

    private void Start()
    {
        gizmo = Vector3.zero;
        _transform = transform;
        _camera = Camera.main;
        _pos = _transform.localPosition;
    }

    public void SetTarget(Transform p_target)
    {
        _target = p_target;
    }

    // Update is called once per frame
    void Update()
    {
        if (_target != null && GameController.IsStarted)
        {
            // _range eases toward (BirdCount - 1) / m_maxBird: 5 birds with m_maxBird 8 give 0.5,
            // halfway between the minimum and maximum size.
            _camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, Mathf.Lerp(m_minCameraSize, m_maxCameraSize, _range), Time.deltaTime);
            _pos.x = Mathf.Lerp(m_minOffset.x, m_maxOffset.x, _range);
            // Leaving the dead zone upward moves the camera 0.25 per frame; leaving it downward
            // moves it 1 per frame.
            if (_target.position.y - _pos.y > m_cameraBorderUp)
            {
                _pos.y += 0.25f;
            }
            else if (_pos.y - _target.position.y > m_cameraBorderDown)
            {
                _pos.y--;
            }
            // The allowed vertical range shrinks as the flock grows and is zero at _range 1.
            _pos.y = Mathf.Clamp(_pos.y, -m_minOffset.y * (1 - _range), m_minOffset.y * (1 - _range));

            _transform.localPosition = Vector3.Lerp(_transform.localPosition, _pos, Time.deltaTime * 2f);
            _range = Mathf.Lerp(_range, Mathf.Clamp((GameplayController.BirdCount - 1) / (float)m_maxBird, 0, 1), Time.deltaTime * 0.25f);
        }
    }

    public void OnDrawGizmos()
    {
        if (_transform != null)
        {
            gizmo.x = _transform.position.x;
            gizmo.y = _pos.y + (m_cameraBorderUp - m_cameraBorderDown);
            Gizmos.DrawWireCube(gizmo, Vector3.one * (m_cameraBorderUp + m_cameraBorderDown));
        }
    }
}
