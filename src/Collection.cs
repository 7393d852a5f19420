/*
 * Drives a paged skin browser: on the first Update with m_root it fills a horizontal scroll snap
 * with one cell per skin in Bloop.Game.Data.m_skins. A no-ads offer cell comes first when the user
 * has not bought no-ads. Page numbers map to skin indices through _indexOffset, and each skin
 * action reads the skin at _index - _indexOffset. Each frame the current page is compared with
 * _index. A change restores the old cell, assigns skins to nearby cells and switches the detail
 * panel to either the no-ads offer or the skin's lock, price and description state.
 */
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using Bloop;

/// <summary>
/// Published with no payload so listeners refresh the new-skin alert; Collection sends it on start
/// and on destroy and answers it with UpdateAlert.
/// </summary>
public class DisplayCollectionEvent
{

}

/// <summary>
/// Published when the player leaves the collection to play; m_setting is null for a random pick,
/// and both publishers here pass true for m_collection.
/// </summary>
public class SkinSelectionEvent
{
    public bool m_collection;
    public SkinSetting m_setting;

    public SkinSelectionEvent(SkinSetting p_setting, bool p_collection)
    {
        m_setting = p_setting;
        m_collection = p_collection;
    }
}

public class Collection : MonoBehaviour
{
    #region Variables
    // References
    public Animation m_noAdsAnimation;
    public GameObject m_prefabCell;
    public GameObject m_prefabCellNoAds;
    public Transform m_root;
    public Text m_counter;
    public Image m_icon;
    public Image m_screenshotBackground;
    public HorizontalScrollSnap m_horizontalScrollSnap;
    public SkinSettingDisplay m_display;
    public GameObject m_noAds;
    public GameObject m_play;
    public GameObject m_locked;
    public GameObject m_lockedFacebook;
    public GameObject m_lockedGame;
    public GameObject m_lockedPay;
    public GameObject m_lockedPayCurrency;
    public ButtonDisplay m_buttonPayCurrency;
    public Image m_lockedGameIcon;
    public Text m_lockedPrice;
    public Text m_lockedCurrencyPrice;
    public GameObject m_new;
	public Text m_description;
    public Slider m_progressionSlider;
    public Text m_progressionText;
    public GameObject m_alert;

    // Properties
    private int _index;
    /// <summary>
    /// Set on the first Update that has m_root, after the cells are built; OnEnable checks it so it
    /// never indexes cells that do not exist yet.
    /// </summary>
    private bool _init;
    /// <summary>
    /// Is 1 while no-ads is unbought, which puts the offer cell at page 0, and 0 otherwise; it is
    /// set once in Start. The skin on page _index is m_skins[_index - _indexOffset].
    /// </summary>
    private int _indexOffset;
    #endregion

    #region Unity Functions
    private void Start()
    {
        if (Bloop.Game.User.m_noAds)
        {
            _indexOffset = 0;
        }
        else
        {
            _indexOffset = 1;
        }

        NotificationSystem.Subscribe(this);
        if (m_counter != null)
        {
            m_counter.text = Bloop.Game.User.m_skins.Count + "/" + Bloop.Game.Data.m_skins.Count;
        }

        if (m_icon != null)
        {
            m_icon.sprite = Bloop.Game.Data.m_iconCollection;
        }

        if (m_screenshotBackground != null)
        {
            m_screenshotBackground.sprite = Bloop.Game.Data.m_screenshotBackground;
        }
        // Only the full collection screen (the one with m_root) announces itself, so listeners
        // refresh their alerts.
        if (m_root != null)
        {
            NotificationSystem.Publish(new DisplayCollectionEvent());
        }

        // Opens on the page of the selected skin: with the offer cell present and the selected
        // skin at data index 3, _index = 1 + 3 = 4.
        SkinSetting skin = Bloop.Game.User.SkinSelected;
        if (skin != null)
        {
            _index = _indexOffset + Bloop.Game.Data.m_skins.IndexOf(skin);
        }
        else
        {
            _index = _indexOffset;
        }

        UpdateAlert();
    }

    /// <summary>
    /// Re-syncs the panel with the scroll snap's page when the object is enabled again after
    /// initialisation.
    /// </summary>
    private void OnEnable()
    {
        if (_init)
        {
            UpdateCurrent(m_horizontalScrollSnap.CurrentPage);
        }
    }

    /// <summary>
    /// Leaving the collection sets the new-skin marker to -1, which hides every alert because
    /// UpdateAlert shows it only for m_newSkin &gt;= 0, then tells listeners to refresh.
    /// </summary>
    private void OnDestroy()
    {
        if (m_root != null)
        {
            Bloop.Game.User.m_newSkin = -1;
            NotificationSystem.Publish(new DisplayCollectionEvent());
        }
    }

    public void HandleEvent(DisplayCollectionEvent p_event)
    {
        UpdateAlert();
    }

    /// <summary>
    /// Any purchase whose product id contains "noads" closes this popup, but only on the full
    /// collection screen with m_root.
    /// </summary>
    public void HandleEvent(PurchaseEvent p_event)
    {
        if (m_root != null)
        {
            if (p_event.m_id.Contains("noads"))
            {
                Popup.ClosePopup(transform);
            }
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Marks random selection and loads the game; the published event carries no skin.
    /// </summary>
    public void SelectRandom()
    {
        Bloop.Game.User.m_randomSelection = true;

        NotificationSystem.Publish(new SkinSelectionEvent(null, true));
        SceneSystem.Load("SceneGame");
    }

    /// <summary>
    /// Only an owned skin becomes the selection, yet the event is published and the game loaded
    /// either way.
    /// </summary>
    public void SelectSkin()
    {
        SkinSetting skin = Bloop.Game.Data.m_skins[_index - _indexOffset];
        if (Bloop.Game.User.m_skins.Contains(skin.m_id))
        {
            Bloop.Game.User.m_randomSelection = false;
            Bloop.Game.User.m_skinSelected = skin.m_id;
        }
        NotificationSystem.Publish(new SkinSelectionEvent(skin, true));
        SceneSystem.Load("SceneGame");
    }

    public void Unlock()
    {
        SkinSetting skin = Bloop.Game.Data.m_skins[_index - _indexOffset];
        GiftSystem.UnlockPromoteSkin(skin);
    }

    /// <summary>
    /// On the offer page this buys the "noads" product. On a skin page it buys the product named by
    /// the skin id as a string, only if the skin is unowned, and publishes BuyProductEvent with
    /// source "Collection" first.
    /// </summary>
    public void Pay()
    {
        if (_index == 0 && !Bloop.Game.User.m_noAds)
        {
            IAPSystem.BuyProduct("noads");
        }
        else
        {
            SkinSetting skin = Bloop.Game.Data.m_skins[_index - _indexOffset];
            if (!Bloop.Game.User.m_skins.Contains(skin.m_id))
            {
                NotificationSystem.Publish(new BuyProductEvent("Collection"));
                IAPSystem.BuyProduct(skin.m_id.ToString());
            }
        }
    }

    /// <summary>
    /// Spends soft currency only when the skin is unowned and m_currency covers m_currencyPrice,
    /// e.g. 500 with a price of 300 leaves 200. Otherwise nothing happens and the scene stays.
    /// </summary>
    public void PayCurrency()
    {
        SkinSetting skin = Bloop.Game.Data.m_skins[_index - _indexOffset];
        if (!Bloop.Game.User.m_skins.Contains(skin.m_id) && Bloop.Game.User.m_currency >= skin.m_currencyPrice)
        {
            // Queues the skin for its unlock animation without adding a duplicate entry.
            if (!Bloop.Game.User.m_animationSkinUnlocked.Contains(skin.m_id))
            {
                Bloop.Game.User.m_animationSkinUnlocked.Add(skin.m_id);
            }
            Bloop.Game.User.m_currency -= skin.m_currencyPrice;

            NotificationSystem.Publish(new CurrencyUpdateEvent());
            NotificationSystem.Publish(new PurchaseCurrencyEvent(skin.m_id.ToString(), "Collection"));

            SceneSystem.Load("SceneGame");
        }
    }

    private void UpdateAlert()
    {
        if (m_alert != null)
        {
            m_alert.SetActive(Bloop.Game.User.m_newSkin >= 0);
        }
    }

    /// <summary>
    /// Rebuilds every cell: it clears m_root, adds the optional offer cell, then one cell per skin
    /// in data order, so child index equals page index. UpdateCurrent relies on that order, and
    /// cells only receive their skin there.
    /// </summary>
    private void UpdateDisplay()
    {
        if (m_root != null)
        {
            for (int i = m_root.childCount - 1; i >= 0; i--)
            {
                Destroy(m_root.GetChild(i).gameObject);
            }

            if (!Bloop.Game.User.m_noAds)
            {
                GameObject obj = Instantiate(m_prefabCellNoAds);
                obj.transform.localPosition = Vector3.zero;

                m_horizontalScrollSnap.AddChild(obj);
            }

            for (int i = 0; i < Bloop.Game.Data.m_skins.Count; i++)
            {
                SkinSetting skin = Bloop.Game.Data.m_skins[i];
                GameObject obj = Instantiate(m_prefabCell);
                obj.transform.localPosition = Vector3.zero;

                m_horizontalScrollSnap.AddChild(obj);
            }
            m_horizontalScrollSnap.RefreshPos();
        }
    }

    // Update current
    private void Update()
    {
        // The first frame builds the cells, jumps to the saved page and fills the panel. Later
        // frames poll the scroll snap, so a swipe is picked up at most one frame late.
        if (m_root != null)
        {
            if (!_init)
            {
                _init = true;
                UpdateDisplay();

                m_horizontalScrollSnap.GoToScreen(_index);
                UpdateCurrent(_index);
            }
            else if (_index != m_horizontalScrollSnap.CurrentPage)
            {
                UpdateCurrent(m_horizontalScrollSnap.CurrentPage);
            }
        }
    }

    /// <summary>
    /// Up to the assignment below, _index still holds the old page. The old focused cell is made
    /// visible again (the offer image re-enabled, or the skin cell unhidden). Skins are assigned to
    /// cells from _index - 10 to _index + 9, skipping the offer cell and indices past the last
    /// child; e.g. from old page 4 with offset 1, i runs 1..13 and cell 1 gets skin 0.
    /// </summary>
    private void UpdateCurrent(int p_newIndex)
    {
        if (m_root != null)
        {
            AudioSystem.PlaySFX("UIScrollStep");
            if (_index == 0 && !Bloop.Game.User.m_noAds)
            {
                m_root.GetChild(0).GetComponentInChildren<Image>().enabled = true;
            }
            else
            {
                m_root.GetChild(_index).GetComponent<SkinSettingDisplay>().Hide(false);
            }

            for (int i = _index - 10; i < _index + 10; i++)
            {
                if (i >= _indexOffset && i < m_root.childCount)
                {
                    SkinSetting otherSkin = Bloop.Game.Data.m_skins[i - _indexOffset];

                    SkinSettingDisplay otherDisplay = m_root.GetChild(i).GetComponent<SkinSettingDisplay>();
                    if (otherDisplay != null)
                    {
                        otherDisplay.SetSetting(otherSkin);
                    }
                }
            }

            _index = p_newIndex;

            // The offer page replays its animation and shows the no-ads price and purchase panel.
            // It hides the skin display, the offer cell's own image, the other lock panels and
            // Play.
            if (_index == 0 && !Bloop.Game.User.m_noAds)
            {
                if (m_noAdsAnimation != null)
                {
                    m_noAdsAnimation.Rewind();
                    m_noAdsAnimation.Play();
                }
                m_lockedPrice.text = IAPSystem.Price("noads");

                m_noAds.SetActive(true);
                m_display.gameObject.SetActive(false);
                m_root.GetChild(0).GetComponentInChildren<Image>().enabled = false;

                m_locked.SetActive(false);
                m_lockedFacebook.SetActive(false);
                m_lockedGame.SetActive(false);
                m_lockedPay.SetActive(true);

                m_play.SetActive(false);
            }
            else
            {
                UpdateCurrentSkin();
            }
        }
    }

    /// <summary>
    /// Fills the detail panel for the skin on page _index; that page's own cell is hidden while
    /// m_display shows the skin in its place.
    /// </summary>
    private void UpdateCurrentSkin()
    {
        bool animation = true;
        m_noAds.SetActive(false);
        m_display.gameObject.SetActive(true);
        m_root.GetChild(_index).GetComponent<SkinSettingDisplay>().Hide(true);

        SkinSetting skin = Bloop.Game.Data.m_skins[_index - _indexOffset];
        if (m_new != null)
        {
            m_new.SetActive(skin.m_id == Bloop.Game.User.m_newSkin);
        }

        m_display.SetSetting(skin);

        // Locked means absent from User.m_skins. Each lock panel matches one availability group:
        // Special; Facebook; PromotedGame or RateGame; Pay, PayCurrency or MiniGame. The currency
        // panel also needs a price above zero.
        bool locked = !Bloop.Game.User.m_skins.Contains(skin.m_id);
        m_locked.SetActive(locked && skin.m_availability == Availability.Special);
        m_lockedFacebook.SetActive(locked && skin.m_availability == Availability.Facebook);
        m_lockedGame.SetActive(locked && (skin.m_availability == Availability.PromotedGame || skin.m_availability == Availability.RateGame));
        m_lockedPay.SetActive(locked && (skin.m_availability == Availability.Pay || skin.m_availability == Availability.PayCurrency || skin.m_availability == Availability.MiniGame));
        if (m_lockedPayCurrency != null)
        {
            m_lockedPayCurrency.SetActive(locked && skin.m_availability == Availability.PayCurrency && skin.m_currencyPrice > 0);
        }

        if (m_buttonPayCurrency != null)
        {
            // Enabled when the balance covers the price, the same test PayCurrency applies.
            m_buttonPayCurrency.SetEnable(Bloop.Game.User.m_currency >= skin.m_currencyPrice);
        }

        // animation is always true, so Play shows exactly for owned skins.
        m_play.SetActive(!locked == animation);
        if (m_description != null)
        {
            m_description.text = string.Empty;
        }

        if (m_progressionSlider != null)
        {
            m_progressionSlider.gameObject.SetActive(locked && skin.m_availability == Availability.Special);
        }

        // Skin ids 2002 and 2001 take fixed description keys ahead of any lock text, even while
        // locked. The progression value and text are then not updated.
        if (skin.m_id == 2002)
        {
            m_description.text = LanguageManager.GetStringForKey("info.doubleminigame");
        }
        else if (skin.m_id == 2001)
        {
            m_description.text = LanguageManager.GetStringForKey("info.doublecurrency");
        }
        else if (locked)
        {
            if (m_progressionSlider != null)
            {
                // Progress ratio with a floor of 0.1: 3 of 50 gives 0.06 and shows 0.1, while 30
                // of 50 gives 0.6.
                m_progressionSlider.value = Mathf.Max(0.1f, (float)skin.SpecialSkinProgression / (float)skin.SpecialSkinGoal);
            }

            if (m_progressionText != null)
            {
                m_progressionText.text = Bloop.Utils.FormatNumber(skin.SpecialSkinProgression) + "/" + Bloop.Utils.FormatNumber(skin.SpecialSkinGoal);
            }

            if (skin.m_availability == Availability.Special)
            {
                m_description.text = skin.Hint;
            }
            else if (skin.m_availability == Availability.PromotedGame )
            {
                m_description.text = LanguageManager.GetStringForKey("info.downloadgame");
            }
            else if (skin.m_availability == Availability.RateGame )
            {
                m_description.text = LanguageManager.GetStringForKey("info.rateus");
            }
            else if (skin.m_availability == Availability.Facebook)
            {
                m_description.text = LanguageManager.GetStringForKey("info.facebook");
            }
        }

        // Store price text is set for Pay, PayCurrency and None availability whether or not the
        // skin is owned.
        if (skin.m_availability == Availability.Pay || skin.m_availability == Availability.PayCurrency || skin.m_availability == Availability.None)
        {
            m_lockedPrice.text = IAPSystem.Price(skin.m_id.ToString());
        }

        if (skin.m_availability == Availability.PayCurrency)
        {

            m_lockedCurrencyPrice.text = Bloop.Utils.FormatNumber(skin.m_currencyPrice);
        }

        // A skin without an icon leaves the previous skin's icon in place.
        if (skin.m_icon != null)
        {
            m_lockedGameIcon.sprite = skin.m_icon;
        }
    }
    #endregion
}
