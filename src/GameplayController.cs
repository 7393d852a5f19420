/*
 * Runs the flock during play. It moves a shared parent right at a speed set by curves over elapsed
 * game time and adds score per bird. It picks the rightmost bird as leader and gives followers
 * flap delays by their distance behind it. Flap input is fanned out to every bird. Join, kill,
 * start and pause events add or remove birds, end the game when none remain and drive the level
 * animation. Static accessors expose the flock to other scripts and fall back to defaults when no
 * instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class FlapEvent
{

}

public class GameplayController : MonoBehaviour
{
    public float m_gravityScale = 2f;
    public float m_speedMin = 1f;
    public float m_speedMax = 2f;
    public float m_maxDuration = 120f;
    public Animator m_branch;
    public BackgroundParallax m_parallax;
    public List<Bird> m_birds;
    public BackgroundParallax m_backgroundParallax;
    public PatternGenerator m_patternGenerator;
    public CameraFocus m_cameraFocus;
    public Transform m_background;
    static GameplayController Instance;
    public GameObject m_feedbackCapture;

    public static List<Bird> Birds
    {
        get
        {
            if (Instance != null)
            {
                return Instance.m_birds;
            }
            return null;
        }
    }

    public static int BirdCount
    {
        get
        {
            if (Instance != null)
            {
                return Instance.m_birds.Count;
            }
            return 1;
        }
    }

    Bird _leader;
    public static Bird BirdLeader
    {
        get
        {
            if (Instance != null)
            {
                return Instance._leader;
            }
            return null;
        }
    }

    Vector3 _playerPos;
    public static Vector3 PlayerPosition
    {
        get
        {
            if (Instance != null)
            {
                if (Instance._leader != null)
                {
                    // The last known leader position is cached, so it stays valid for a frame
                    // where no leader is set.
                    Instance._playerPos = Instance._leader.transform.position;
                }
                return Instance._playerPos;
            }
            return Vector3.zero;
        }
    }

    public Transform m_movePlayer;
    Vector3 _pos;
    Vector3 _backgroundPos;
    public GameObject m_feedbackDeath;

    public static float CoefGravity
    {
        get
        {
            if (Instance != null)
            {
                // Gravity is read off its curve at the current speed factor, not at time, so it
                // changes in step with speed.
                return Instance.m_coefGravity.Evaluate(CoefSpeed);
            }
            return 1;
        }
    }

    public static float CoefSpeed
    {
        get
        {
            if (Instance != null)
            {
                // Speed is read off its curve at the fraction of m_maxDuration elapsed: 60 seconds
                // of 120 evaluates the curve at 0.5.
                return Instance.m_coefSpeed.Evaluate(GameController.CurrentTime / Instance.m_maxDuration);
            }
            return 1;
        }
    }

    public AnimationCurve m_coefSpeed;
    public AnimationCurve m_coefGravity;
    public Animation m_level;
    Transform _audioListener;

    private void Start()
    {
        _audioListener = FindObjectOfType<AudioListener>().transform;
        UpdateLeader();
        Application.targetFrameRate = 60;
        NotificationSystem.Subscribe(this);
        Instance = this;
        // Birds in the scene at load take the selected skin and sleep until the game starts.
        for (int i = 0; i < Instance.m_birds.Count; i++)
        {
            Bird bird = Instance.m_birds[i];
            bird.SetSkin(GameController.Skin);
            bird.GetComponent<SkinDisplay>().SetSleep(true);
        }
    }

    private void Update()
    {
        if (GameController.IsStarted && !GameController.IsPaused && !GameController.IsGameOver)
        {
            _pos = m_movePlayer.position;
            // Flock birds are parented to m_movePlayer, so this one move carries them all forward;
            // their own flaps carry no x velocity.
            _pos.x += Time.deltaTime * PlayerController.Instance.m_flapCoef.x * CoefSpeed;
            m_movePlayer.position = _pos;
            // Score grows with time, speed and flock size: 3 birds at speed 1 for one second add
            // 3.
            GameController.IncrementScore(Time.deltaTime * CoefSpeed * m_birds.Count, false);
            if (_leader != null)
            {
                _backgroundPos = m_background.localPosition;
                _backgroundPos.x = Mathf.Lerp(_backgroundPos.x, _leader.transform.localPosition.x, Time.deltaTime);
                m_background.localPosition = _backgroundPos;
            }

            if (_audioListener != null)
            {
                _audioListener.position = PlayerPosition;
            }
        }
    }

    private void UpdateLeader()
    {
        _leader = null;
        // Runs backwards so destroyed birds can be removed in place; the leader is the live bird
        // with the largest x.
        for (int i = m_birds.Count - 1; i >= 0; i--)
        {
            Bird bird = m_birds[i];
            if (bird != null)
            {
                if (_leader == null || bird.transform.position.x > _leader.transform.position.x)
                {
                    _leader = bird;
                }
            }
            else
            {
                m_birds.RemoveAt(i);
            }
        }

        for (int i = 0; i < m_birds.Count; i++)
        {
            Bird bird = m_birds[i];
            if (bird != _leader)
            {
                // Followers flap later the farther behind they are: 2 units behind gives a 0.2
                // second delay.
                bird.SetDelay((_leader.transform.position.x - bird.transform.position.x) * 0.1f);
            }
        }

        _leader.SetDelay(0f);

        m_cameraFocus.SetTarget(_leader.transform);
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        // Only a start event with m_delay set launches the flock.
        if (p_event.m_delay)
        {
            if (m_branch != null)
            {
                m_branch.SetTrigger("Bounce");
            }
            m_level.Play();
            for (int i = 0; i < Instance.m_birds.Count; i++)
            {
                Bird bird = Instance.m_birds[i];
                JoinGroup join = bird.GetComponentInChildren<JoinGroup>();
                // Every bird listed at start needs a JoinGroup child, which is destroyed here
                // before the bird gains gravity and is moved under m_movePlayer.
                Destroy(join.gameObject);
                bird.SetGravityScale(m_gravityScale);
                bird.m_rigidbody2D.simulated = true;
                bird.transform.SetParent(m_movePlayer);
                bird.GetComponent<SkinDisplay>().SetSleep(false);
            }
        }
    }

    public void HandleEvent(PauseEvent p_event)
    {
        if (p_event.m_state == PauseState.Game)
        {
            // Pausing sets the level animation speed to 0 rather than stopping it, so resuming
            // continues from the same frame.
            m_level["Level"].speed = 1;
            m_level.Play();
        }
        else
        {
            m_level["Level"].speed = 0;
        }
    }

    public static void Flap(Vector2 p_flapCoef)
    {
        if (Instance != null && !GameController.IsPaused && !GameController.IsGameOver)
        {
            // Random.Range with ints excludes the upper bound, so this plays Flap1 or Flap2.
            AudioSystem.PlaySFX("Flap" + Random.Range(1, 3));
            for (int i = Instance.m_birds.Count - 1; i >= 0; i--)
            {
                Bird bird = Instance.m_birds[i];
                if (bird != null)
                {
                    // Horizontal flap force is zeroed; forward motion comes only from
                    // m_movePlayer.
                    p_flapCoef.x = 0;
                    bird.Flap(p_flapCoef);
                }
                else
                {
                    Instance.m_birds.RemoveAt(i);
                }
            }

            NotificationSystem.Publish(new FlapEvent());
        }
    }

    public static bool BirdContains(Bird p_bird)
    {
        bool result = false;
        if (Instance != null)
        {
            if (Instance.m_birds.Contains(p_bird))
            {
                result = true;
            }
        }
        return result;
    }

    public static bool BirdContains(int p_skin)
    {
        bool result = false;
        if (Instance != null)
        {
            for (int i = 0; i < Instance.m_birds.Count; i++)
            {
                // Every bird in the list must have a skin set, since its id is read here.
                if (Instance.m_birds[i].Skin.m_id == p_skin)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    public void HandleEvent(JoinEvent p_event)
    {
        if (p_event.m_bird != null && p_event.m_bird.m_rigidbody2D != null && p_event.m_bird.transform != null)
        {
            m_birds.Add(p_event.m_bird);
            p_event.m_bird.transform.SetParent(m_movePlayer);
            // The joining bird takes the leader's current velocity, and the leader is recomputed
            // since the new bird may be ahead of everyone.
            p_event.m_bird.m_rigidbody2D.velocity = _leader.m_rigidbody2D.velocity;
            p_event.m_bird.SetGravityScale(m_gravityScale);
            UpdateLeader();

            // The capture feedback shows the new flock size and follows the joined bird.
            GameObject capture = Instantiate(m_feedbackCapture, p_event.m_bird.transform.position, Quaternion.identity);
            capture.GetComponent<ScoreIncrementDisplay>().SetText("x" + m_birds.Count);
            capture.GetComponent<FollowTarget>().SetTarget(p_event.m_bird.transform);
        }
    }

    public void HandleEvent(KillEvent p_event)
    {
        // Sound, blood and removal apply only to flock members; the death effect and pool release
        // happen for any bird.
        if (m_birds.Contains(p_event.m_bird))
        {
            AudioSystem.PlaySFX("BirdHit");
            GameController.Blood(true);
            m_birds.Remove(p_event.m_bird);
        }
        GameObject death = Instantiate(m_feedbackDeath, p_event.m_bird.transform.position, Quaternion.identity);
        ParticleSystemRenderer renderer = death.GetComponent<ParticleSystemRenderer>();
        if (p_event.m_bird.m_skinDisplay != null && p_event.m_bird.m_skinDisplay.m_particles != null)
        {
            renderer.material = p_event.m_bird.m_skinDisplay.m_particles.material;
        }
        // The bird is removed before the leader is recomputed, so it cannot be picked again.
        if (m_birds.Count == 0)
        {
            GameController.GameOver();
        }
        else if (_leader == p_event.m_bird)
        {
            UpdateLeader();
        }
        // Released last, after its position and skin were read for the effect.
        PoolManager.ReleaseObject(p_event.m_bird.gameObject);
    }

    public void Restart()
    {
        PoolManager.ClearAll();
        SceneManager.LoadScene("SceneGame");
    }
}
