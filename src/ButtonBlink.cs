/*
 * Drives an Animator's Facebook and Blink booleans from the inspector flag and an enable state.
 * Both are resent on each OnEnable and each SetEnable call.
 */
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class ButtonBlink : MonoBehaviour
{
    public bool m_isFacebook;
    
    private bool _enable;

    void Awake()
    {
        _enable = true;
    }
    void OnEnable()
    {
        UpdateDisplay();
    }
    private void UpdateDisplay()
    {
        Animator animator = GetComponent<Animator>();
        if ( animator )
        {
            animator.SetBool( "Facebook", m_isFacebook );
            animator.SetBool( "Blink", _enable );
        }
    }
    /// <summary>
    /// Without an Animator the value is only stored, and it is applied on a later OnEnable.
    /// </summary>
    public void SetEnable( bool p_enable )
    {
        _enable = p_enable;
        UpdateDisplay();
    }
}
