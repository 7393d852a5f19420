using Bloop;
using UnityEngine;

/// <summary>
/// The minigame's hook: swings along the top of the screen until a dive is triggered, dives
/// straight down on MinigameTriggerEvent, catches the first uncaught skin of MinigameSystem.Skins
/// that it reaches (or the new-skin slot below them), reels back up carrying it and publishes
/// MinigameEndEvent at the top, with or without a catch.
/// </summary>
public class MinigameHook : MonoBehaviour
{
    public SpriteRenderer m_sprite;
    public Transform m_newSkinRoot;

    public float m_swingSpeed = 5f;
    // The swing stays this far inside the screen's sides.
    public float m_swingMargin = 3f;
    public float m_diveSpeed = 24f;
    public float m_reelSpeed = 16f;
    // A skin (or the new-skin slot) is reached when it is this close on both axes.
    public float m_reach = 1.5f;

    private bool _diving;
    private bool _reeling;
    private float _top;
    private float _coef = 1f;
    private Bounds _bounds;
    private Transform _carried;

    private void Start()
    {
        _top = transform.position.y;
        _bounds = Camera.main.OrthographicBounds();
        NotificationSystem.Subscribe(this);
        UpdateSprite();
    }

    public void HandleEvent(MinigameTriggerEvent p_event)
    {
        if (!_diving && !_reeling)
        {
            _diving = true;
            _carried = null;
        }
    }

    private void Update()
    {
        Vector3 pos = transform.position;
        if (_diving)
        {
            pos.y -= m_diveSpeed * Time.deltaTime;
            transform.position = pos;

            AbsMinigameSkin skin = Reached(pos);
            if (skin != null)
            {
                _carried = skin.m_transform;
                Reel();
                NotificationSystem.Publish(new MinigameCatchSkinEvent(skin, transform));
            }
            else if (pos.y <= m_newSkinRoot.position.y)
            {
                // The bottom: the new-skin slot is caught only when the hook comes down onto it.
                bool newSkin = Mathf.Abs(pos.x - m_newSkinRoot.position.x) < m_reach;
                Reel();
                if (newSkin)
                {
                    _carried = m_newSkinRoot;
                    NotificationSystem.Publish(new MinigameCatchSkinEvent(null, transform));
                }
            }
        }
        else if (_reeling)
        {
            pos.y = Mathf.Min(_top, pos.y + m_reelSpeed * Time.deltaTime);
            transform.position = pos;
            if (pos.y >= _top)
            {
                _reeling = false;
                NotificationSystem.Publish(new MinigameEndEvent());
            }
        }
        else if (!MinigameSystem.Triggered)
        {
            // Swings between the sides, turning like the skins do.
            pos.x += _coef * m_swingSpeed * Time.deltaTime;
            transform.position = pos;
            if ((pos.x >= _bounds.extents.x - m_swingMargin && _coef > 0f) || (pos.x <= -_bounds.extents.x + m_swingMargin && _coef < 0f))
            {
                _coef *= -1f;
            }
        }
        UpdateSprite();
    }

    private void LateUpdate()
    {
        // The caught skin hangs on the hook until the round resets and removes it.
        if (_carried != null)
        {
            _carried.position = transform.position;
        }
    }

    private AbsMinigameSkin Reached(Vector3 p_pos)
    {
        if (MinigameSystem.Skins != null)
        {
            foreach (AbsMinigameSkin skin in MinigameSystem.Skins)
            {
                if (skin != null && !skin.m_catched)
                {
                    Vector3 delta = skin.m_transform.position - p_pos;
                    if (Mathf.Abs(delta.x) < m_reach && Mathf.Abs(delta.y) < m_reach)
                    {
                        return skin;
                    }
                }
            }
        }
        return null;
    }

    private void Reel()
    {
        _diving = false;
        _reeling = true;
    }

    // Down (and waiting): the open hook; up: the closed one; each in its free-retry look while FreeRetry.
    private void UpdateSprite()
    {
        if (m_sprite != null)
        {
            if (_reeling)
            {
                m_sprite.sprite = MinigameSystem.FreeRetry ? Game.Data.m_spriteMinigameEndFreeRetry : Game.Data.m_spriteMinigameEnd;
            }
            else
            {
                m_sprite.sprite = MinigameSystem.FreeRetry ? Game.Data.m_spriteMinigameFreeRetry : Game.Data.m_spriteMinigame;
            }
        }
    }
}
