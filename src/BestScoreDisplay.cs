/*
 * Shows the user's best score in a Text field. It fills the field once on Start and again whenever
 * a BestScoreUpdateEvent is published.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class BestScoreDisplay : MonoBehaviour
{
	public Text m_text;

	private void Start()
	{
		UpdateDisplay ();
		NotificationSystem.Subscribe (this);
	}

	public void UpdateDisplay()
	{
		m_text.text = Bloop.Game.User.m_bestScore.ToString ();
	}

	public void HandleEvent(BestScoreUpdateEvent p_event)
	{
		UpdateDisplay ();
	}
}
