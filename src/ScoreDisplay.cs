/*
 * Shows GameController.Score in a Text, refreshing on ScoreUpdateEvent or, with m_autoUpdate, by
 * polling each frame. Each refresh replays the score animation and updates the new-record badge.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class ScoreDisplay : MonoBehaviour
{
    #region Variables
    // Properties
    public Animator m_animator;
    public Text m_text;
    public GameObject m_newRecord;
    public bool m_autoUpdate;
    /// <summary>
    /// Last score seen by polling; starting at 0 means the first nonzero score triggers a refresh.
    /// </summary>
    private int _previousScore;
    #endregion

    #region Unity Functions
    private void Start()
    {
        NotificationSystem.Subscribe(this);
        m_text.text = GameController.Score.ToString();
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_autoUpdate)
        {
            if (_previousScore != GameController.Score)
            {
                _previousScore = GameController.Score;
                UpdateDisplay();
            }
        }
    }
    #endregion

    #region Public Functions
    public void HandleEvent(ScoreUpdateEvent p_event)
    {
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        if (m_animator != null)
        {
            m_animator.CrossFade("Score Up", 0.0f);
        }

        if (m_newRecord != null)
        {
            // Needs a score above the previous best and m_gameCounter above 1, so the badge stays
            // hidden during the first game.
            m_newRecord.SetActive(GameController.Score > GameController.PreviousBestScore && Bloop.Game.User.m_gameCounter > 1);
        }
        m_text.text = GameController.Score.ToString();
    }
    #endregion
}
