/*
 * Drives the main menu screen: it sets which panels are visible from the game state and the static
 * Disabled flag, and at start it shows at most one reward popup. Start refreshes the mission, sets
 * the panels, and runs CheckSpecialSkin, which first updates the daily play streak and then queues
 * newly earned special skins in Game.User.m_animationSkinUnlocked. UpdateSkinUnlocked then takes
 * one skin from that queue and shows it, or shows the gift popup when the gift timer has run out.
 * The StartGameEvent, MissionResetEvent and GameOverEvent handlers redraw the panels or play the
 * hide animations.
 */
using System;
using UnityEngine;

using Bloop;

public class MenuController : MonoBehaviour
{
    public GameObject m_popupGift;
    public GameObject m_missionReminder;
    public GameObject m_bestScore;
    public GameObject m_currency;
    public GameObject m_score;
    public GameObject m_menu;
    public GameObject m_bottomBar;
    public GameObject m_hint;
    public GameObject m_mission;
    public GameObject m_prefabSkinSpecialUnlocked;
    GameObject _skinUnlocked;
    /// <summary>
    /// When true, the mission panel replaces the title menu, and the best score and currency are
    /// hidden outside a game.
    /// </summary>
    public static bool Disabled = false;

    public Animator m_animator;

    void Start()
    {
        NotificationSystem.Subscribe(this);

        //Check if mission system needs a refresh
        MissionSystem.RefreshMission();

        UpdateDisplay();
        CheckSpecialSkin();
        UpdateSkinUnlocked();

        AudioSystem.EnableMixer(false);
        AudioSystem.PlayMusic("Ambiant");
    }

    void CheckConsecutivePlay()
    {
        int todayDayOfYear = DateTime.Today.DayOfYear;
        // The day-of-year difference is reduced by Utils.ModPositive against the previous year's
        // length, so the count can continue across a new year.
        int daysElapsedSinceLastSession = Utils.ModPositive(todayDayOfYear - Game.User.m_lastSession, DateTime.IsLeapYear(DateTime.Today.Year - 1) ? 366 : 365);
        // A second call on the same day gives 0, so the streak and save are left alone.
        if (daysElapsedSinceLastSession > 0)
        {
            Game.User.m_lastSession = todayDayOfYear;
            // Only a gap of exactly one day extends the streak; any longer gap resets it to 0.
            if (daysElapsedSinceLastSession == 1)
            {
                Game.User.m_consecutivePlay++;
            }
            else
            {
                Game.User.m_consecutivePlay = 0;
            }
            Game.SaveUser();
        }
    }

    void CheckSpecialSkin()
    {
        CheckConsecutivePlay();

        Array values = Enum.GetValues(typeof(SpecialSkin));
        for (int i = 0; i < values.Length; i++)
        {
            // Each SpecialSkin value is matched to a skin by its integer value, so enum values
            // must equal skin ids.
            SpecialSkin key = (SpecialSkin)values.GetValue(i);

            SkinSetting setting = Game.Data.m_skins.Find(s => s.m_id == (int)key);
            // The skin is queued only if it is owned neither outright nor through the pending
            // queue, so a skin is never queued twice.
            if (setting != null && setting.m_availability == Availability.Special &&
                !Game.User.m_skins.Contains(setting.m_id) && !Game.User.m_animationSkinUnlocked.Contains(setting.m_id) &&
                setting.SpecialSkinProgression >= setting.SpecialSkinGoal)
            {
                Game.User.m_animationSkinUnlocked.Add(setting.m_id);
                NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Special, setting.m_id));
            }
        }
    }

    void UpdateSkinUnlocked()
    {
        // Only one unlock popup is open at a time: nothing is taken from the queue while
        // _skinUnlocked exists or while a game is running.
        if (!GameController.IsStarted && Game.User.m_animationSkinUnlocked.Count > 0 && m_prefabSkinSpecialUnlocked != null && _skinUnlocked == null)
        {
            int skinId = Game.User.m_animationSkinUnlocked[0];
            // The entry is removed before the lookup, so an id with no matching skin setting is
            // dropped without a popup.
            Game.User.m_animationSkinUnlocked.RemoveAt(0);

            SkinSetting actionSkin = Game.Data.m_skins.Find(f => f.m_id == skinId);
            if (actionSkin != null)
            {
                AudioSystem.PlaySFX("SkinUnlock");

                m_hint.SetActive(false);
                BlurSystem.BlurScreen(BlurMode.Normal);
                NotificationSystem.Publish(new PopupDisplayEvent());
                _skinUnlocked = Instantiate(m_prefabSkinSpecialUnlocked);
                _skinUnlocked.GetComponent<Canvas>().worldCamera = Camera.main;
                _skinUnlocked.GetComponent<SkinSettingDisplay>().SetSetting(actionSkin);
                _skinUnlocked.GetComponent<SkinSelection>().SetSetting(actionSkin);
                if (!Game.User.m_skins.Contains(skinId))
                {
                    Game.User.m_skins.Add(skinId);
                }
            }
        }
        else if (m_popupGift != null)
        {
            int remainingTime = GiftSystem.RemainingTime;
            if (remainingTime <= 0)
            {
                BlurSystem.BlurScreen(BlurMode.Normal);
                NotificationSystem.Publish(new PopupDisplayEvent());
                GameObject popup = Instantiate(m_popupGift);
                CurrencyDisplay popupDisplay = popup.GetComponent<CurrencyDisplay>();
                popupDisplay.m_text.text = Utils.FormatNumber(Game.User.m_currency);
            }
        }
    }

    void UpdateDisplay()
    {
        bool displayScore = true;

        m_mission.SetActive(Disabled);
        m_menu.SetActive(!Disabled);
        m_bestScore.SetActive(!GameController.IsGameOver && Game.User.m_gameCounter > 0 && !GameController.IsStarted && !Disabled);
        m_currency.SetActive(!GameController.IsGameOver && (GameController.IsStarted || (Game.User.m_gameCounter > 0 && !Disabled)));
        // displayScore is always true here, so the score shows only while a game is running and
        // not over.
        m_score.SetActive(!GameController.IsGameOver && GameController.IsStarted == displayScore);
        m_bottomBar.SetActive(Game.User.m_gameCounter > 0);

        m_missionReminder.SetActive(false);
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        AudioSystem.PlayMusic("MusicGame");
        if (p_event.m_delay)
        {
            if (m_animator != null)
            {
                if (Disabled)
                {
                    // Invoke finds the method by its name string, so renaming PlaySound would
                    // silently stop the sound.
                    Invoke("PlaySound", 0.15f);
                    m_animator.SetTrigger("MissionHide");
                }
                else
                {
                    m_animator.SetTrigger("TitleHide");
                }
            }
            UpdateDisplay();
        }
    }

    public void PlaySound()
    {
        AudioSystem.PlaySFX("PanelAppear");
    }

    public void HandleEvent(MissionResetEvent p_event)
    {
        // The mission reminder shows for 4 seconds only while the current mission is unfinished
        // and the title menu is visible.
        if (!Game.User.MissionCurrent.Success && !Disabled)
        {
            InfoBar.DisplayMission(4f);
        }
    }

    public void HandleEvent(GameOverEvent p_event)
    {
        UpdateDisplay();
    }
}
