/*
 * Loads a named scene behind a fade, either when Load is called or automatically after m_autoLoad
 * seconds if that value is positive. Pooled objects are cleared before the scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
	public string m_sceneName;
	public float m_autoLoad;
	public bool m_disableMenu;

	public void Start()
	{
		if (m_autoLoad > 0f) {
			Invoke ("Load", m_autoLoad);
		}
	}

	public void Load()
	{
		MenuController.Disabled = m_disableMenu;
		SceneSystem.StartFadeInOut(() => {
			PoolManager.ClearAll();	
			SceneManager.LoadScene(m_sceneName);
		});
	}
}
