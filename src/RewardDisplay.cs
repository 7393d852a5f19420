/*
 * Displays a reward amount, doubled when the user owns the Double skin, so 300 shows as 600.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDisplay : MonoBehaviour
{
    public Text m_reward;

    public void SetReward(int p_reward)
    {
        if (Bloop.Game.User.m_skins.Contains((int)ActionSkin.Double))
        {
            p_reward *= 2;
        }
        m_reward.text = p_reward.ToString();
    }
}
