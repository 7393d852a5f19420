/*
 * Draws a bird skin on whichever SpriteRenderers and UI Images are assigned, using five sprites
 * looked up in the skin atlas by skin id. It also runs a fading flash, a random squeak cycle and
 * particle tinting from the background. Squeak and UpdateDisplay index _sprites, so SetSkin must
 * have run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class SkinDisplay : MonoBehaviour, ISkinDisplay
{
	public Animator m_animator;

	/// <summary>
	/// Index order is 0 for the idle body, 1 for the squeak body, 2 for the sleep body, 3 for wing
	/// 1 and 4 for wing 2.
	/// </summary>
	List<Sprite> _sprites;
	Texture _particleTexture;
	public ParticleSystemRenderer m_particles;

	public SpriteRenderer m_spriteBody;
	public SpriteRenderer m_spriteWing1;
	public SpriteRenderer m_spriteWing2;

	public Image m_imageBody;
	public Image m_imageWing1;
	public Image m_imageWing2;

	SkinSetting _skin;
	public bool m_useSkinSelected;

	Color _color = Color.white;

	public AudioEmitter m_audio;
	float _cooldown;
	float _timeSqueak;
	bool _sleep;

	public bool m_eat;

	float _timeFlash;
	MaterialPropertyBlock _blockFlash;

	public SkinSetting Skin
	{
		get { return _skin; }
	}

	/// <summary>
	/// SetSkin is called in both Awake and Start; the second call does nothing unless the selected
	/// skin changed in between.
	/// </summary>
	void Awake()
	{
		_blockFlash = new MaterialPropertyBlock();
		if (m_useSkinSelected)
		{
			SetSkin(GameController.Skin);
		}
	}

	void Start()
	{
		if (m_useSkinSelected)
		{
			SetSkin(GameController.Skin);
		}

		if (m_eat)
		{
			SetEat(true);
		}
	}

	public void Flash()
	{
		// _timeFlash is set to 1 here, and Update counts it down to fade the flash over about one
		// second.
		_timeFlash = 1;
	}

	public void SetEat(bool p_eat)
	{
		m_eat = p_eat;

		if (m_animator != null)
		{
			m_animator.SetBool("eat", p_eat);
		}

		UpdateDisplay();
	}

	public void SetSleep(bool p_sleep)
	{
		_sleep = p_sleep;

		if (m_animator != null)
		{
			m_animator.SetBool("sleep", p_sleep);
		}

		UpdateDisplay();
		// Waking up squeaks straight away, which also shows the squeak body frame.
		if (!_sleep)
		{
			Squeak();
		}
	}

	public void SetSkin(SkinSetting p_skin)
	{
		// Skins are compared by reference, so assigning the same skin again reloads nothing. The
		// {0:00} format pads the id to two digits, so id 7 produces "particle_bird_07".
		if (_skin != p_skin)
		{
			_skin = p_skin;

			_particleTexture = Resources.Load<Texture>(string.Format("particle_bird_{0:00}", _skin.m_id));
			
			if (_sprites == null)
			{
				_sprites = new List<Sprite>();
			}
			else
			{
				_sprites.Clear();
			}

			_sprites.Add(Bloop.Game.Data.m_skinAtlas.GetSprite(string.Format("bird_sprite_{0:00}_body_01", _skin.m_id)));
			_sprites.Add(Bloop.Game.Data.m_skinAtlas.GetSprite(string.Format("bird_sprite_{0:00}_body_02", _skin.m_id)));
			_sprites.Add(Bloop.Game.Data.m_skinAtlas.GetSprite(string.Format("bird_sprite_{0:00}_body_03", _skin.m_id)));
			_sprites.Add(Bloop.Game.Data.m_skinAtlas.GetSprite(string.Format("bird_sprite_{0:00}_wing_01", _skin.m_id)));
			_sprites.Add(Bloop.Game.Data.m_skinAtlas.GetSprite(string.Format("bird_sprite_{0:00}_wing_02", _skin.m_id)));

			UpdateDisplay();
			ResetCooldownSqueak();

			if (m_audio != null)
			{
				// A skin without an audio key falls back to the "Bird" key.
				if (!string.IsNullOrEmpty(_skin.m_audioKey))
					m_audio.m_key = _skin.m_audioKey;
				else
					m_audio.m_key = "Bird";
			}
		}
	}

	void ResetCooldownSqueak()
	{
		if (m_eat)
		{
			// While eating, the bird squeaks every 0.5 to 1 seconds; otherwise it squeaks every 10
			// to 20 seconds.
			_cooldown = Random.Range(0.5f, 1f);
		}
		else
		{
			_cooldown = Random.Range(10f, 20f);
		}
	}

	public void SetActive(bool p_active)
	{
		gameObject.SetActive(p_active);
	}

	public void SetTintColor(Color p_color)
	{
		_color = p_color;
		UpdateDisplay();
	}

	public void Squeak()
	{
		if (m_audio != null)
		{
			m_audio.Trigger();
		}

		if (m_imageBody != null)
		{
			m_imageBody.sprite = _sprites[1];
		}

		if (m_spriteBody != null)
		{
			m_spriteBody.sprite = _sprites[1];
		}

		// The squeak frame is held for 1.5 s while eating and 0.15 s otherwise, before Update
		// restores the idle frame.
		_timeSqueak = (m_eat ? 1.5f : 0.15f);
	}

	void Update()
	{
		if (_timeFlash>0)
		{
			_timeFlash-=Time.deltaTime;
			if (m_spriteBody != null)
			{
				// Reading the block first keeps the renderer's other per-renderer properties.
				// _FlashAmount then falls linearly from 1 toward 0.
				m_spriteBody.GetPropertyBlock(_blockFlash);
				_blockFlash.SetFloat("_FlashAmount", _timeFlash);
				m_spriteBody.SetPropertyBlock(_blockFlash);
			}
			if (m_spriteWing1 != null)
			{
				m_spriteWing1.GetPropertyBlock(_blockFlash);
				_blockFlash.SetFloat("_FlashAmount", _timeFlash);
				m_spriteWing1.SetPropertyBlock(_blockFlash);
			}
			if (m_spriteWing2 != null)
			{
				m_spriteWing2.GetPropertyBlock(_blockFlash);
				_blockFlash.SetFloat("_FlashAmount", _timeFlash);
				m_spriteWing2.SetPropertyBlock(_blockFlash);
			}
		}

		if (!_sleep)
		{
			// The cooldown freezes while the game is paused, but the squeak frame timer below
			// keeps running.
			if (_cooldown > 0 && !GameController.IsPaused)
			{
				_cooldown -= Time.deltaTime;
				if (_cooldown <= 0)
				{
					Squeak();
				}
			}

			if (_timeSqueak > 0)
			{
				_timeSqueak -= Time.deltaTime;
				// When the squeak frame ends, the idle frame is restored and a new cooldown
				// starts. This closes the loop of cooldown, then Squeak, then frame hold, then
				// cooldown again.
				if (_timeSqueak <= 0)
				{
					if (m_imageBody != null)
					{
						m_imageBody.sprite = _sprites[0];
					}

					if (m_spriteBody != null)
					{
						m_spriteBody.sprite = _sprites[0];
					}

					ResetCooldownSqueak();
				}
			}
		}

		if (m_particles != null)
		{
			// The particle material follows the background's saturation and gradient on every
			// frame.
			m_particles.material.SetFloat("_EffectAmount", BackgroundParallax.SaturationObject);
			m_particles.material.color = BackgroundParallax.GradientObject;
		}
	}

	void UpdateDisplay()
	{
		if (m_particles != null)
		{
			m_particles.material.SetTexture("_MainTex", _particleTexture);
		}

		if (m_imageBody != null)
		{
			// Sleep shows frame 2 and awake shows frame 0. The tint color is applied only to the
			// Images; the SpriteRenderers keep their own color.
			m_imageBody.sprite = _sleep ? _sprites[2] : _sprites[0];
			m_imageBody.color = _color;
		}
		if (m_spriteBody != null)
		{
			m_spriteBody.sprite = _sleep ? _sprites[2] : _sprites[0]; 
		}

		if (m_imageWing1 != null)
		{
			m_imageWing1.sprite = _sprites[3];
			m_imageWing1.color = _color;
		}
		if (m_spriteWing1 != null)
		{
			m_spriteWing1.sprite = _sprites[3];
		}

		if (m_imageWing2 != null)
		{
			m_imageWing2.sprite = _sprites[4];
			m_imageWing2.color = _color;
		}
		if (m_spriteWing2 != null)
		{
			m_spriteWing2.sprite = _sprites[4];
		}
	}
}
