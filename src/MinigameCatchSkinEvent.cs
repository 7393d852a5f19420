/*
 * Message sent when a skin is hooked; MinigameSystem treats a null m_skin as a catch of its
 * new-skin slot.
 */
using UnityEngine;

public class MinigameCatchSkinEvent
{
    public AbsMinigameSkin m_skin;
    public Transform m_root;
    public MinigameCatchSkinEvent(AbsMinigameSkin p_skin, Transform p_root)
    {
        m_skin = p_skin;
        m_root = p_root;
    }
}
