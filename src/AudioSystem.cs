/*
 * A persistent audio hub that owns the music and SFX sources. It keeps two mute layers: the user's
 * saved flags in Game.User, and a temporary _muteAll that is set while an ad is showing and
 * cleared when the ad completes. The SFX methods check both layers, and clearing _muteAll restores
 * music muting from the user flag. Most static methods do nothing until an instance has registered
 * itself.
 */
using UnityEngine;
using UnityEngine.Audio;
using Bloop;

public class AudioMuteEvent
{
}

public class AudioSystem : MonoBehaviour
{
	static AudioSystem _instance;
	public AudioSource m_music;
	public AudioSource m_sfx;
	public AudioMixerGroup m_mixer;

	bool _muteAll;
	string _currentMusic;

	/// <summary>
	/// A second AudioSystem neither persists nor subscribes, yet its Start still writes to the
	/// first instance's music source.
	/// </summary>
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			NotificationSystem.Subscribe(this);
       	}
	}

	void Start()
	{
		_instance.m_music.mute = Game.User.m_musicMute;
	}

	/// <summary>
	/// Pausing force-mutes the SFX source; resuming returns it to the user's saved SFX setting.
	/// </summary>
	public void HandleEvent(PauseEvent p_event)
	{
		if (p_event.m_state == PauseState.Pause)
		{
			_instance.m_sfx.mute = true;
		}
		else
		{
			_instance.m_sfx.mute = Game.User.m_sfxMute;
		}
	}

	/// <summary>
	/// Any completion result, including skipped or failed, lifts the ad mute.
	/// </summary>
	public void HandleEvent(VideoAdSkippableCompleteEvent p_event)
	{
		MuteAll(false);
	}

	public void HandleEvent(VideoAdCompleteEvent p_event)
	{
		MuteAll(false);
	}

	public void HandleEvent(VideoAdDisplayEvent p_event)
	{
		MuteAll(true);
	}

	public static void MuteAll(bool p_muteAll)
	{
		if (_instance != null)
		{
			_instance._muteAll = p_muteAll;
			if (p_muteAll)
			{
				_instance.m_music.mute = true;
			}
			else
			{
				_instance.m_music.mute = Game.User.m_musicMute;
			}
		}
	}

	/// <summary>
	/// Music mute is applied to the source at once. SFX mute is only saved in MuteSFX and then
	/// enforced by the checks in PlaySFX and by AudioEmitter.
	/// </summary>
	public static void MuteMusic(bool p_mute)
	{
		if (_instance != null)
		{
			Game.User.m_musicMute = p_mute;
			_instance.m_music.mute = p_mute;
			NotificationSystem.Publish(new AudioMuteEvent());
		}
	}

	public static void MuteSFX(bool p_mute)
	{
		Game.User.m_sfxMute = p_mute;
		NotificationSystem.Publish(new AudioMuteEvent());
	}

	public static void EnableMixer(bool p_enable)
	{
		if (_instance != null)
		{
			// Passing null sends the music straight to the default output, bypassing the mixer
			// group.
			_instance.m_music.outputAudioMixerGroup = p_enable ? _instance.m_mixer : null;
		}
	}

	public static void PlayMusic(string p_music)
	{
		if (_instance != null)
		{
			// Asking for the same key while it is playing does not restart it. A different key, or
			// music that has stopped, plays from the start. An unknown key leaves the current
			// music untouched.
			if (_instance._currentMusic != p_music || !_instance.m_music.isPlaying)
			{
				var clip = AudioDB.Get(p_music);
				if (clip != null)
				{
					_instance._currentMusic = p_music;
					_instance.m_music.clip = clip;
					_instance.m_music.Play();
				}
			}
        }
    }

	public static void StopMusic()
	{
		if (_instance != null)
		{
			_instance.m_music.Stop();
        }
    }

    public static void PlaySFX(string p_key)
    {
		if (_instance != null && !Game.User.m_sfxMute && !_instance._muteAll)
		{
            var clip = AudioDB.Get(p_key);
	        _instance.m_sfx.PlayOneShot(clip);
		}
    }

    public static void PlaySFX(string p_key, AudioSource p_source, bool p_override = false)
    {
		if (_instance != null && p_source != null && !string.IsNullOrEmpty(p_key) && !Game.User.m_sfxMute && !_instance._muteAll)
		{
			var clip = AudioDB.Get(p_key);
			// With override, the source is stopped first, which cuts off a loop or any earlier
			// one-shots.
			if (p_override)
			{
				p_source.Stop();
				p_source.PlayOneShot(clip);
			}
			else
			{
				p_source.PlayOneShot(clip);
			}
		}
	}

    public static void PlaySFXLoop(string p_key, AudioSource p_source)
    {
		if (_instance != null && p_source != null && !string.IsNullOrEmpty(p_key) && !Game.User.m_sfxMute && !_instance._muteAll)
		{
			var clip = AudioDB.Get(p_key);
			// The source's clip is replaced and loops until something calls Stop on it.
			p_source.loop = true;
			p_source.clip = clip;
			p_source.Play();
		}
    }
}
