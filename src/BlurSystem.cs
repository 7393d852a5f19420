/*
 * A scene object stores itself as the static instance when it wakes, and the static calls switch
 * its blur object on or off.
 */
using UnityEngine;

/// <summary>
/// Shows and hides the scene's blur layer behind popups.
/// </summary>
public class BlurSystem : MonoBehaviour
{
    public GameObject m_blur;
    private static BlurSystem _instance;

    private void Awake()
    {
        // The last BlurSystem to wake replaces any earlier one as the target.
        _instance = this;
    }

    public static void BlurScreen(BlurMode p_mode)
    {
        // Before any BlurSystem wakes, or without m_blur, nothing happens.
        if (_instance != null && _instance.m_blur != null)
        {
            _instance.m_blur.SetActive(true);
        }
    }

    public static void BlurStop()
    {
        if (_instance != null && _instance.m_blur != null)
        {
            _instance.m_blur.SetActive(false);
        }
    }
}
