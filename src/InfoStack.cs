/*
 * Chooses which single info panel appears on the post-game screen. Start sets exactly one flag
 * (mission, currency ad, share, minigame, promotion or gift), using two static counters that
 * persist across screens to rotate the choice between games. UpdateDisplay runs again on mission,
 * currency and popup-hide events and enables only the flagged panel, unless the minigame panel
 * takes over.
 */
using System.Collections.Generic;
using UnityEngine;
using Bloop;

public class InfoStack : MonoBehaviour
{
  public MinigameController m_minigameController;
  public GiftController m_giftController;
  public MissionController m_missionController;
  public AdRewardController m_adRewardController;
  public Promote m_promote;
  public ScreenshotController m_shareScreenshot;

  private bool _flagGift;
  private bool _flagMission;
  private bool _flagAdReward;
  private bool _flagShare;
  private bool _flagPromote;
  private bool _flagMinigame;
  public ButtonBlink m_shareButton;
  private static int _loopInfo;
  private static int _loopCurrencyAd;

  private bool _minigameDisplayed;


  void Start()
  {
    if (Game.User.MissionCurrent.Success) {
      _flagMission = true;
    }
    else {

      // A shortfall of 1 to 150 below the minigame price offers a currency ad; for example, price
      // 500 and balance 400 gives 100. It shows on every other qualifying game, and watching it
      // resets the counter so the next qualifying game shows it again.
      int l_deltaCurrency = MinigameSystem.Price - Game.User.m_currency;
      if (l_deltaCurrency > 0 && l_deltaCurrency <= 150 && AdSystem.IsReadyAdVideo() && !GameController.DisplayForcedAd) {
        if (_loopCurrencyAd % 2 == 0) {
          _flagAdReward = true;
          NotificationSystem.Publish(new DisplayAdEvent(AdType.Currency));
        }
        _loopCurrencyAd++;
      }

      float l_ratioMission = (Game.User.MissionCurrent.m_progression - Game.User.MissionCurrent.m_progressionPrevious) / Game.User.MissionCurrent.GoalValue;
      List<SkinSetting> l_lockedFreeSkins = Game.Data.m_skins.FindAll((f) => f.m_availability == Availability.Always && !Game.User.m_skins.Contains(f.m_id));
      bool l_minigameAvailable = l_lockedFreeSkins.Count > 0 && Game.User.m_currency >= MinigameSystem.Price;

      if (!_flagAdReward) {
        bool l_flagSpecialInfoDisplayed = false;
        // _loopInfo rotates through six slots; slot 1 always sets share, so the loop ends within
        // six passes, and the advanced counter carries over to later games.
        while (!l_flagSpecialInfoDisplayed)
        {
          if (_loopInfo % 6 == 0) {
            // The mission slot is skipped when the progress gained this game is above 5% but at
            // most 15% of the goal.
            if (l_ratioMission <= 0.05f || l_ratioMission > 0.15f) {
              _flagMission = true;
              l_flagSpecialInfoDisplayed = true;
            }
          }
          if (_loopInfo % 6 == 1) {
            _flagShare = true;
            l_flagSpecialInfoDisplayed = true;
          }
          else if (_loopInfo % 6 == 2 && l_minigameAvailable) {
            _flagMinigame = true;
            l_flagSpecialInfoDisplayed = true;
          }
          else if (_loopInfo % 6 == 3 && Promote.HasPromoteSkin() && Game.User.m_minigameCount > 0 && !GameController.DisplayForcedAd) {
            _flagPromote = true;
            l_flagSpecialInfoDisplayed = true;
          }
          else if (_loopInfo % 6 == 4 && Game.User.m_giftCounter > 0 && !Game.User.m_localNotificationReminderAsked && GiftSystem.RemainingTime > 0) {
            _flagGift = true;
            l_flagSpecialInfoDisplayed = true;
          }
          else if (_loopInfo % 6 == 5 && l_minigameAvailable) {
            _flagMinigame = true;
            l_flagSpecialInfoDisplayed = true;
          }
          ++_loopInfo;
        }
      }
    }

    NotificationSystem.Subscribe(this);
    UpdateDisplay();
  }

  public void UpdateDisplay()
  {

    m_minigameController.UpdateDisplay();
    m_giftController.UpdateDisplay();
    m_missionController.UpdateDisplay();
    m_adRewardController.UpdateDisplay();
    m_shareScreenshot.UpdateDisplay();

    var l_lockedFreeSkins = Game.Data.m_skins.FindAll((f) => f.m_availability == Availability.Always && !Game.User.m_skins.Contains(f.m_id));
    bool l_minigameAvailable = l_lockedFreeSkins.Count > 0 && Game.User.m_currency >= MinigameSystem.Price;

    // Skip is cleared once the minigame is out of reach, so the next time it becomes available it
    // is shown again.
    if (!l_minigameAvailable) {
      MinigameSystem.Skip = false;
    }

    if (_flagMission && Game.User.MissionCurrent.Success) {
      l_minigameAvailable = false;
    }
    // After the minigame panel has been shown once, Skip keeps it hidden on later screens unless
    // this screen's rotation picked a minigame slot.
    if (MinigameSystem.Skip && !_flagMinigame) {
      l_minigameAvailable = false;
    }

    // The minigame panel overrides every other panel; the flagged panel shows only when the
    // minigame is not available.
    m_minigameController.gameObject.SetActive(l_minigameAvailable);
    m_giftController.gameObject.SetActive(!l_minigameAvailable && _flagGift);
    m_missionController.gameObject.SetActive(!l_minigameAvailable && _flagMission);
    m_adRewardController.gameObject.SetActive(!l_minigameAvailable && _flagAdReward);
    m_promote.gameObject.SetActive(!l_minigameAvailable && _flagPromote);
    m_shareScreenshot.gameObject.SetActive(!l_minigameAvailable && _flagShare);
    m_shareScreenshot.DisableHide(!l_minigameAvailable && _flagShare);
    m_shareButton.SetEnable(!l_minigameAvailable && _flagShare);

    if (l_minigameAvailable) {
      _minigameDisplayed = true;
    }
  }

  private void OnDestroy()
  {
    // Sets Skip for the next screen once the minigame panel has been shown here.
    if (_minigameDisplayed) {
      MinigameSystem.Skip = true;
    }
  }

  public void HandleEvent(WatchAdEvent p_event)
  {
    if (p_event.m_type == AdType.Currency) {
      _loopCurrencyAd = 0;
    }
  }

  public void HandleEvent(MissionUpdateEvent p_event)
  {
    UpdateDisplay();
  }

  public void HandleEvent(CurrencyUpdateEvent p_event)
  {
    UpdateDisplay();
  }

  public void HandleEvent(PopupHideEvent p_event)
  {
    UpdateDisplay();
  }
}
