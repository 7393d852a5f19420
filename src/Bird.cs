/*
 * Moves one flock bird. A flap request computes a steering offset from nearby birds and the
 * leader's position and is queued. Update fires each queued flap once its elapsed time reaches
 * m_delay, setting the rigidbody velocity. Until gravity is given, the bird instead bobs in place
 * on an idle curve. Physics runs only while the game is started and unpaused, and a bird that
 * falls below -10 publishes a KillEvent for itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandFlap
{
    /// <summary>
    /// Seconds since this flap was queued; compared with the owning bird's m_delay.
    /// </summary>
    public float m_current;
}

public class JoinEvent
{
    public Bird m_bird;
    public SkinSetting m_skin;

    public JoinEvent(Bird p_bird, SkinSetting p_skin)
    {
        m_bird = p_bird;
        m_skin = p_skin;
    }
}

public class Bird : MonoBehaviour
{
    public float m_delay;
    public Rigidbody2D m_rigidbody2D;
    public ParticleSystem m_particle;
    public SkinDisplay m_skinDisplay;
    float _orientation;
    Transform _transform;
    Vector3 _pos;
    float _gravityScale;
    Vector2 _velocity;
    Vector2 _flap;
    /// <summary>
    /// Queued flaps; every one that fires applies the latest _flap, not the value from when it was
    /// queued.
    /// </summary>
    List<CommandFlap> _commands;
    SkinSetting _skin;
    public SkinSetting Skin { get { return _skin; } }
    float _currentIdle;
    public AnimationCurve m_animationIdle;
    float _maxY = 0.5f;
    bool _defaultPosSet;
    float _defaultPos;

    private void Start()
    {
        _commands = new List<CommandFlap>();
        _transform = transform;
    }

    public void SetSkin(SkinSetting p_skin)
    {
        _skin = p_skin;
        if (m_skinDisplay != null)
        {
            m_skinDisplay.SetSkin(_skin);
        }
    }

    private void OnEnable()
    {
        // Null on the first enable, since OnEnable runs before Start; on later enables pending
        // flaps are dropped and motion is reset.
        if (_commands != null)
        {
            _commands.Clear();
        }
        _transform = transform;
        if (GameController.IsStarted)
        {
            _transform.SetParent(null);
        }
        _gravityScale = 0f;
        _flap = Vector2.zero;
        _velocity = Vector2.zero;
        m_rigidbody2D.gravityScale = 0f;
        m_rigidbody2D.velocity = Vector2.zero;
        _defaultPosSet = false;
        // A random idle phase keeps birds from bobbing in step.
        _currentIdle = Random.Range(0, 1f);
    }

    public void SetGravityScale(float p_gravityScale)
    {
        _gravityScale = p_gravityScale;
    }

    public void SetDelay(float p_delay)
    {
        m_delay = p_delay;
    }

    public void Flap(Vector2 p_flap)
    {
        if (_transform != null)
        {
            List<Bird> birds = GameplayController.Birds;
            Vector2 offset = Vector2.zero;
            for (int i = birds.Count - 1; i >= 0; i--)
            {
                Bird bird = birds[i];
                // Separation: each other non-leader bird within 1 unit pushes this one 0.25 away
                // on each axis, so a neighbor up and to the right adds (-0.25, -0.25).
                if (bird != null && bird != this && bird != GameplayController.BirdLeader && Vector2.Distance(bird.transform.position, _transform.position) < 1f)
                {
                    offset.x += -0.25f * Mathf.Sign(bird.transform.position.x - _transform.position.x);
                    offset.y += -0.25f * Mathf.Sign(bird.transform.position.y - _transform.position.y);
                }
            }

            // BirdCount / 3 is integer division: with 5 birds the catch-up threshold is 1.5 + 1 =
            // 2.5 units.
            if (Mathf.Abs(GameplayController.PlayerPosition.x - _transform.position.x) > 1.5f + (GameplayController.BirdCount / 3))
            {
                offset.x += 0.5f * Mathf.Sign(GameplayController.PlayerPosition.x - _transform.position.x);
            }

            if (Mathf.Abs(GameplayController.PlayerPosition.y - _transform.position.y) > 1.5f)
            {
                offset.y += 0.5f * Mathf.Sign(GameplayController.PlayerPosition.y - _transform.position.y);
            }

            // Horizontal steering is dropped if it would carry the bird to within 1 unit behind
            // the leader or past it.
            if (_transform.position.x + offset.x > GameplayController.PlayerPosition.x - 1)
            {
                offset.x = 0;
            }

            offset = Vector2.ClampMagnitude(offset, 2f);

            _commands.Add(new CommandFlap());
            _flap = p_flap + offset;
            m_particle.gameObject.SetActive(true);
            m_particle.Play();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!GameController.IsPaused && GameController.IsStarted)
        {
            m_rigidbody2D.simulated = true;
            // Iterates backwards because fired commands are removed during the loop.
            for (int i = _commands.Count - 1; i >= 0; i--)
            {
                CommandFlap command = _commands[i];
                command.m_current += Time.deltaTime;
                if (command.m_current >= m_delay)
                {
                    // A flap tilts the bird to 10 degrees, which decays at 10 degrees per second
                    // back to level.
                    _orientation = 10f;
                    m_rigidbody2D.velocity = _flap * GameplayController.CoefSpeed;
                    _commands.Remove(command);
                }
            }

            _velocity = m_rigidbody2D.velocity;
            // Fall speed is capped at 10 units per second; upward speed is effectively unbounded.
            _velocity.y = Mathf.Clamp(_velocity.y, -10f, 1000f);
            m_rigidbody2D.velocity = _velocity;
            m_rigidbody2D.gravityScale = _gravityScale * GameplayController.CoefGravity;

            m_rigidbody2D.MoveRotation(_orientation);
            _orientation = Mathf.Max(_orientation - Time.deltaTime * 10f, 0f);

            _pos = _transform.position;
            // Height is capped at 10, and falling below -10 counts as a death.
            _pos.y = Mathf.Min(10f, _pos.y);
            _transform.position = _pos;

            if (_pos.y < -10f)
            {
                NotificationSystem.Publish(new KillEvent(this));
            }

            // Zero gravity means not yet launched: the bird bobs around the height it had on its
            // first idle frame.
            if (_gravityScale <= 0)
            {
                if (!_defaultPosSet)
                {
                    _defaultPosSet = true;
                    _defaultPos = _transform.position.y;
                }
                float prevPos = _currentIdle;
                _currentIdle += Time.deltaTime;
                // The phase wraps from above 1 back into [0, 1) and picks a new amplitude between
                // 0.3 and 0.7; the wrap also replays the flap particles.
                if (_currentIdle > 1)
                {
                    _currentIdle--;
                    _maxY = Random.Range(0.3f, 0.7f);
                }
                _pos = _transform.position;
                _pos.y = _defaultPos + m_animationIdle.Evaluate(_currentIdle) * _maxY;
                _pos.x += Time.deltaTime * 0.2f * PlayerController.Instance.m_flapCoef.x * GameplayController.CoefSpeed;
                _transform.position = _pos;
                if (prevPos > _currentIdle)
                {
                    m_particle.gameObject.SetActive(true);
                    m_particle.Play();
                }
            }
        }
        else
        {
            m_rigidbody2D.simulated = false;
        }
    }
}
