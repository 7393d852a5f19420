/*
 * Shows the user's currency as formatted text. On each CurrencyUpdateEvent from NotificationSystem
 * it refreshes the text and replays the ScoreUp animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class CurrencyDisplay : MonoBehaviour
{
    public Animator m_animator;
    public Text m_text;
    /// <summary>
    /// When true, the text keeps its authored value until the first update event.
    /// </summary>
    public bool m_disableInit;

    void Start()
    {
        if ( m_disableInit == false )
        {
            UpdateDisplay();
        }
        NotificationSystem.Subscribe( this );
    }
    public void HandleEvent( CurrencyUpdateEvent p_event )
    {
        UpdateDisplay();
        m_animator.CrossFade( "ScoreUp", 0, -1, 0 );
    }
    private void UpdateDisplay()
    {
        m_text.text = Utils.FormatNumber( Game.User.m_currency );
    }
}
