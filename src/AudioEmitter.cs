/*
 * Plays a keyed sound, either through its own AudioSource or through the shared SFX source when
 * none is assigned. Playback can use a random pitch and can loop. Looping sources pause and resume
 * when an AudioMuteEvent reports a change to the SFX mute setting.
 */
using UnityEngine;

public class AudioEmitter : MonoBehaviour
{
	public AudioSource m_audioSource;
	public string m_key;
	public bool m_playOnAwake;
	public bool m_playOnLoop;
	public bool m_randomPitch;
	public float m_minPitch;
	public float m_maxPitch;

	/// <summary>
	/// It subscribes only when it has its own source, because the mute handler acts only on that
	/// source.
	/// </summary>
	public void Start()
	{
		if (m_audioSource != null)
		{
			NotificationSystem.Subscribe(this);
		}
	}

	/// <summary>
	/// Because this runs in OnEnable, a play-on-awake emitter sounds again every time it is
	/// re-enabled.
	/// </summary>
	public void OnEnable()
	{
		if (m_playOnAwake)
		{
			Trigger();
		}
	}

	public void Trigger()
	{
		if (m_audioSource != null)
		{
			if (m_randomPitch)
			{
				// The pitch is set on the source before playing, so it also applies to any later
				// plays until changed.
				m_audioSource.pitch = Random.Range(m_minPitch, m_maxPitch);
			}

			if (m_playOnLoop)
			{
				AudioSystem.PlaySFXLoop(m_key, m_audioSource);
			}
			else
			{
				AudioSystem.PlaySFX(m_key, m_audioSource);
            }
		}
		else
		{
			AudioSystem.PlaySFX(m_key);
		}
	}

	public void TriggerSFX(string p_key)
	{
		if (m_audioSource != null)
		{
			// The override flag makes AudioSystem stop this source first, which cuts off any loop
			// or earlier one-shot.
			AudioSystem.PlaySFX(p_key, m_audioSource, true);
		}
		else
		{
			AudioSystem.PlaySFX(p_key);
		}
	}

	/// <summary>
	/// Only looping sources are paused or resumed; one-shots already playing run to their end.
	/// </summary>
	public void HandleEvent(AudioMuteEvent p_event)
	{
		if (m_audioSource != null && m_audioSource.loop)
		{
			if (Bloop.Game.User.m_sfxMute)
			{
				m_audioSource.Pause();
			}
			else
			{
				m_audioSource.UnPause();
            }
		}
	}
}
