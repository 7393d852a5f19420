// Replacement for MonsterLove's PoolManager: a pool of reusable instances per prefab.
using System.Collections.Generic;
using MonsterLove.Collections;
using UnityEngine;

public static class PoolManager
{
    private static Dictionary<GameObject, List<ObjectPoolContainer<GameObject>>> _pools = new Dictionary<GameObject, List<ObjectPoolContainer<GameObject>>>(ReferenceEqualityComparer.Instance);
    private static Dictionary<GameObject, ObjectPoolContainer<GameObject>> _instances = new Dictionary<GameObject, ObjectPoolContainer<GameObject>>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// Takes an unused instance of the prefab, or makes a new one, places it and activates it.
    /// </summary>
    public static GameObject SpawnObject(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation)
    {
        List<ObjectPoolContainer<GameObject>> pool;
        if (!_pools.TryGetValue(p_prefab, out pool))
        {
            pool = new List<ObjectPoolContainer<GameObject>>();
            _pools.Add(p_prefab, pool);
        }
        // Instances destroyed meanwhile (a scene load) are dropped from the pool.
        pool.RemoveAll(c => c.Item == null);

        ObjectPoolContainer<GameObject> container = pool.Find(c => !c.Used);
        if (container == null)
        {
            container = new ObjectPoolContainer<GameObject>();
            container.Item = (GameObject)Object.Instantiate(p_prefab, p_position, p_rotation);
            pool.Add(container);
        }
        GameObject instance = container.Item;
        instance.transform.position = p_position;
        instance.transform.rotation = p_rotation;
        instance.SetActive(true);
        container.Consume();
        _instances[instance] = container;
        return instance;
    }

    /// <summary>
    /// Deactivates the object and, if a pool made it, frees it for the next spawn.
    /// </summary>
    public static void ReleaseObject(GameObject p_instance)
    {
        p_instance.SetActive(false);
        ObjectPoolContainer<GameObject> container;
        if (_instances.TryGetValue(p_instance, out container))
        {
            container.Release();
            _instances.Remove(p_instance);
        }
    }

    /// <summary>
    /// Forgets all pools (their instances stay as they are).
    /// </summary>
    public static void ClearAll()
    {
        _pools.Clear();
        _instances.Clear();
    }
}
