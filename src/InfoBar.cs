/*
 * Shows the current mission on a sliding bar. DisplayMission loads the mission into the display,
 * snaps the bar 128 units up and sets targets to slide down and fade in. For p_time seconds Update
 * eases position and alpha toward those targets. When the timer runs out it is re-armed to 3
 * seconds with hidden targets (y 128, alpha 0), so the bar keeps easing out until the next
 * DisplayMission call.
 */
using Bloop;
using UnityEngine;

public class InfoBar : MonoBehaviour
{
    /// <summary>
    /// Set in Start; before that, DisplayMission does nothing.
    /// </summary>
    private static InfoBar Instance;

    public MissionDataDisplay m_missionDisplay;
    public CanvasGroup m_canvasGroup;
    private float _alphaTarget;
    private float _yTarget;

    private float _time;
    private RectTransform _transform;
    private Vector2 _pos;

    private void Start()
    {
        Instance = this;
        _transform = GetComponent<RectTransform>();
    }

    public static void DisplayMission(float p_time = 2f)
    {
        if (Instance != null)
        {
            Instance.m_missionDisplay.SetMission(Game.User.MissionCurrent);

            // Snapping to y 128 first makes every call slide in from the same offset, even if the
            // bar is already visible.
            Instance._pos = Instance._transform.anchoredPosition;
            Instance._pos.y = 128f;
            Instance._transform.anchoredPosition = Instance._pos;

            Instance._time = p_time;
            Instance._yTarget = 0f;
            Instance._alphaTarget = 1f;
        }
    }

    private void Update()
    {
        if (_time > 0f)
        {
            _pos = _transform.anchoredPosition;
            // Each frame closes 5·deltaTime of the remaining gap; at 60 fps that is about 8%, so
            // 128 → about 117.3 after one frame.
            _pos.y = Mathf.Lerp(_pos.y, _yTarget, 5f * Time.deltaTime);
            _transform.anchoredPosition = _pos;

            m_canvasGroup.alpha = Mathf.Lerp(m_canvasGroup.alpha, _alphaTarget, 5f * Time.deltaTime);

            _time -= Time.deltaTime;
            // Switches to the hide phase instead of stopping, so Update keeps running with _time
            // above zero.
            if (_time <= 0f)
            {
                _time = 3f;
                _yTarget = 128f;
                _alphaTarget = 0f;
            }
        }
    }
}
