/*
 * Drives one catchable skin in the minigame. SetSetting shows the skin, and Catch marks it caught,
 * plays feedback and refreshes the marker. UpdateNew keeps a "new" marker object following m_root
 * only while the skin is neither caught nor owned by the user. When m_move is set, Start places
 * the skin at a random x with a random direction and speed. Update then walks it sideways and
 * bounces it at the camera edges. The flip also mirrors the sprite through localScale.x.
 */
using System.Collections.Generic;
using Bloop;
using UnityEngine;

public class MinigameSkin : AbsMinigameSkin
{
    public GameObject m_new;
    public Transform m_root;
    public Animator m_animator;
    public SkinDisplay m_skinDisplay;
    public SpriteRenderer m_shadow;
    public List<ParticleSystem> m_particles;

    private GameObject _new;
    /// <summary>
    /// Horizontal direction, +1 or -1; it is also written into localScale.x to mirror the sprite.
    /// </summary>
    private float _coef;
    private float _speed;
    private bool _snapped;
    private Vector3 _pos;
    private Vector3 _scale;
    private Bounds _bounds;

    public bool m_move;

    public float Speed { get { return _speed; } }

    public override void Catch(Transform p_hook)
    {
        m_catched = true;
        m_skinDisplay.Squeak();
        m_skinDisplay.Flash();
        UpdateNew();
    }

    public override void SetSetting(SkinSetting p_setting)
    {
        m_setting = p_setting;
        m_skinDisplay.SetSkin(m_setting);
        UpdateNew();
    }

    public override void Reset()
    {
        // Each reset slows the skin by 4 units per second; for example 18 becomes 14.
        _speed -= 4f;
    }

    private void UpdateNew()
    {
        // Both a marker prefab and a setting are needed; without a setting there is no id to check
        // against owned skins.
        if (m_new != null && m_setting != null)
        {
            if (!m_catched && !Game.User.m_skins.Contains(m_setting.m_id))
            {
                // The null check keeps repeated calls from spawning duplicate markers.
                if (_new == null)
                {
                    _new = Instantiate(m_new);
                    _new.GetComponent<FollowTarget>().SetTarget(m_root);
                }
            }
            else
            {
                // Catching the skin, or the user owning it, removes the marker.
                if (_new != null) {Destroy(_new);}
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        _bounds = UnityEngine.Camera.main.OrthographicBounds();

        NotificationSystem.Subscribe(this);

        if (m_move)
        {
            // Keeps a 1-unit margin from each edge and treats ±extents.x as the edges, so the
            // range is centred on x = 0.
            m_transform.position = new Vector3(Random.Range(-_bounds.extents.x + 1f, _bounds.extents.x - 1f), m_transform.position.y, m_transform.position.z);
            // The integer overload excludes the maximum, so the result is 0 or 1, an even chance
            // of each direction.
            if (Random.Range(0, 2) > 0)
            {
                _coef = -1f;
                _scale = m_transform.localScale;
                _scale.x = -1f;
                m_transform.localScale = _scale;
            }
            else
            {
                _coef = 1f;
            }
            // Float overload: any speed from 16 to 20.
            _speed = Random.Range(MinigameSystem.MinigameItemSpeedMin, MinigameSystem.MinigameItemSpeedMax);
        }
        UpdateNew();
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_move)
        {
            _pos = m_transform.position;
            _pos.x += _coef * Time.deltaTime * _speed;
            m_transform.position = _pos;

            // Each side's test also checks the direction, so a skin already past the edge flips
            // only once instead of every frame.
            if ((m_transform.position.x >= _bounds.extents.x - 1f && _coef > 0f) || (m_transform.position.x <= -_bounds.extents.x + 1f && _coef < 0f))
            {
                _coef *= -1f;
                _scale = m_transform.localScale;
                // Setting x to ±1 overwrites any other prefab x-scale.
                _scale.x = _coef;
                m_transform.localScale = _scale;
            }
        }
    }
}
