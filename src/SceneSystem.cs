/*
 * Persistent screen fader: the first instance survives scene loads and, from Update, drives a
 * full-screen fade overlay and a separate flash overlay along one animation curve. StartFade arms
 * a fade lasting m_time seconds whose callback runs when it completes. StartFadeInOut chains a
 * fade Out, the transition callback and a fade In.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSystem : MonoBehaviour
{
	private static SceneSystem Instance = null;
	public AnimationCurve m_animationCurve;
	public float m_time;
	public GameObject m_root;
	public CanvasGroup m_canvasGroup;

	public GameObject m_rootFlash;
	public CanvasGroup m_canvasGroupFlash;
	private float _timeFlash;
	private float _currentFlashTime;

	private float _currentTime;
	private FadeMode _fade;
	private Action _onFadeFinish;

	private void Awake()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public static void FlashEffect(float p_timeFlash)
	{
		if (Instance != null) {
			Instance._timeFlash = p_timeFlash;
			Instance.m_rootFlash.SetActive (true);
			Instance._currentFlashTime = Instance._timeFlash;
		}
	}

	public static void Load(string p_sceneName)
	{
		StartFadeInOut(() => {
			PoolManager.ClearAll();	
			SceneManager.LoadScene(p_sceneName);
		});
	}

	public static void StartFadeInOut(Action p_onTransition)
	{
		// When the last fade was In, the callback waits until a fade Out finishes; otherwise it
		// runs at once and fades in.
		if (Instance._fade == FadeMode.In) {
			StartFade(FadeMode.Out, () => {
				p_onTransition.Invoke();
				StartFade(FadeMode.In);
			});
		} else {
			p_onTransition.Invoke();
			StartFade(FadeMode.In);
		}
	}

	public static void StartFade(FadeMode p_fade, Action p_onFadeFinish = null)
	{
		if (Instance != null) {
			Instance.m_root.SetActive(true);
			Instance._fade = p_fade;
			Instance._currentTime = Instance.m_time;
			Instance._onFadeFinish = p_onFadeFinish;
		}
	}

	private void Update()
	{
		if (_currentFlashTime > 0f) { 
			_currentFlashTime -= Time.smoothDeltaTime;
			if (_currentFlashTime < 0f) {
				_currentFlashTime = 0f;
			}

			// The flash splits its time in halves: the curve raises alpha, then the mirrored curve
			// lowers it. A 1 s flash with 0.75 s left is in the first half at phase 0.5.
			if (_currentFlashTime >= _timeFlash / 2f) {
				float phase = 1f - (_currentFlashTime - _timeFlash / 2f) / (_timeFlash / 2f);
				m_canvasGroupFlash.alpha = m_animationCurve.Evaluate (phase);
			} else {
				float phase = 1f - _currentFlashTime / (_timeFlash / 2f);
				m_canvasGroupFlash.alpha = 1f - m_animationCurve.Evaluate (phase);
				if (phase >= 1f) {
					m_rootFlash.SetActive (false);
				}
			}
		}

		if (_currentTime > 0f) { 
			_currentTime -= Time.smoothDeltaTime;
			if (_currentTime < 0f) {
				_currentTime = 0f;
			}
			// Phase runs from 0 to 1 as time drains, so m_time 0.5 with 0.1 left gives 0.8.
			float phase = 1f - _currentTime / m_time;
			if (_fade == FadeMode.In) {
				m_canvasGroup.alpha = 1f - m_animationCurve.Evaluate (phase);
			} else {
				m_canvasGroup.alpha = m_animationCurve.Evaluate (phase);
			}
			
			// Clamping to zero makes phase reach exactly 1 on the last frame, so the callback runs
			// once, and it may start the next fade.
			if (phase >= 1f) {
				if (_fade == FadeMode.In) {
					m_root.SetActive (false);
				}
				if (_onFadeFinish != null) {
					_onFadeFinish.Invoke ();
				}
			}
		}
	}
}
