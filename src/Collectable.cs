using UnityEngine;

public class Collectable : MonoBehaviour
{
    Transform _transform;
    public GameObject m_particle;
    bool _collected;
    private void Awake()
    {
        _transform = transform;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Bird bird = other.GetComponent<Bird>();
        // Only flock members collect; stray birds that have not joined pass through.
        // Destroy waits for the frame's end: a second bird touching it in the same step collects nothing.
        if (bird != null && GameplayController.BirdContains(bird) && !_collected)
        {
            _collected = true;
            Instantiate(m_particle, _transform.position, Quaternion.identity);
            NotificationSystem.Publish(new CollectEvent());
            Destroy(gameObject);
        }
    }
}
