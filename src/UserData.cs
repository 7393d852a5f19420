using System;
using System.Collections.Generic;

namespace Bloop
{
    /// <summary>
    /// The user's saved progress, written as JSON by Game.SaveUser.
    /// </summary>
    [Serializable]
    public class UserData
    {
        // Currency and skins
        public int m_currency;
        public List<int> m_skins = new List<int>();
        public int m_skinSelected;
        public bool m_randomSelection;
        public int m_newSkin = -1;
        public List<int> m_animationSkinUnlocked = new List<int>();

        // Games
        public int m_bestScore;
        public int m_gameCounter;
        public float m_playTime;
        public int m_lastSession;
        public int m_consecutivePlay;

        // Special skin counters
        public int m_adWatchCount;
        public int m_shareCount;
        public int m_currencyCount;

        // Ads
        public bool m_noAds;
        public int m_adRewardCounter;
        public List<int> m_adRewardStack = new List<int>();
        public int m_forcedAd;
        public int m_forcedAdCounter;
        public int m_forcedAdGameCount;

        // Gift
        public int m_giftCounter;
        public int m_nextGiftTimestamp;
        public bool m_localNotificationReminderAsked;

        // Minigame
        public int m_minigameCount;
        public int m_minigameDifficulty;
        public int m_minigameFailCount;

        // Missions
        public Mission m_mission;
        public int m_missionCount;
        public int m_missionDifficulty;
        public List<MissionData> m_missionStack = new List<MissionData>();

        // Settings
        public bool m_musicMute;
        public bool m_sfxMute;

        /// <summary>
        /// The current mission; none while m_mission is empty or names no mission of the game data
        /// (a save may hold an empty mission object).
        /// </summary>
        public Mission MissionCurrent
        {
            get
            {
                if (m_mission != null && m_mission.Data == null)
                {
                    m_mission = null;
                }
                return m_mission;
            }
        }

        /// <summary>
        /// Null while the selection is random, else the selected skin's setting.
        /// </summary>
        public SkinSetting SkinSelected
        {
            get
            {
                if (m_randomSelection)
                {
                    return null;
                }
                return Game.Data.m_skins.Find((s) => s.m_id == m_skinSelected);
            }
        }

        /// <summary>
        /// Doubled while the double-coins skin is owned.
        /// </summary>
        public void AddCurrency(int p_amount)
        {
            if (m_skins.Contains((int)ActionSkin.Double))
            {
                p_amount *= 2;
            }
            m_currency += p_amount;
        }
    }
}
