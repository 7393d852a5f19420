/*
 * Shows the game-over screen. On Start it blurs the background, fills store prices, counts the
 * game toward an unfinished mission and reports the score. It then picks one layout: a best-score
 * popup, a no-ads or bundle offer after a forced ad, or the plain menu. ClosePopups returns to the
 * menu from any layout, and purchase, currency and share events refresh or close it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Bloop;

public class MissionSuccessAnimationEvent
{
}

public class GameOver : MonoBehaviour
{
  public GameObject m_backgroundLayer;
  public Animation m_animation;
  public GameObject m_bottom;
  public GameObject m_menu;
  public GameObject m_bestScore;
  public GameObject m_noAds;
  public GameObject m_bundle;
  public Text m_noAdsPrice;
  public Text m_bundlePrice;
  public SkinSettingDisplay m_doubleMinigame;
  public SkinSettingDisplay m_doubleCurrency;

  private void Start()
  {
    BlurSystem.BlurScreen(BlurMode.Normal);

    m_noAdsPrice.text = IAPSystem.Price("noads");
    m_bundlePrice.text = IAPSystem.Price("bundle");

    if (Bloop.Game.User.MissionCurrent != null && !Bloop.Game.User.MissionCurrent.Success) {
      Bloop.Game.User.MissionCurrent.m_gameCount++;
    }

    var l_promoteCode = String.Empty;
    SocialGameSystem.ReportScore(GameController.Score, l_promoteCode);

    AudioSystem.EnableMixer(true);

    NotificationSystem.Subscribe(this);

    // The best-score popup needs a beaten record that was above zero and a score over 100, so a
    // first-ever score never triggers it.
    if (GameController.IsBestScore && GameController.PreviousBestScore > 0 && GameController.Score > 100) {

      if (m_bottom != null) {
        m_bottom.SetActive(false);
      }

      m_backgroundLayer.SetActive(true);
      m_bestScore.SetActive(true);
      m_menu.SetActive(false);
      m_noAds.SetActive(false);
      m_bundle.SetActive(false);
    }
    else if (GameController.DisplayForcedAd) {
      // Only odd forced-ad counts lead to the offer, so every second forced ad is followed by it.
      if (Bloop.Game.User.m_forcedAdCounter % 2 == 1) {

        if (m_bottom != null) {
          m_bottom.SetActive(false);
        }

        m_backgroundLayer.SetActive(true);
        m_bestScore.SetActive(false);
        m_menu.SetActive(false);
        Invoke("DisplayNoAds", 0.5f);
      }
      else
      {
        ClosePopups();
      }
    }
    else
    {
      ClosePopups();
    }
  }

  public void DisplayNoAds()
  {
    // From Start this runs only with an odd counter; the bundle replaces the no-ads offer when the
    // counter is 1, 5, 9 and so on and neither skin 2001 nor 2002 is owned.
    if (!Bloop.Game.User.m_skins.Contains(2001) && !Bloop.Game.User.m_skins.Contains(2002) && Bloop.Game.User.m_forcedAdCounter % 4 == 1) {

      m_doubleMinigame.SetSetting(Bloop.Game.Data.m_skins.Find((s) => s.m_id == 2002));
      m_doubleCurrency.SetSetting(Bloop.Game.Data.m_skins.Find((s) => s.m_id == 2001));

      m_noAds.SetActive(false);
      m_bundle.SetActive(true);
    }
    else {
      m_noAds.SetActive(true);
      m_bundle.SetActive(false);
    }
  }

  public void ClosePopups()
  {

    UpdateBottomBar();
    m_backgroundLayer.SetActive(false);
    m_bundle.SetActive(false);
    m_noAds.SetActive(false);
    m_bestScore.SetActive(false);
    m_menu.SetActive(true);

  }

  private void UpdateBottomBar()
  {
    if (m_bottom != null) {
      // The bar shows only when the current mission is not complete and the minigame cannot be
      // played now: too little currency, a minigame already played, or no skin left to win.
      m_bottom.SetActive((Bloop.Game.User.MissionCurrent == null || !Bloop.Game.User.MissionCurrent.Success) && (Bloop.Game.User.m_currency < MinigameSystem.Price || Bloop.Game.User.m_minigameCount > 0 || !MinigameSystem.SkinAvailable()));
      if (m_animation != null) {
        m_animation.Play();
      }
    }
  }

  public void PurchaseNoAds()
  {
    IAPSystem.BuyProduct("noads");
  }

  public void PurchaseBundle()
  {
    IAPSystem.BuyProduct("bundle");
  }

  public void HandleEvent(PurchaseEvent p_event)
  {
    // Any product whose ID contains noads also grants 5000 currency and saves at once; every
    // purchase then closes the popups.
    if (p_event.m_id.Contains("noads")) {
      Bloop.Game.User.AddCurrency(5000);
      NotificationSystem.Publish(new CurrencyUpdateEvent());
      Bloop.Game.SaveUser();
    }
    ClosePopups();
  }

  public void HandleEvent(CurrencyUpdateEvent p_event)
  {
    UpdateBottomBar();
  }

  public void HandleEvent(ShareScoreEvent p_event)
  {
    ClosePopups();
  }
}
