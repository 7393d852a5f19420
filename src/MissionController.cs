/*
 * Drives the mission panel: showing the current mission, replacing it via a rewarded ad, and
 * claiming its reward. Claim and the double-reward ad both run StartAnimation. That plays the
 * claim animation and schedules sound, reward effects, a currency update and button re-enabling by
 * method name through Invoke. Each of replace, claim and double reward can run once per
 * controller, tracked by private flags. Ad results arrive as events and are matched to this
 * controller by sender.
 */
using Bloop;
using UnityEngine;

public class MissionController : MonoBehaviour
{
    public Animation m_animation;
    public GameObject m_buttonReplace;
    public GameObject m_popup;
    public MissionDataDisplay m_missionDisplay;

    public Animator m_animator;
    public GameObject m_buttonContinue;
    public GameObject m_buttonDoubleReward;
    public GameObject m_buttonRoot;
    public GenerateItem m_rewardFX;
    public GameObject m_nextMinigame;
    public GameObject m_rootReward;
    public GameObject m_rootClaim;

    private bool _doubleRewardUsed;
    private bool _claimUsed;
    private bool _replaceUsed;
    private bool _init;

    private void Awake()
    {
        NotificationSystem.Subscribe(this);
    }

    private void Start()
    {
        // Builds the mission display before the claim/reward roots are toggled.
        UpdateDisplay();

        if (m_animator != null)
        {
            m_rootClaim.SetActive(true);
            m_rootReward.SetActive(false);
        }
    }

    /// <summary>
    /// Runs at the end of the claim animation. The double-reward offer needs an unused offer, a
    /// ready ad and more than one mission played.
    /// </summary>
    private void EnableButtons()
    {
        bool active = !_doubleRewardUsed && AdSystem.IsReadyAdVideo() && Game.User.m_missionCount > 1;

        if (m_buttonContinue != null) {m_buttonContinue.SetActive(true);}
        if (m_buttonRoot != null) {m_buttonRoot.SetActive(active);}
        if (m_buttonDoubleReward != null)
        {
            m_buttonDoubleReward.SetActive(active);
            if(m_buttonDoubleReward.activeInHierarchy) {NotificationSystem.Publish(new DisplayAdEvent(AdType.DoubleRewardMission, MissionSystem.LastReward));}
        }
        if (m_nextMinigame != null)
        {
            // Shortfall to the minigame price: with 400 currency the cost is 100, inside 1 to 150,
            // so the shortcut shows; at 500 or more it is 0 or less and hidden.
            int cost = MinigameSystem.Price - Game.User.m_currency;
            m_nextMinigame.SetActive(m_buttonDoubleReward != null && m_buttonDoubleReward.activeInHierarchy && MinigameSystem.SkinAvailable() && cost > 0 && cost <= 150);
        }
    }

    /// <summary>
    /// Schedules by method name, so renaming PlaySound, GenerateReward, SendNotification or
    /// EnableButtons silently breaks the sequence. With the claim's 0.25 delay, currency and
    /// buttons update at 2.0 seconds.
    /// </summary>
    private void StartAnimation(float p_delay = 0f)
    {
        if (m_animator != null)
        {
            float timeToFinish = 1.75f + p_delay;
            m_animator.SetTrigger("Claim");
            // Buttons stay hidden until EnableButtons runs at the end of the animation.
            if (m_buttonContinue != null) {m_buttonContinue.SetActive(false);}
            if (m_buttonRoot != null) {m_buttonRoot.SetActive(false);}
            Invoke("PlaySound", 1f);
            Invoke("GenerateReward", p_delay);
            Invoke("SendNotification", timeToFinish);
            Invoke("EnableButtons", timeToFinish);
        }
    }

    public void PlaySoundPop()
    {
        AudioSystem.PlaySFX("RewardPop");
    }

    public void PlaySound()
    {
        AudioSystem.PlaySFX("Reward");
    }

    public void GenerateReward()
    {
        if (m_rewardFX != null)
        {
            m_rewardFX.Generate();
        }
    }

    public void SendNotification()
    {
        NotificationSystem.Publish(new CurrencyUpdateEvent());
    }

    public void HandleEvent(MissionAnimationEndEvent p_event)
    {
        Mission mission = Game.User.MissionCurrent;
        // Only a successful mission gets the flash and, half a second later, the reward popup.
        if (mission.Success)
        {
            SceneSystem.FlashEffect(1f);
            Invoke("RewardPopup", 0.5f);
        }
    }

    public void RewardPopup()
    {
        if (m_popup != null)
        {
            NotificationSystem.Publish(new PopupDisplayEvent());
            GameObject popup = Instantiate(m_popup);
            CurrencyDisplay currencyDisplay = popup.GetComponent<CurrencyDisplay>();
            // Shows the balance as it stands when the popup opens.
            currencyDisplay.m_text.text = Utils.FormatNumber(Game.User.m_currency);

            MissionDataDisplay missionDisplay = popup.GetComponent<MissionDataDisplay>();
            missionDisplay.SetMission(Game.User.MissionCurrent);
        }
    }

    public void HandleEvent(MissionUpdateEvent p_event)
    {
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        bool replaceAvailable = AdSystem.IsReadyAdVideo();

        if (Game.User.MissionCurrent != null)
        {
            Mission mission = Game.User.MissionCurrent;
            if (m_missionDisplay != null) {m_missionDisplay.SetMission(mission);}
            // Replace needs an unfinished mission, an unused replace, a ready ad and more than one
            // game played on it.
            if (m_buttonReplace != null) {m_buttonReplace.SetActive(!mission.Success && !_replaceUsed && replaceAvailable && mission.m_gameCount > 1);}
        }

        // The replace-ad prompt is published once per controller, while a mission is current.
        if (!_init && isActiveAndEnabled && replaceAvailable && m_buttonReplace != null && Game.User.MissionCurrent != null && !Game.User.MissionCurrent.Success)
        {
            _init = true;
            NotificationSystem.Publish(new DisplayAdEvent(AdType.ReplaceMission));
        }
    }

    /// <summary>
    /// Reacts to any completed double-reward ad by restarting the claim animation a quarter of the
    /// way in with no extra delay, so buttons come back after 1.75 seconds.
    /// </summary>
    public void HandleEvent(WatchAdEvent p_event)
    {
        if (p_event.m_type == AdType.DoubleRewardMission)
        {
            _doubleRewardUsed = true;

            if (m_animator != null)
            {
                m_animator.CrossFade("Claim", 0f, 0, 0.25f);
            }

            Invoke("PlaySoundPop", 0.1f);

            StartAnimation(0f);
        }
    }

    public void Replace()
    {
        AdSystem.DisplayAdVideo(this);
    }

    public void HandleEvent(VideoAdCompleteEvent p_event)
    {
        // Ignores ads started by other senders and videos that were not completed.
        if (p_event.m_sender == this && p_event.m_complete)
        {
            if (m_animation != null)
            {
                m_animation.Rewind();
                m_animation.Play();
            }

            _replaceUsed = true;
            MissionSystem.Replace();
            NotificationSystem.Publish(new WatchAdEvent(AdType.ReplaceMission));
        }
    }

    /// <summary>
    /// Claims once per controller; the reward amount comes from MissionSystem.Claim and is shown
    /// through RewardDisplay.
    /// </summary>
    public void Claim()
    {
        if (Game.User.MissionCurrent != null && !_claimUsed)
        {
            _claimUsed = true;
            int p_reward = MissionSystem.Claim(Game.User.MissionCurrent);
            // Published right after the claim so listeners refresh the mission before the
            // animation starts.
            NotificationSystem.Publish(new MissionUpdateEvent());

            RewardDisplay rewardDisplay = GetComponent<RewardDisplay>();
            rewardDisplay.SetReward(p_reward);

            AudioSystem.PlaySFX("RewardPressed");
            Invoke("PlaySoundPop", 0.6f);

            StartAnimation(0.25f);
        }
    }
}
