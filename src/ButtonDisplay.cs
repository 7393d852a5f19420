/*
 * Shows a button as enabled or disabled by setting the Animator's Disable flag and swapping the
 * background for a normal or disabled sprite from UISystem.Settings, using the large pair when
 * m_large is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class ButtonDisplay : MonoBehaviour
{
    public Image m_background;
    public bool m_large;

    private Animator _animator;
    /// <summary>
    /// Defaults to false, so the button shows disabled until SetEnable(true) is called.
    /// </summary>
    private bool _enabled;
    
    public void SetEnable( bool p_enable )
    {
        _enabled = p_enable;
        UpdateDisplay();
    }
    void Start()
    {
        // Before Start the animator is null, so any earlier SetEnable only changed the sprite;
        // this call applies the flag too.
        _animator = GetComponent<Animator>();
        UpdateDisplay();
    }
    private void UpdateDisplay()
    {
        if ( _animator != null )
        {
            _animator.SetBool( "Disable", !_enabled );
        }
        if ( _enabled )
        {
            if ( m_background != null )
            {
                m_background.sprite = m_large ? UISystem.Settings.m_buttonLarge : UISystem.Settings.m_button;
            }
        }
        else
        {
            if ( m_background != null )
            {
                m_background.sprite = m_large ? UISystem.Settings.m_buttonLargeDisabled : UISystem.Settings.m_buttonDisabled;
            }
        }
    }
}
