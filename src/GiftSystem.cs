/*
 * Grants a periodic currency gift and unlocks promotion skins. Claim compares the stored next-gift
 * timestamp with now, picks a multiplier from a cyclic table indexed by the user's gift counter,
 * credits currency and pushes the timestamp forward. RemainingTime is read elsewhere to show and
 * schedule the wait. The first component to wake becomes the static instance that
 * UnlockPromoteSkin uses to run its delayed coroutine, so one must exist in the scene before that
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bloop;

public class GiftSystem : MonoBehaviour
{
    private static GiftSystem Instance;

    /// <summary>
    /// Multipliers read in a cycle, indexed by the gift counter modulo the table's 50 entries.
    /// </summary>
    static int[] giftReward =
    {
        1, 1, 1, 2, 1, 1, 1, 2, 1, 3,
        1, 1, 1, 2, 1, 1, 1, 3, 1, 2,
        1, 1, 2, 1, 1, 2, 1, 1, 1, 3,
        1, 1, 1, 1, 1, 5, 1, 1, 1, 1,
        2, 1, 1, 1, 2, 1, 1, 2, 1, 2
    };
    public static int LastReward;

    public static int Timer
    {
        get
        {
            return 3600 * 3;
        }
    }

    public static int RemainingTime
    {
        get
        {
            int now = Utils.Timestamp();
            return Game.User.m_nextGiftTimestamp - now;
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            NotificationSystem.Subscribe(this);
        }
    }

    public static int Claim()
    {
        int rewardFormatted = 0;
        if (RemainingTime <= 0)
        {
            int rewardRelative = 0;
            // The first gift, for a user with no gifts and no missions, is fixed at 5 (500
            // currency). Otherwise a counter of 52 gives 52 % 50 = 2, entry 1, so 100.
            if (Game.User.m_giftCounter == 0 && Game.User.m_missionCount == 0)
            {
                rewardRelative = 5;
            }
            else
            {
                rewardRelative = giftReward[Game.User.m_giftCounter % giftReward.Length];
            }

            rewardFormatted = rewardRelative * 100;

            // The next gift time is counted from now, not from the old timestamp, so a late claim
            // does not shorten the next wait.
            Game.User.m_nextGiftTimestamp = Utils.Timestamp() + Timer;
            Game.User.AddCurrency(rewardFormatted);
            Game.User.m_giftCounter++;

            LastReward = rewardFormatted;
        }
        // Returns 0, and changes no state, when the gift is not yet due.
        return rewardFormatted;
    }

    public static void UnlockPromoteSkin(SkinSetting p_setting)
    {
        if (p_setting != null)
        {
            float delay = 0.5f;
            Application.OpenURL(p_setting.m_urlAndroid);
            if (!Game.User.m_skins.Contains(p_setting.m_id))
            {
                // The skin check is repeated in Unlocking after the delay.
                Instance.StartCoroutine(Instance.Unlocking(delay, p_setting));
            }
        }
    }

    IEnumerator Unlocking(float p_delay, SkinSetting p_setting)
    {
        yield return new WaitForSeconds(p_delay);
        if (!Game.User.m_skins.Contains(p_setting.m_id))
        {
            Game.User.m_animationSkinUnlocked.Add(p_setting.m_id);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, p_setting.m_id));
            SceneSystem.Load("SceneGame");//Even if user is playing a mission, a restart needs to occur
        }
    }
}
