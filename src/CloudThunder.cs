/*
 * Publishes a CloudThunderEvent when the flock leader enters this trigger; any other collider is
 * ignored.
 */
using UnityEngine;

public class CloudThunderEvent
{
}

public class CloudThunder : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D p_collider)
    {
        Bird bird = p_collider.GetComponent<Bird>();
        if (bird != null && GameplayController.BirdLeader == bird)
        {
            NotificationSystem.Publish(new CloudThunderEvent());
        }
    }
}
