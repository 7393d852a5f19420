using UnityEngine;

/// <summary>
/// Spawns the reward items under its object; each is removed after m_lifetime seconds.
/// </summary>
public class GenerateItem : MonoBehaviour
{
    public GameObject m_item;
    public int m_count = 10;
    public float m_lifetime = 1f;

    public void Generate()
    {
        if (m_item == null)
        {
            return;
        }
        for (int i = 0; i < m_count; i++)
        {
            GameObject item = Instantiate(m_item, transform.position, Quaternion.identity, transform);
            Destroy(item, m_lifetime);
        }
    }
}
