/*
 * Base for a minigame skin object, with its transform, skin setting, caught flag and catch/reset
 * hooks.
 */
using UnityEngine;

public abstract class AbsMinigameSkin : MonoBehaviour
{
    public Transform m_transform;
    public SkinSetting m_setting;
    public bool m_catched;

    public abstract void Catch(Transform p_hook);
    public abstract void SetSetting(SkinSetting p_setting);
    public abstract void Reset();
}
