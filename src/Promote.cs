/*
 * Shows one locked skin as a promotion and lets the player unlock it. Start picks the skin through
 * PromoteSkin, whose static counter alternates between pick pools across screens, and
 * UpdateButtons shows the panel matching its availability. Unlock opens the skin's link, Pay
 * starts a store purchase and PayCurrency spends in-game currency. The link and currency paths may
 * reload the game scene with the skin queued in the user's unlock-animation list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Bloop;

/// <summary>
/// Carries the screen a purchase was started from; Pay sends "Promote".
/// </summary>
public class BuyProductEvent
{
  public string m_source;
  public BuyProductEvent(string p_source)
  {
    m_source = p_source;
  }
}

public class Promote : MonoBehaviour
{

  private static int _loopPromote;

  public SkinSettingDisplay m_display;

  public GameObject m_lockedFacebook;
  public GameObject m_lockedGame;
  public GameObject m_lockedRootPay;
  public GameObject m_lockedPay;
  public GameObject m_lockedPayCurrency;
  public GameObject m_infoDownloadGame;
  public GameObject m_infoRateGame;
  public GameObject m_infoFacebook;
  public ButtonDisplay m_buttonPayCurrency;
  public GameObject m_doubleMinigame;
  public GameObject m_doubleCurrency;
  public Text m_lockedCurrencyPrice;
  public Text m_lockedPrice;
  public Image m_iconGame;

  private SkinSetting _setting;

  /// <summary>
  /// True when the store is ready and some non-special skin with a rarity, free ones only when rare, is
  /// still locked: one that PromoteSkin can pick.
  /// </summary>
  public static bool HasPromoteSkin()
  {
    var l_availableSkins = Game.Data.m_skins.FindAll((f) => f.m_availability != Availability.Special && f.m_rarity != Rarity.none && (f.m_availability != Availability.Free || f.m_rarity == Rarity.Rare) && !Game.User.m_skins.Contains(f.m_id));
    return IAPSystem.IsInitialized() && l_availableSkins.Count > 0;
  }

  private static SkinSetting PromoteSkin()
  {
    SkinSetting l_skin = null;

    // l_freeSkins collects locked skins that are neither Free nor Special; l_rareSkins collects
    // locked Free skins of Rare rarity.
    List<SkinSetting> l_freeSkins = Game.Data.m_skins.FindAll((f) => f.m_availability != Availability.Free && f.m_availability != Availability.Special && !Game.User.m_skins.Contains(f.m_id));
    List<SkinSetting> l_rareSkins = Game.Data.m_skins.FindAll((f) => f.m_availability == Availability.Free && f.m_rarity == Rarity.Rare && !Game.User.m_skins.Contains(f.m_id));

    if (l_rareSkins.Count > 0 || l_freeSkins.Count > 0) {
      // Even counter values draw from the rare pool and odd ones from the other, and an empty pool
      // is passed over, so with either pool non-empty a skin is found within two passes. With the
      // counter at 0 and no rare skins, the first pass picks nothing, the second draws from
      // l_freeSkins, and the counter ends at 2.
      while (l_skin == null) {
        if (_loopPromote % 2 == 0 && l_rareSkins.Count > 0) {
          l_skin = l_rareSkins[UnityEngine.Random.Range(0, l_rareSkins.Count)];
        }
        else if (_loopPromote % 2 == 1 && l_freeSkins.Count > 0) {
          l_skin = l_freeSkins[UnityEngine.Random.Range(0, l_freeSkins.Count)];
        }
        ++_loopPromote;
      }
    }

    // Null when neither pool has a locked skin.
    return l_skin;
  }

  void Start()
  {
    _setting = PromoteSkin();

    UpdateDisplay();
  }

  public void UpdateDisplay()
  {
    if (_setting != null) {
      m_display.SetSetting(_setting);
    }

    UpdateButtons();
  }

  private void UpdateButtons()
  {
    m_lockedFacebook.SetActive(_setting.m_availability == Availability.Facebook);
    m_lockedGame.SetActive(_setting.m_availability == Availability.PromotedGame || _setting.m_availability == Availability.RateGame);
    m_lockedPay.SetActive(_setting.m_availability == Availability.Pay || _setting.m_availability == Availability.PayCurrency || _setting.m_availability == Availability.MiniGame);
    m_lockedPayCurrency.SetActive(_setting.m_availability == Availability.PayCurrency && _setting.m_currencyPrice > 0);
    // Reads activeSelf of the two pay panels set just above, so this line must stay after them.
    m_lockedRootPay.SetActive((m_lockedPay.activeSelf || m_lockedPayCurrency.activeSelf));
    m_infoDownloadGame.SetActive(_setting.m_availability == Availability.PromotedGame);
    m_infoRateGame.SetActive(_setting.m_availability == Availability.RateGame);
    m_infoFacebook.SetActive(_setting.m_availability == Availability.Facebook);
    m_doubleMinigame.SetActive(_setting.m_id == 2002);
    m_doubleCurrency.SetActive(_setting.m_id == 2001);
    // The currency button is enabled only when the balance covers the skin's currency price.
    m_buttonPayCurrency.SetEnable(Game.User.m_currency >= _setting.m_currencyPrice);
    if (_setting.m_icon != null) {
      m_iconGame.sprite = _setting.m_icon;
    }
    if (_setting.m_availability == Availability.Pay || _setting.m_availability == Availability.PayCurrency || _setting.m_availability == Availability.Free) {
      // The store price is looked up with the skin ID as the product key.
      m_lockedPrice.text = IAPSystem.Price(_setting.m_id.ToString());
    }
    if(_setting.m_availability == Availability.PayCurrency) {
      m_lockedCurrencyPrice.text = Utils.FormatNumber(_setting.m_currencyPrice);
    }
  }

  public void Unlock()
  {
    if (!Game.User.m_skins.Contains(_setting.m_id)) {
      Application.OpenURL (_setting.m_urlAndroid);
      // After a 0.5 second wait, if the skin is still not owned, the unlock animation is queued, a
      // promotion NewSkinEvent is published and the game scene reloads.
      StartCoroutine(Unlocking(0.5f, _setting));
    }
  }

  private IEnumerator Unlocking(float p_delay, SkinSetting p_setting)
  {
    yield return new WaitForSeconds(p_delay);
    if (!Game.User.m_skins.Contains(p_setting.m_id)) {
      if (!Game.User.m_animationSkinUnlocked.Contains(_setting.m_id)) {
        Game.User.m_animationSkinUnlocked.Add(_setting.m_id);
      }
      NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, _setting.m_id));
      SceneSystem.Load("SceneGame");
    }
  }

  public void Pay()
  {
    if (!Game.User.m_skins.Contains(_setting.m_id)) {
      NotificationSystem.Publish(new BuyProductEvent("Promote"));
      IAPSystem.BuyProduct(_setting.m_id.ToString());
    }
  }

  public void PayCurrency()
  {
    // The price is deducted straight from the balance, and both currency events are published
    // before the scene reload.
    if (!Game.User.m_skins.Contains(_setting.m_id) && Game.User.m_currency >= _setting.m_currencyPrice) {
      if (!Game.User.m_animationSkinUnlocked.Contains(_setting.m_id)) {
        Game.User.m_animationSkinUnlocked.Add(_setting.m_id);
      }
      Game.User.m_currency -= _setting.m_currencyPrice;
      NotificationSystem.Publish(new CurrencyUpdateEvent());
      NotificationSystem.Publish(new PurchaseCurrencyEvent(_setting.m_id.ToString(), "Promote"));
      SceneSystem.Load("SceneGame");
    }
  }
}
