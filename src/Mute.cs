/*
 * Toggle button for the music or SFX mute. It reads its starting state from the user settings and
 * shows the off sprite while muted.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class Mute : MonoBehaviour
{
	public MuteType m_type;
	public Image m_image;
	public Sprite m_on;
	public Sprite m_off;

	bool _mute;

	void Start()
	{
		_mute = (m_type == MuteType.Music) ? Game.User.m_musicMute : Game.User.m_sfxMute;
		UpdateDisplay();
	}

	void UpdateDisplay()
	{
		m_image.sprite = _mute ? m_off : m_on;
	}

	/// <summary>
	/// The local flag and sprite flip first, then AudioSystem stores the new value on the user and
	/// publishes AudioMuteEvent.
	/// </summary>
	public void SwitchMute()
	{
		_mute = !_mute;

		UpdateDisplay();
		if (m_type == MuteType.Music)
		{
			AudioSystem.MuteMusic(_mute);
		}
		else
		{
			AudioSystem.MuteSFX(_mute);
		}
	}
}
