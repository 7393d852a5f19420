/*
 * Returns its object to the pool m_delay seconds after each activation.
 */
using UnityEngine;

public class ReleaseAfterDelay : MonoBehaviour
{
	public float m_delay = 1f;

	private void OnEnable()
	{
		Invoke ("Release", m_delay);
	}

	public void Release()
	{
		PoolManager.ReleaseObject(gameObject);
	}
}
