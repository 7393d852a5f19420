/*
 * Every second, returns this object to the pool once it is over 15 units behind the leader.
 */
using UnityEngine;

public class DestroyOnDistance : MonoBehaviour
{
    private void Start()
    {
        InvokeRepeating("Check", 1f, 1f);
    }

    private void Check()
    {
        if (transform.position.x - GameplayController.PlayerPosition.x < -15)
        {
            PoolManager.ReleaseObject(gameObject);
        }
    }
}
