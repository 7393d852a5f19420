/*
 * Drives the gift reward UI in two modes. With an animator it is the claim panel: Claim takes the
 * reward from GiftSystem, fills the RewardDisplay and runs a timed animation, and a watched
 * double-reward ad replays that animation. Without an animator but with a popup prefab, it opens
 * the gift popup once the next gift is due. UpdateDisplay refreshes the countdown text and
 * reminder every frame.
 */
using UnityEngine;
using Bloop;
using UnityEngine.UI;

public class ClaimGiftEvent
{
}

public class ReminderGiftEvent
{
}

public class GiftController : MonoBehaviour
{
  public Text m_text;
  public GameObject m_next;
  public GameObject m_reminder;
  public GameObject m_popup;
  public Animator m_animator;
  public GameObject m_buttonRoot;
  public GameObject m_buttonContinue;
  public GameObject m_buttonDoubleReward;
  public GameObject m_reward;
  public GenerateItem m_rewardFX;
  public GameObject m_nextTimer;
  public GameObject m_rootReward;
  public GameObject m_rootClaim;
  private bool _doubleRewardUsed;
  private bool _claimUsed;

  void Start()
  {
    NotificationSystem.Subscribe(this);
    UpdateDisplay();

    if (m_animator != null) {
      m_rootClaim.SetActive(true);
      m_rootReward.SetActive(false);
    }
    else if (m_popup != null) {
      var l_remainingTime = GiftSystem.RemainingTime;
      // A remaining time of zero or less means the gift is due, so the popup opens immediately
      // with the current balance shown.
      if (l_remainingTime <= 0f) {
        NotificationSystem.Publish(new PopupDisplayEvent());
        var l_gift = Instantiate(m_popup);
        CurrencyDisplay l_currencyDisplay = l_gift.GetComponent<CurrencyDisplay>();
        l_currencyDisplay.m_text.text = Utils.FormatNumber(Game.User.m_currency);
      }
    }
  }

  private void StartAnimation(float p_delay = 0f)
  {
    if (m_animator != null) {

      // Timeline from p_delay: reward effect at p_delay, sound 0.75 seconds later, currency
      // notification and buttons 1.75 seconds later; Claim passes 0.25, so its buttons return at
      // 2.0 seconds.
      float l_delay = 1.75f + p_delay;
      m_animator.SetTrigger("Claim");
      if (m_buttonContinue != null) {
        m_buttonContinue.SetActive(false);
      }
      if (m_buttonRoot != null) {
        m_buttonRoot.SetActive(false);
      }
      Invoke("PlaySound", 0.75f + p_delay);
      Invoke("GenerateReward", p_delay);
      Invoke("SendNotification", l_delay);
      Invoke("EnableButtons", l_delay);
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
    if (m_rewardFX != null) {
      m_rewardFX.Generate();
    }
  }

  public void HandleEvent(WatchAdEvent p_event)
  {
    if (p_event.m_type == AdType.DoubleRewardGift) {

      _doubleRewardUsed = true;

      if (m_animator != null) {
        m_animator.CrossFade("Claim", 0f, 0, 0.25f);
      }

      Invoke("PlaySoundPop", 0.1f);
      StartAnimation(0f);

    }
  }

  public void SendNotification()
  {
    NotificationSystem.Publish(new CurrencyUpdateEvent());
  }

  private void EnableButtons()
  {
    // The double-reward button needs an unused double reward, a ready ad and more than one gift
    // received; when it shows, DisplayAdEvent announces the offer with the last reward.
    bool l_buttonDisplayed = !_doubleRewardUsed && AdSystem.IsReadyAdVideo() && Game.User.m_giftCounter > 1;
    if (m_buttonContinue != null) {
      m_buttonContinue.SetActive(true);
    }
    if (m_buttonRoot != null) {
      // The root stays visible while either the double-reward offer or the countdown to the next
      // gift has something to show.
      m_buttonRoot.SetActive(l_buttonDisplayed || GiftSystem.RemainingTime > 0);
    }
    if (m_buttonDoubleReward != null) {
      m_buttonDoubleReward.SetActive(l_buttonDisplayed);
      if (m_buttonDoubleReward.activeInHierarchy) {
        NotificationSystem.Publish(new DisplayAdEvent(AdType.DoubleRewardGift, GiftSystem.LastReward));
      }
    }
    if (m_nextTimer != null) {
      m_nextTimer.SetActive(GiftSystem.RemainingTime > 0);
    }
  }

  public void UpdateDisplay()
  {
    var l_remainingTime = GiftSystem.RemainingTime;
    if (m_text != null) {
      m_text.gameObject.SetActive(l_remainingTime > 0);
      // [T] in the localized text is replaced by the formatted remaining time.
      m_text.text = LanguageManager.GetStringForKey("gift.next").Replace("[T]", Utils.FormatTime(l_remainingTime));
    }
    if (m_reminder != null) {
      m_reminder.SetActive(!Game.User.m_localNotificationReminderAsked && l_remainingTime > 0);
    }
  }

  void Update()
  {
    UpdateDisplay();
  }

  public void Claim()
  {
    // Blocks a second claim from this instance.
    if (!_claimUsed) {
      _claimUsed = true;
      var l_reward = GiftSystem.Claim();

      NotificationSystem.Publish(new ClaimGiftEvent());

      RewardDisplay l_rewardDisplay = GetComponent<RewardDisplay>();
      l_rewardDisplay.SetReward(l_reward);

      AudioSystem.PlaySFX("RewardPressed");
      Invoke("PlaySoundPop", 0.6f);
      StartAnimation(0.25f);
    }
  }

  public void RegisterPush()
  {
    NotificationSystem.Publish(new ReminderGiftEvent());
    // Marking the reminder as asked before UpdateDisplay hides the reminder prompt straight away.
    Game.User.m_localNotificationReminderAsked = true;

    UpdateDisplay();
    LocalNotificationSystem.RegisterPush();
  }
}
