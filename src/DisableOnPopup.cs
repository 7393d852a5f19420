/*
 * Hides its game object while a popup is shown and turns it back on when the popup is hidden,
 * reacting to two empty marker events.
 */
using UnityEngine;

public class PopupDisplayEvent
{

}

public class PopupHideEvent
{

}

public class DisableOnPopup : MonoBehaviour
{
	private void Awake()
	{
		NotificationSystem.Subscribe (this);
	}

	public void HandleEvent(PopupDisplayEvent p_event)
	{
		gameObject.SetActive (false);
	}

	public void HandleEvent(PopupHideEvent p_event)
	{
		gameObject.SetActive (true);
	}
}
