// The popup of a mission done, that the after-game mission card opens: the mission, its claim, the reward, the
// double-reward offer and the way back.
using UnityEngine;

namespace Host
{
    public static class MissionScreens
    {
        /// <summary>The claim flow: the "Claim" state hides the claim button and shows the reward; the buttons come after.</summary>
        public static GameObject RewardPopup()
        {
            GameObject popup = Build.Canvas("PopupMission");
            CurrencyDisplay currency = Popups.Coins(popup);
            MissionDataDisplay display = Popups.MissionDisplay(popup);
            display.m_textReward = Build.Text("RewardText", popup.transform);
            display.m_glow = Build.UI("Glow", popup.transform, false);

            MissionController mission = popup.AddComponent<MissionController>();
            mission.m_animator = currency.m_animator;
            mission.m_rootClaim = Build.UI("Claim", popup.transform);
            Build.Button("ClaimButton", mission.m_rootClaim.transform, mission, "Claim");
            mission.m_rootReward = Build.UI("Reward", popup.transform, false);
            popup.AddComponent<RewardDisplay>().m_reward = Build.Text("Amount", mission.m_rootReward.transform);
            mission.m_animator.AddClip("Claim", mission.m_rootClaim, false);
            mission.m_animator.AddClip("Claim", mission.m_rootReward, true);
            mission.m_rewardFX = Popups.RewardFX(popup.transform);

            mission.m_buttonRoot = Build.UI("Buttons", popup.transform, false);
            mission.m_buttonDoubleReward = Build.UI("DoubleReward", mission.m_buttonRoot.transform, false);
            DoubleReward doubleReward = mission.m_buttonDoubleReward.AddComponent<DoubleReward>();
            doubleReward.m_type = DoubleRewardType.Mission;
            doubleReward.m_label = Build.Text("Label", mission.m_buttonDoubleReward.transform);
            Build.Button("WatchButton", mission.m_buttonDoubleReward.transform, doubleReward, "Watch");
            mission.m_nextMinigame = Build.UI("NextMinigame", mission.m_buttonRoot.transform, false);

            // Opened over the after-game screen's blur: closing it leaves that blur on.
            Popup close = popup.AddComponent<Popup>();
            close.m_blur = false;
            mission.m_buttonContinue = Build.Button("Continue", popup.transform, close, "Close").gameObject;
            mission.m_buttonContinue.SetActive(false);
            return popup;
        }
    }
}
