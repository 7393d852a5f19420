/*
 * Runs one hook minigame session as a scene singleton. Start charges the entry price, picks a
 * difficulty from the play count and stored difficulty, and fills the slot roots with spawned
 * skins plus one new-skin slot. TriggerDive starts a dive. The notification bus then delivers
 * MinigameCatchSkinEvent and MinigameEndEvent, which lead to SkinReward. That either opens the
 * unlock popup (NewSkin) or a 9-second retry panel, whose paid, ad or free options call Reset to
 * replay. Static accessors expose the live instance's skins and flags.
 */
using System.Collections.Generic;
using Bloop;
using UnityEngine;
using UnityEngine.UI;

public class MinigameSystem : MonoBehaviour
{
    #region Static members

    private static MinigameSystem Instance;
    public static bool Skip;

    /// <summary>
    /// Returns null while no instance has started.
    /// </summary>
    public static List<AbsMinigameSkin> Skins
    {
        get
        {
            if (Instance != null) {return Instance._skins;}
            return null;
        }
    }

    public static bool FreeRetry
    {
        get
        {
            if (Instance != null)
            {
                return Instance._freeRetry;
            }
            return false;
        }
    }

    public static bool Triggered
    {
        get
        {
            if (Instance != null)
            {
                return Instance._triggered;
            }
            return false;
        }
    }

    #endregion //Static members

    public static readonly int Price = 500;
    public static readonly float MinigameItemSpeedMin = 16f;
    public static readonly float MinigameItemSpeedMax = 20f;

    public Animator m_animatorButton;

    public ButtonDisplay m_retryAdButtonDisplay;
    public ButtonDisplay m_retryButtonDisplay;
    public GameObject m_menu;
    public GameObject m_retry;
    public GameObject m_popupNewSkin;

    public GameObject m_retryFree;
    public GameObject m_retryButtons;
    public Text m_retryCounter;
    public Text m_retryPrice;

    private bool _retryUsed;
    /// <summary>
    /// Seconds the retry panel stays open; SkinReward re-arms it to 9 each time the panel opens.
    /// </summary>
    private float _retryTimer = 9f;

    public Image m_hookIcon;
    public ButtonDisplay m_hookButtonDisplay;

    private GameObject _minigameSkinPrefab;
    public List<Transform> m_minigameSkinRoot;

    private GameObject _minigameNewSkinPrefab;

    public Transform m_minigameNewSkinRoot;
    private AbsMinigameSkin _minigameNewSkin;
    private List<AbsMinigameSkin> _skins;

    public GameObject m_feedbackMinigame;

    private bool _triggered;
    private bool _catch;
    private bool _freeRetry;
    /// <summary>
    /// Seconds after start or reset before the hook button is enabled and TriggerDive is accepted.
    /// </summary>
    private float _displayDelay;

    private SkinSetting _skinCatched;
    private GameObject _popup;

    private int _difficulty;

    private void Start()
    {
        Instance = this;

        NotificationSystem.Subscribe(this);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        AudioSystem.EnableMixer(false);
        AudioSystem.PlayMusic("MusicMinigame");

        _skins = new List<AbsMinigameSkin>();

        Skip = false;

        if (m_animatorButton != null)
        {
            m_animatorButton.SetBool("Blink", true);
        }

        if (m_retryPrice != null)
        {
            m_retryPrice.text = Price.ToString();
        }

        // Charges the session price here; the balance change is announced by the
        // CurrencyUpdateEvent at the end of Start.
        Game.User.m_currency -= Price;

        // Must run before the MinigameStartEvent below, since that event reports the _difficulty
        // set here.
        UpdateSkins();

        _displayDelay = 1f;

        // Incremented after UpdateSkins, so the first session sees a count of 0 and gets
        // difficulty 0.
        Game.User.m_minigameCount++;

        UpdateButtonIcon();

        NotificationSystem.Publish(new MinigameStartEvent(_difficulty));
        NotificationSystem.Publish(new CurrencyUpdateEvent());
    }

    public void UpdateSkins()
    {
        // Sessions 0 and 1 get fixed difficulties 0 and 1. Later, the stored difficulty is clamped
        // to 2 through the last index and capped by the play count: with count 5, stored 4 and 7
        // levels, Clamp(4,2,6)=4 and Min(5,4)=4.
        if (Game.User.m_minigameCount < 1)
        {
            _difficulty = 0;
        }
        else if (Game.User.m_minigameCount < 2)
        {
            _difficulty = 1;
        }
        else
        {
            _difficulty = Mathf.Min(Game.User.m_minigameCount, Mathf.Clamp(Game.User.m_minigameDifficulty, 2, UISystem.Settings.m_minigameDifficulties.Count - 1));
        }

        MinigameDifficulty difficulty = UISystem.Settings.m_minigameDifficulties[_difficulty];
        // Walks backwards so removing a root from the list doesn't shift entries still to be
        // visited. m_values needs an entry for every root index.
        for (int i = m_minigameSkinRoot.Count - 1; i >= 0; i--)
        {
            MinigameSlotValue status = difficulty.m_values[i];
            Transform root = m_minigameSkinRoot[i];

            if (status == MinigameSlotValue.None)
            {
                // Slots marked None are deleted outright, leaving fewer roots and fewer spawned
                // skins.
                m_minigameSkinRoot.Remove(root);
                Destroy(root.gameObject);
            }
            else
            {
                // Loads the prefab once and reuses it for every remaining slot.
                if (_minigameSkinPrefab == null) {_minigameSkinPrefab = Resources.Load<GameObject>("MinigameSkin");}

                if (_minigameSkinPrefab != null)
                {
                    GameObject skinIndexObject = Instantiate(_minigameSkinPrefab, root);
                    AbsMinigameSkin skinIndex = skinIndexObject.GetComponent<AbsMinigameSkin>();
                    _skins.Add(skinIndex);

                    skinIndex.SetSetting(RandomSkin.GetRandom(false, true));
                }
            }
        }

        if (m_minigameNewSkinRoot != null)
        {
            if(_minigameNewSkinPrefab == null){_minigameNewSkinPrefab = Resources.Load<GameObject>("MinigameNewSkin");}

            if (_minigameNewSkinPrefab != null)
            {
                GameObject skinNewObject = Instantiate(_minigameNewSkinPrefab, m_minigameNewSkinRoot);
                _minigameNewSkin = skinNewObject.GetComponent<AbsMinigameSkin>();

                // Kept so a catch with a null skin can record this setting as the caught skin.
                _newSkin = RandomSkin.GetRandom(true, true);
                _minigameNewSkin.SetSetting(_newSkin);
            }
        }
    }

    private SkinSetting _newSkin;

    /// <summary>
    /// Timing out or closing the retry panel falls through to the unlock/result popup.
    /// </summary>
    public void CloseRetry()
    {
        AudioSystem.EnableMixer(false);
        m_retry.SetActive(false);
        NewSkin();
    }

    /// <summary>
    /// Does nothing when the balance is below Price, so the panel stays open.
    /// </summary>
    public void RetryPay()
    {
        if (Game.User.m_currency >= Price)
        {
            _retryUsed = true;
            Game.User.m_currency -= Price;
            Reset(false);
            NotificationSystem.Publish(new CurrencyUpdateEvent());
            NotificationSystem.Publish(new MinigameRetryEvent("RetryPay", _difficulty));
        }
    }

    public void RetryAd()
    {
        AdSystem.DisplayAdVideo(this);
    }

    /// <summary>
    /// Only reacts to ads this instance started and that finished; other senders or skipped videos
    /// are ignored.
    /// </summary>
    public void HandleEvent(VideoAdCompleteEvent p_event)
    {
        if (p_event.m_sender == this && p_event.m_complete)
        {
            _retryUsed = true;
            Reset(false);
            NotificationSystem.Publish(new WatchAdEvent(AdType.HookRetry));
            NotificationSystem.Publish(new MinigameRetryEvent("RetryAd", _difficulty));
        }
    }

    public void HandleEvent(MinigameEndEvent p_event)
    {
        if (_skinCatched != null)
        {
            // _catch stops a second end event from running the reward twice for one catch.
            if (!_catch)
            {
                _catch = true;
                SkinReward();
            }
        }
        else
        {
            // A dive without a catch replays at once and keeps the current free-retry state.
            Reset(_freeRetry);
        }
    }

    public void HandleEvent(MinigameCatchSkinEvent p_event)
    {
        // A null skin stands for the dedicated new-skin slot, which is not in _skins.
        if (p_event.m_skin == null)
        {
            _skinCatched = _newSkin;
            _minigameNewSkin.Catch(null);
            GameObject feedback = Instantiate(m_feedbackMinigame);
            feedback.GetComponent<FollowTarget>().SetTarget(m_minigameNewSkinRoot);
        }
        else
        {
            _skinCatched = p_event.m_skin.m_setting;

            p_event.m_skin.Catch(p_event.m_root);

            GameObject feedback = Instantiate(m_feedbackMinigame);
            feedback.GetComponent<FollowTarget>().SetTarget(p_event.m_skin.m_transform);
        }

    }

    public void RetryFree()
    {
        _retryUsed = true;
        Reset(true);
        NotificationSystem.Publish(new MinigameRetryEvent("RetryFree", _difficulty));
    }

    /// <summary>
    /// Returns the session to the idle menu. When something was caught, caught skins are destroyed
    /// and removed, walking backwards so removal skips nothing, and the rest are slowed via their
    /// Reset. The caught, triggered and catch flags are then cleared for the next dive.
    /// </summary>
    public void Reset(bool p_freeRetry = false)
    {
        _displayDelay = 1f;
        BlurSystem.BlurStop();

        _freeRetry = p_freeRetry;
        m_menu.SetActive(true);

        if (_popup != null) {Destroy(_popup);}

        if (_skinCatched != null)
        {
            for (int i = _skins.Count - 1; i >= 0; i--)
            {
                AbsMinigameSkin skin = _skins[i];
                if (skin.m_catched)
                {
                    Destroy(skin.gameObject);
                    _skins.Remove(skin);
                }
                else
                {
                    skin.Reset();
                }
            }
        }

        _skinCatched = null;
        _triggered = false;
        _catch = false;

        AudioSystem.EnableMixer(false);
        m_retry.SetActive(false);
        UpdateButtonIcon();
    }

    private void UpdateButtonIcon()
    {
        // The hook icon shows the free-retry variant while _freeRetry is set.
        if (m_hookIcon != null) {m_hookIcon.sprite = _freeRetry ? Game.Data.m_iconMinigameFreeRetry : Game.Data.m_iconMinigame;}
        // The button is enabled only after the display delay and while no dive is in progress.
        if (m_hookButtonDisplay != null) {m_hookButtonDisplay.SetEnable((_displayDelay <= 0f) && !_triggered);}
    }

    /// <summary>
    /// Ignored during a dive or within the delay after start or reset, so repeated taps start one
    /// dive only.
    /// </summary>
    public void TriggerDive()
    {
        if (!_triggered && _displayDelay <= 0f)
        {
            _triggered = true;
            UpdateButtonIcon();
            NotificationSystem.Publish(new MinigameTriggerEvent());
        }
    }

    private void NewSkin()
    {
        m_menu.SetActive(false);

        // Guarded by _popup so repeated calls, such as a timeout after an earlier close, don't
        // stack popups.
        if (_popup == null)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            AudioSystem.PlaySFX("SkinUnlock");
            BlurSystem.BlurScreen(BlurMode.Normal);
            NotificationSystem.Publish(new PopupDisplayEvent());
            _popup = Instantiate(m_popupNewSkin);
            _popup.GetComponent<Canvas>().worldCamera = Camera.main;
            _popup.GetComponent<SkinSelection>().SetSetting(_skinCatched);
            _popup.GetComponent<SkinSettingDisplay>().SetSetting(_skinCatched);

            // An unowned catch is unlocked. Without a prior retry, difficulty rises with chance
            // 66/100, since Range(0,100) gives 0 to 99 and 34 to 99 pass. Catching an owned skin
            // lowers it instead, always kept within 2 to 6.
            if (!Game.User.m_skins.Contains(_skinCatched.m_id))
            {
                if (!_retryUsed && Random.Range(0, 100) > 33)
                {
                    Game.User.m_minigameDifficulty = Mathf.Clamp(Game.User.m_minigameDifficulty + 1, 2, 6);
                }

                Game.User.m_newSkin = _skinCatched.m_id;
                Game.User.m_skins.Add(_skinCatched.m_id);
                NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Minigame, _skinCatched.m_id));
                NotificationSystem.Publish(new MinigameSuccessEvent(_difficulty));
            }
            else
            {
                Game.User.m_minigameDifficulty = Mathf.Clamp(Game.User.m_minigameDifficulty - 1, 2, 6);
            }
        }
    }

    private void Update()
    {
        // The countdown pauses while an ad video is playing, so watching an ad cannot let the
        // panel expire.
        if (m_retry.activeSelf && _retryTimer > 0f && !AdSystem.IsWatching())
        {
            _retryTimer -= Time.deltaTime;
            if (_retryTimer <= 0f)
            {
                CloseRetry();
            }
            // Shows whole seconds rounded up: 8.4 shows 9 and 0.3 shows 1.
            m_retryCounter.text = ((int)(1f + _retryTimer)).ToString();
        }

        if (_displayDelay > 0f)
        {
            _displayDelay -= Time.deltaTime;

            if (_displayDelay <= 0f)
            {
                // Enables the hook button the frame the delay expires.
                UpdateButtonIcon();
            }
        }
    }

    /// <summary>
    /// Decides between unlocking and offering a retry. A retry is offered only when the caught skin
    /// is already owned, some retry path exists and none was used this session. Otherwise the
    /// result popup is shown directly.
    /// </summary>
    private void SkinReward()
    {
        // Owning the skin with id 2002 makes retries free.
        bool retryFreeAvailable = Game.User.m_skins.Contains(2002);

        bool retryAdAvailable = AdSystem.IsReadyAdVideo();
        // A retry is possible through a free retry, a ready ad, or enough currency to pay Price.
        bool retryAvailable = (retryFreeAvailable || retryAdAvailable || Game.User.m_currency >= Price);
        bool newSkin = !Game.User.m_skins.Contains(_skinCatched.m_id);

        if (newSkin || !retryAvailable || _retryUsed)
        {
            NewSkin();
        }
        else
        {
            Game.User.m_minigameFailCount++;

            // The panel setup and timer reset happen only when it first opens; the button states
            // below refresh on every call.
            if (!m_retry.activeSelf)
            {
                _retryTimer = 9f;

                AudioSystem.EnableMixer(true);
                BlurSystem.BlurScreen(BlurMode.Normal);
                m_retry.SetActive(true);
                m_menu.SetActive(false);

                if (!retryFreeAvailable && retryAdAvailable)
                {
                    NotificationSystem.Publish(new DisplayAdEvent(AdType.HookRetry));
                }
            }

            // Free retry replaces the paid and ad buttons entirely.
            m_retryFree.SetActive(retryFreeAvailable);
            m_retryButtons.SetActive(!retryFreeAvailable);

            if (m_retryButtonDisplay != null) {m_retryButtonDisplay.SetEnable(Game.User.m_currency >= Price);}
            if (m_retryAdButtonDisplay != null) {m_retryAdButtonDisplay.SetEnable(retryAdAvailable);}
        }
    }

    /// <summary>
    /// True while any skin that the minigame deals (Availability.Always) remains unowned.
    /// </summary>
    public static bool SkinAvailable()
    {
        int count = Game.Data.m_skins.FindAll((f) => f.m_availability == Availability.Always && !Game.User.m_skins.Contains(f.m_id)).Count;
        return count > 0;
    }
}
