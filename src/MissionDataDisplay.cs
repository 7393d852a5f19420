/*
 * Renders one mission's title, description, reward text and progress bar, skipping any UI element
 * left unassigned. SetMission rebuilds the display only when the mission or its progression has
 * changed. In animated mode the display starts from the previous progression. Update then waits
 * one second and counts up to the current progression while playing a looping sound, and finally
 * publishes MissionAnimationEndEvent and leaves animated mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionDataDisplay : MonoBehaviour
{
	public Text m_title;
	public Text m_text;
	public GameObject m_check;
	public Text m_textReward;
	public Text m_progressText;
	public Slider m_progressBar;
	public GameObject m_progressFill;
	public GameObject m_progressCompleted;
	public GameObject m_glow;

	private Mission _mission;
	private float _currentProgress = -1f;

	public bool m_animated;
	private float _currentDelay;
	public AudioSource m_audioSource;

	public void SetMission(Mission p_mission)
	{
		// _currentProgress starts at -1, so the first call with any mission refreshes. Later calls
		// refresh only for a different mission or a moved progression.
		if (_mission != p_mission || (p_mission != null && p_mission.m_progression != _currentProgress)) {
			_currentDelay = 1f;
			_mission = p_mission;
			if (m_animated) {
				// In animated mode the bar starts from the progression recorded before the game,
				// and Update counts it up from there.
				_currentProgress = _mission.m_progressionPrevious;
			} else {
				_currentProgress = _mission.m_progression;
			}
			UpdateDisplay();
			_mission.m_new = false;
		}
	}

	private void UpdateDisplay()
	{
		if (_mission != null) {
			if (m_textReward != null) {
				m_textReward.text = LanguageManager.GetStringForKey("mission.claim").Replace("[X]", _mission.m_number.ToString());
			}
			if (m_glow != null) {
				m_glow.SetActive(_currentProgress >= _mission.GoalValue && !m_animated);
			}
			if (m_progressFill != null) {
				m_progressFill.SetActive(_currentProgress > 0f);
			}
			if (m_progressCompleted != null) {
				m_progressCompleted.SetActive(_currentProgress >= _mission.GoalValue);
			}
			if (m_progressBar != null) {
				// The 0.1 floor keeps a sliver of the bar visible at zero progress; 3 of a goal of
				// 10 gives 0.3.
				m_progressBar.value = Mathf.Max (0.1f, _currentProgress / _mission.GoalValue);
			}
			if (m_progressText != null) {
				m_progressText.text = ((int)_currentProgress).ToString () + "/" + _mission.GoalValue.ToString ();
			}
			if (m_text != null) {
				m_text.text = _mission.Description;
			}
			if (m_title != null) {
				m_title.text = _mission.Title;
			}
		}
	}

	private void Update()
	{
		if (_mission != null && m_animated) {
			if (_currentDelay > 0f) {
				_currentDelay -= Time.deltaTime;
			} else {
				if (_currentProgress < _mission.m_progression) {
					// The rate is GoalValue per 1.5 seconds, so a full bar always takes 1.5 s; a
					// goal of 30 adds 20 per second.
					_currentProgress += Time.deltaTime * _mission.GoalValue / 1.5f;
					if (m_audioSource != null && !m_audioSource.isPlaying) {
						AudioSystem.PlaySFXLoop ("Progress", m_audioSource);
					}
				} else {
					if (m_audioSource != null) {
						m_audioSource.Stop ();
						if (_currentProgress >= _mission.GoalValue) {
							AudioSystem.PlaySFX ("Complete");
						}
					}
					NotificationSystem.Publish (new MissionAnimationEndEvent ());
					// Snaps to the exact value, because the count-up can overshoot by up to one
					// frame's step.
					_currentProgress = _mission.m_progression;
					m_animated = false;
				}
				UpdateDisplay ();
			}
		}
	}
}
