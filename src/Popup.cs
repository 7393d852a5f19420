/*
 * Opens and closes popups. DisplayPopup announces a popup, blurs the screen if m_blur is set and
 * spawns m_popup. Close and the static ClosePopup announce the hide, stop the blur and destroy the
 * popup object; ClosePopup stops the blur regardless of any flag.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
	public GameObject m_popup;
	public bool m_blur = true;

	public void DisplayPopup()
	{
		NotificationSystem.Publish (new PopupDisplayEvent());
		if (m_blur) {
			BlurSystem.BlurScreen (BlurMode.Normal);
		}
		Instantiate<GameObject> (m_popup);
	}

	public void Close()
	{
		NotificationSystem.Publish (new PopupHideEvent());
		if (m_blur) {
			BlurSystem.BlurStop ();
		}
		Destroy (gameObject);
	}

	public static void ClosePopup(Transform p_transform)
	{
		NotificationSystem.Publish (new PopupHideEvent());
		BlurSystem.BlurStop ();
		Destroy (p_transform.gameObject);
	}
}
