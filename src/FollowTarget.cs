using UnityEngine;

/// <summary>
/// Keeps its object on the target's position.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    private Transform _target;

    public void SetTarget(Transform p_target)
    {
        _target = p_target;
        Follow();
    }

    private void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (_target != null)
        {
            transform.position = _target.position;
        }
    }
}
