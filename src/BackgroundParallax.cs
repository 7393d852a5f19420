/*
 * Drives a looping day–night and weather backdrop from one clock that advances only during active
 * play. Each LateUpdate maps that clock to a cycle fraction. It then recolors the sky, water,
 * cloud, object, sun/moon and star materials from gradients, moves the sun and moon on curves,
 * scrolls texture offsets and spawns clouds. Rain is on for one minute in every seven of the
 * clock, fading in and out and muting colors, with thunder flashes on a random cooldown. Static
 * properties expose the current tint, desaturation and rain state through the last instance to
 * wake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundParallax : MonoBehaviour
{
    public Gradient m_gradientTop;
    public Gradient m_gradientMid;
    public Gradient m_gradientBot;
    public Material m_backgroundTop;
    public Material m_backgroundBot;
    public Gradient m_gradientCloud;
    public Gradient m_gradientWater;
    public Gradient m_gradientObject;
    public Material m_water;
    public Material m_cloud;
    public Material m_object;
    public Material m_sunMoon;
    public Material m_stars;
    public Animation m_thunder;

    public Transform m_sun;
    public AnimationCurve m_sunCurve;
    Vector3 _sunPos;
    public Color m_transparent;
    public Transform m_moon;
    public AnimationCurve m_moonCurve;
    Vector3 _moonPos;

    float _currentTime;
    public float m_maxTime;
    public List<Material> m_materials;
    public List<Vector2> m_coefs;
    /// <summary>
    /// Running texture offsets, one per entry of m_materials, seeded in Awake from each material's
    /// starting offset and advanced in LateUpdate; m_coefs must have at least as many entries as
    /// m_materials.
    /// </summary>
    List<Vector2> _offsets;
    /// <summary>
    /// Position in the day cycle, in [0, 1): _currentTime / m_maxTime wrapped, so with m_maxTime
    /// 120 and 150 seconds elapsed it is 0.25.
    /// </summary>
    float _percent;

    public GameObject m_cloudObject;
    public Transform m_cloudRoot;
    public float m_spawnCloud;
    float _currentSpawnCloud;

    public ParticleSystem m_starParticles;
    public AnimationCurve m_starCurve;

    public List<ParticleSystem> m_rainParticles;
    public AudioSource m_audioSource;
    public Color m_waterRain;
    public Color m_cloudRain;
    public Color m_starsColor;

    static BackgroundParallax Instance;

    public static Color GradientObject
    {
        get
        {
            Color color = Color.white;
            if (Instance != null)
            {
                // Same tint that LateUpdate gives m_object. A strike sets _thunder to 0.3, so
                // _thunder * 4 is 1.2 and Lerp clamps it to full black until _thunder drops to
                // 0.25, then the tint fades back over the next quarter second.
                color = Color.Lerp(Instance.m_gradientObject.Evaluate(Instance._percent), Color.black, Instance._thunder * 4);
            }
            return color;
        }
    }

    public static float SaturationObject
    {
        get
        {
            float value = 0;
            if (Instance != null)
            {
                // Ranges from 0 when dry to 0.5 in full rain, matching the _EffectAmount set on
                // m_object.
                value = Instance._currentRain / 2;
            }
            return value;
        }
    }

    public static bool Raining
    {
        get
        {
            if (Instance != null)
            {
                return Instance._rain == RainState.Enable;
            }
            return false;
        }
    }

    RainState _rain;
    /// <summary>
    /// _currentRain is the rain blend from 0 to 1; _thunder is a decaying flash timer and
    /// _cooldownThunder the seconds until the next strike.
    /// </summary>
    float _currentRain;
    float _desaturate;
    float _thunder;
    float _cooldownThunder;
    float _h, _s, _v;

    private void Awake()
    {
        _currentTime = 30 + Bloop.Game.User.m_playTime;
        Instance = this;
        _offsets = new List<Vector2>();
        for (int i = 0; i < m_materials.Count; i++)
        {
            Material material = m_materials[i];
            _offsets.Add(material.mainTextureOffset);
        }

        for (int i = 0; i < 10; i++)
        {
            GenerateCloud(true);
        }

        // Rain is decided from the clock: 400 seconds gives 6.67 minutes, and 6.67 mod 7 truncates
        // to 6, so it rains; at 420 seconds the value is 0 and it stops.
        bool value = (int)((_currentTime / 60) % 7f) == 6;
        Rain(value ? RainState.Enable : RainState.Disable);
        // Starts the blend already at its end value so a scene loaded during rain does not fade
        // in.
        _currentRain = _rain == RainState.Enable ? 1 : 0;
        UpdateRain();
    }

    private void GenerateCloud(bool p_init = false)
    {
        float positionX = Random.Range(-10f, 10f);
        float positionY = Random.Range(-5f, 10f);
        if (!p_init)
        {
            positionX = Random.Range(15f, 25f);
        }
        float scale = Random.Range(0.5f, 2f);
        GameObject cloud = PoolManager.SpawnObject(m_cloudObject, m_cloudRoot.transform.position + new Vector3(positionX, positionY, 15f), Quaternion.identity);
        cloud.transform.SetParent(m_cloudRoot);
        cloud.transform.localScale = Vector3.one * scale;
    }

    private void OnDestroy()
    {
        // m_object is recolored in place every frame; this puts it back to white with no effect so
        // it is not left tinted.
        m_object.SetColor("_Color", Color.white);
        m_object.SetFloat("_EffectAmount", 0);
    }

    void Rain(RainState p_newState)
    {
        // State changes, and the thunder cooldown reset, happen only on a real transition or
        // whenever the current state is Random; calling this every frame with the same value does
        // nothing.
        if (_rain == RainState.Random || _rain != p_newState)
        {
            _cooldownThunder = Random.Range(10f, 20f);
            _rain = p_newState;
            if (_rain == RainState.Enable)
            {
                AudioSystem.PlaySFXLoop("Rain", m_audioSource);
            }
            else
            {
                m_audioSource.Stop();
            }
        }
    }

    void UpdateRain()
    {
        for (int i = 0; i < m_rainParticles.Count; i++)
        {
            // Rain particles play only once the blend reaches 1 and pause at any lower value, so
            // they are absent during the fade.
            if (_currentRain >= 1 && !m_rainParticles[i].isPlaying)
            {
                m_rainParticles[i].Play();
            }
            else if (_currentRain < 1 && !m_rainParticles[i].isPaused)
            {
                m_rainParticles[i].Pause();
            }
        }
    }


    public void LateUpdate()
    {
        // Only the clock and cloud spawning freeze outside active play; the colors and rain below
        // still refresh every frame.
        if (GameController.IsStarted && !GameController.IsGameOver && !GameController.IsPaused && !GameController.IsResuming)
        {
            _currentSpawnCloud += Time.deltaTime * GameplayController.CoefSpeed;
            _currentTime += Time.deltaTime;
            if (_currentSpawnCloud >= m_spawnCloud)
            {
                _currentSpawnCloud = 0;
                GenerateCloud();
            }
        }

        bool value = (int)((_currentTime / 60) % 7f) == 6;
        Rain(value ? RainState.Enable : RainState.Disable);
        if (_rain == RainState.Enable)
        {
            _cooldownThunder -= Time.deltaTime;
            if (_cooldownThunder < 0)
            {
                AudioSystem.PlaySFX("Thunder");
                _thunder = 0.3f;
                m_thunder.Play();
                _cooldownThunder = Random.Range(10f, 20f);
            }
            // At 0.3 per second the blend takes about 3.3 seconds to go from dry to full rain, and
            // the same to clear.
            _currentRain = Mathf.Clamp01(_currentRain + Time.deltaTime * 0.3f);
        }
        else
        {
            _currentRain = Mathf.Clamp01(_currentRain - Time.deltaTime * 0.3f);
        }

        if (_thunder > 0)
        {
            _thunder -= Time.deltaTime;
        }

        m_audioSource.volume = _currentRain;

        _percent = Mathf.Repeat(_currentTime / m_maxTime, 1);

        UpdateRain();

        for (int i = 0; i < m_materials.Count; i++)
        {
            Material material = m_materials[i];
            Vector2 coef = m_coefs[i];
            Vector2 offset = _offsets[i];
            // Each layer scrolls opposite its coefficient, scaled by game speed: coef.x 0.1 at
            // speed 1 moves the offset by -0.1 per second.
            offset.x += GameplayController.CoefSpeed * Time.deltaTime * -coef.x;
            offset.y += GameplayController.CoefSpeed * Time.deltaTime * -coef.y;
            _offsets[i] = offset;
            material.SetTextureOffset("_MainTex", offset);
        }

        // At full rain, water and cloud take only 30% of their gradient color and 70% of their
        // rain color.
        _desaturate = Mathf.Lerp(1, 0.3f, _currentRain);

        m_object.SetColor("_Color", Color.Lerp(m_gradientObject.Evaluate(_percent), Color.black, _thunder * 4));
        m_water.SetColor("_Color", Color.Lerp(m_waterRain, m_gradientWater.Evaluate(_percent), _desaturate));
        m_cloud.SetColor("_Color", Color.Lerp(m_cloudRain, m_gradientCloud.Evaluate(_percent), _desaturate));
        m_object.SetFloat("_EffectAmount", _currentRain / 2);
        m_sunMoon.SetColor("_Color", Color.Lerp(Color.white, m_transparent, _currentRain));
        m_stars.SetColor("_Color", Color.Lerp(m_starsColor, Color.clear, _currentRain));

        Color.RGBToHSV(m_gradientTop.Evaluate(_percent), out _h, out _s, out _v);
        _s = Mathf.Lerp(_s, 0.25f, _currentRain);
        Color top = Color.HSVToRGB(_h, _s, _v);

        Color.RGBToHSV(m_gradientMid.Evaluate(_percent), out _h, out _s, out _v);
        _s = Mathf.Lerp(_s, 0.25f, _currentRain);
        Color mid = Color.HSVToRGB(_h, _s, _v);

        Color.RGBToHSV(m_gradientBot.Evaluate(_percent), out _h, out _s, out _v);
        _s = Mathf.Lerp(_s, 0.25f, _currentRain);
        Color bot = Color.HSVToRGB(_h, _s, _v);

        m_backgroundTop.SetColor("_BottomColor", mid);
        m_backgroundTop.SetColor("_TopColor", top);
        m_backgroundBot.SetColor("_BottomColor", bot);
        m_backgroundBot.SetColor("_TopColor", mid);

        _sunPos = m_sun.localPosition;
        _sunPos.y = m_sunCurve.Evaluate(_percent);
        m_sun.localPosition = _sunPos;

        _moonPos = m_moon.localPosition;
        _moonPos.y = m_moonCurve.Evaluate(_percent);
        m_moon.localPosition = _moonPos;

        // The emitting checks keep Play and Stop from being called again each frame while the
        // curve stays on one side of zero.
        if (m_starParticles.isEmitting && m_starCurve.Evaluate(_percent) <= 0)
        {
            m_starParticles.Stop();
        }
        else if (!m_starParticles.isEmitting && m_starCurve.Evaluate(_percent) > 0)
        {
            m_starParticles.Play();
        }
    }
}
