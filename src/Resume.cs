/*
 * Button hook that ends the pause through PauseMenu's resume countdown.
 */
using UnityEngine;

using UnityEngine.UI;

public class Resume : MonoBehaviour
{
	public void Trigger()
	{
		PauseMenu.DisablePause ();
	}
}
