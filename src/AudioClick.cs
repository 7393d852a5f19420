/*
 * Plays the UI back sound when m_negative is set, otherwise the OK sound, on pointer down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AudioClick : MonoBehaviour, IPointerDownHandler
{
	public bool m_negative;

	public void OnPointerDown(PointerEventData ped)
	{
		AudioSystem.PlaySFX(m_negative ? "UIBack" : "UIOk");
	}
}
