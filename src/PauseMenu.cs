/*
 * Pauses and resumes play. Pause blurs the screen, flags the game as paused and spawns the pause
 * menu prefab once. Resume removes the menu, freezes time and runs a three-step real-time
 * countdown before restoring timeScale and publishing PauseState.Game. The last instance to wake
 * is kept statically, so DisablePause can resume from elsewhere. The pause button shows only while
 * a started game is neither paused nor over.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
	private static PauseMenu Instance;

	public GameObject m_pauseButton;
	public Text m_resume;

	private int _count = 0;
	public GameObject m_pauseMenu;
	private GameObject _pauseMenu;

	public static void DisablePause()
	{
		if (Instance != null) {
			Instance.Resume ();
		}
	}

	public void Awake()
	{
		Instance = this;
		NotificationSystem.Subscribe(this);
	}
	
	public void HandleEvent(StartGameEvent p_event)
	{
		if (p_event.m_delay) {
			UpdateDisplay ();
		}
	}

	public void HandleEvent(GameOverEvent p_event)
	{
		UpdateDisplay ();
	}

	public void Start()
	{
		UpdateDisplay ();
	}

	private void UpdateDisplay()
	{
		if (m_pauseButton != null) {
			m_pauseButton.SetActive(GameController.IsStarted && !GameController.IsPaused && !GameController.IsGameOver);
		}
	}

	public void Pause()
	{
		// Ignored after game over or within the first second of play.
		if (!GameController.IsGameOver && GameController.CurrentTime > 1f) {
			AudioSystem.EnableMixer (true);
			BlurSystem.BlurScreen (BlurMode.Normal);
			// A pause during the resume countdown cancels it; Resume starts it again.
			StopAllCoroutines ();
			m_resume.text = string.Empty;
			// Undoes the countdown's frozen timeScale when a pause interrupts it.
			Time.timeScale = 1f;
			GameController.IsResuming = false;
			GameController.IsPaused = true;
			if (m_pauseMenu != null && _pauseMenu == null) {
				NotificationSystem.Publish (new PopupDisplayEvent());
				_pauseMenu = Instantiate<GameObject>(m_pauseMenu);
			}
			NotificationSystem.Publish (new PauseEvent(PauseState.Pause));
		}
	}

	public void Resume()
	{
		AudioSystem.EnableMixer (false);
		BlurSystem.BlurStop ();
		NotificationSystem.Publish (new PopupHideEvent());
		GameController.IsPaused = false;
		GameController.IsResuming = true;
		if (_pauseMenu != null) {
			Destroy (_pauseMenu);
		}
		// Time is frozen during the countdown, so the wait below uses realtimeSinceStartup rather
		// than scaled time.
		Time.timeScale = 0f;
		_count = 3;
		StartCoroutine (Resuming ());
		NotificationSystem.Publish (new PauseEvent(PauseState.Resuming));
	}

	/// <summary>
	/// Each pass shows the count, decrements it, waits one real second and starts itself again. At
	/// zero it clears the text and restores play, so a start of 3 shows 3, 2, 1 over three seconds.
	/// </summary>
	public IEnumerator Resuming()
	{
		if (_count == 0) {
			m_resume.text = string.Empty;
			Time.timeScale = 1f;
			GameController.IsResuming = false;
			NotificationSystem.Publish (new PauseEvent(PauseState.Game));
		} else {
			AudioSystem.PlaySFX ("TimerPause");
			m_resume.text = _count.ToString ();
			_count--;
			yield return StartCoroutine (WaitForRealTime (1f));
			StartCoroutine (Resuming ());
		}
	}

	public IEnumerator WaitForRealTime(float delay)
	{
		while(true) {
			float pauseEndTime = Time.realtimeSinceStartup + delay;
			while(Time.realtimeSinceStartup < pauseEndTime) {
				yield return 0;
			}
			break;
		}
	}

	public void OnDestroy()
	{
		// Restores normal time if the menu is destroyed while the countdown has frozen it.
		Time.timeScale = 1f;
	}
}
