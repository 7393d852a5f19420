using UnityEngine;

public class Collectable : MonoBehaviour
{
    Transform _transform;
    public GameObject m_particle;
    private void Awake()
    {
        _transform = transform;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Bird bird = other.GetComponent<Bird>();
        // Only flock members collect; stray birds that have not joined pass through.
        if (bird != null && GameplayController.BirdContains(bird))
        {
            Instantiate(m_particle, _transform.position, Quaternion.identity);
            NotificationSystem.Publish(new CollectEvent());
            Destroy(gameObject);
        }
    }
}
