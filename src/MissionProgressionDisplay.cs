/*
 * Shows a small progress badge for the current mission. For goal None it shows the seconds left,
 * every frame, while a game is running. For other goals a MissionProgressionEvent shows
 * "progress/total" for 3 seconds, or 2 seconds once complete, and game over hides it. The goal
 * icon is loaded from Resources by the goal's lowercase name and reloaded only when the goal
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionProgressionDisplay : MonoBehaviour
{
	public Text m_text;
	public GameObject m_root;
	public Image m_icon;
	private float _timer;
	private MissionGoal _lastGoal;
	private bool _init;
	private int _lastimer = -1;

	private void Start()
	{
		NotificationSystem.Subscribe(this);
		m_root.SetActive(false);
	}

	public void Display(int p_progress, int p_total)
	{
		if (p_progress >= p_total) {
			_timer = 2f;
		} else {
			_timer = 3f;
		}
		m_root.SetActive(true);
		m_text.text = p_progress + "/" + p_total;
		UpdateIcon();
	}

	private void UpdateIcon()
	{
		if (m_icon != null) {
			// _init forces the first load, even when _lastGoal already equals the current goal.
			if (!_init || _lastGoal != Bloop.Game.User.MissionCurrent.Data.m_goal) {
				_init = true;
				_lastGoal = Bloop.Game.User.MissionCurrent.Data.m_goal;
				m_icon.sprite = Resources.Load<Sprite>("icon_challenge_" + _lastGoal.ToString().ToLower());
			}
		}
	}

	public void HandleEvent(MissionProgressionEvent p_event)
	{
		Display((int)p_event.m_mission.m_progression, p_event.m_mission.GoalValue);
	}

	public void HandleEvent(GameOverEvent p_event)
	{
		m_root.SetActive(false);
	}

	private void Update()
	{
		if (Bloop.Game.User.MissionCurrent.Data.m_goal == MissionGoal.None) {
			UpdateIcon();
			if (!Bloop.Game.User.MissionCurrent.Finished && GameController.IsStarted && !GameController.IsGameOver) {
				m_root.SetActive(true);
				// This gives remaining whole seconds plus one, so the display ends at 1 rather
				// than 0. A goal of 30 with 27.4 elapsed gives (int)3.6 = 3.
				int t = (int)(1 + Bloop.Game.User.MissionCurrent.GoalValue - Bloop.Game.User.MissionCurrent.m_progression);
				// The text is reformatted only when the shown second changes.
				if (_lastimer != t) {
					m_text.text = string.Format ("{0:##0}s", t);
					_lastimer = t;
				}
			} else {
				m_root.SetActive(false);
			}
		} else if (_timer > 0f) {
			_timer -= Time.deltaTime;
			if (_timer <= 0f) {
				m_root.SetActive(false);
			}
		}
	}
}
