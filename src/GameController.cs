/*
 * Runs one round of play and exposes its state through static accessors that read the live
 * instance registered in Awake. With no instance, each accessor returns a neutral default: 0,
 * false, null, or true for IsGameOver. StartGame resets the round, Update advances the clock while
 * it runs, and IncrementScore adds points. GameOver schedules DisplayGameOver one second later,
 * which settles best score, play time, frame rate and forced-ad counters, then spawns the
 * game-over prefab, publishes GameOverEvent and saves the user.
 */
using System;
using System.Collections;
using Bloop;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
  private static GameController Instance;

  public static int PreviousBestScore { get;  set; }
  public static bool DisplayForcedAd
  {
      get
      {
        if (Instance != null) {
          return Instance._displayForcedAd;
        }
        return false;
      }
  }

  public static SkinSetting Skin
  {
    get
    {
        if (Instance != null) {

          // Resolved lazily on first read as the user's selected skin, or a random one when none
          // is selected, then cached for the life of this instance.
          if (Instance._currentSkin == null) {
            Instance._currentSkin = Game.User.SkinSelected;
            if (Instance._currentSkin == null) {
              Instance._currentSkin = RandomSkin.GetRandom(false, false);
            }
          }

          return Instance._currentSkin;
        }
        return null;
    }
  }

  public static int Score
  {
    get
    {
      if (Instance == null) return 0;
      // Score accumulates as a float, and the cast truncates, so 12.9 points reads as 12.
      return (int)Instance._score;
    }
  }

  public static int CurrencyEarned
  {
    get
    {
      if (Instance == null) return 0;
      return Instance._currencyEarned;
    }
  }

  public static bool IsPaused
  {
    get
    {
      if (Instance == null) return false;
      return Instance._paused;
    }
    set
    {
      if (Instance != null) {
        Instance._paused = value;
      }
    }
  }

  public static bool IsResuming
  {
    get
    {
      if (Instance == null) return false;
      return Instance._resuming;
    }
    set
    {
      if (Instance != null) {
        Instance._resuming = value;
      }
    }
  }

  public static bool IsBestScore
  {
    get
    {
      if (Instance == null) return false;
      return Instance._bestScore;
    }
  }

  public GameObject m_gameOver;
  public Image m_tuto;

  /// <summary>
  /// Static, but reset to zero in each Awake; it counts only frames while the round is running and
  /// feeds the average frame rate in DisplayGameOver.
  /// </summary>
  private static int _frameCount;
  private float _currentTime;
  private float _score;
  private bool _resuming;
  private bool _paused;
  private bool _gameOver;
  private bool _started;
  private bool _bestScore;

  public static float CurrentTime
  {
    get
    {
      if (Instance == null) return 0f;
      return Instance._currentTime;
    }
  }

  public static bool IsGameOver
  {
    get
    {
      if (Instance == null) return true;
      return Instance._gameOver;
    }
  }

  public static bool IsStarted
  {
    get
    {
      if (Instance == null) return false;
      return Instance._started;
    }
  }

  public Animation m_blood;
  private SkinSetting _currentSkin;
  private int _currencyEarned;
  private int _currencyAtStart;
  private bool _displayForcedAd;


  void Awake()
  {
    _gameOver = false;
    _started = false;
    Instance = this;
    NotificationSystem.Subscribe(this);
    GameController._frameCount = 0;
  }

  public static void StartGame()
  {
    // IsGameOver is true with no instance, and _gameOver is reset only in Awake, so after a game
    // over a new round needs a freshly awakened controller.
    if (Instance != null && !GameController.IsStarted && !GameController.IsGameOver) {
      // Captured before play, so score notifications and the final best-score check compare
      // against the record as it stood at the start.
      GameController.PreviousBestScore = Game.User.m_bestScore;
      Instance._bestScore = false;
      Instance._score = 0f;
      Instance._currentTime = 0f;
      Instance._started = true;
      Instance._gameOver = false;
      Instance._paused = false;
      Instance._currencyAtStart = Game.User.m_currency;
      Instance._currencyEarned = 0;
      Game.User.m_gameCounter++;

      NotificationSystem.Publish(new StartGameEvent(true));
      NotificationSystem.Publish(new StartGameEvent(false));
    }
  }

  public static void Blood(bool p_shakeCamera)
  {

    if (Instance.m_blood != null) {
      Instance.m_blood.Rewind();
      Instance.m_blood.Play();
    }

    if(p_shakeCamera) {

        Hashtable l_args = new Hashtable();
        l_args.Add("x", 0.25f);
        l_args.Add("y", 0.25f);
        l_args.Add("time", 0.25f);
        l_args.Add("islocal", true);
        iTween.ShakePosition(Camera.main.gameObject, l_args);

    }
  }

  public void Resume()
  {
    PauseMenu.DisablePause();
  }

  public void HandleEvent(MissionSuccessEvent p_event)
  {
    InfoBar.DisplayMission(3f);
  }

  public void HandleEvent(MissionFailureEvent p_event)
  {
    InfoBar.DisplayMission(3f);
  }

  public void HandleEvent(CollectEvent p_event)
  {
    AudioSystem.PlaySFX("Currency");

    Game.User.AddCurrency(1);
    Game.User.m_currencyCount++;
    NotificationSystem.Publish(new CurrencyUpdateEvent());
  }

  public void HandleEvent(CurrencyUpdateEvent p_event)
  {
    // Earned currency is the difference from the balance captured in StartGame, so any change to
    // the balance during the round counts, not only collected pickups.
    _currencyEarned = Game.User.m_currency - _currencyAtStart;
  }

  public static void GameOver()
  {
    if (!GameController.IsGameOver) {
      Instance._gameOver = true;
      Instance.Invoke("DisplayGameOver", 1f);
    }
  }

  private void DisplayGameOver()
  {
      // The average frames per second over the round picks the target rate: 2700 frames in 50
      // seconds averages 54, above 45, so the target becomes 60.
      if (_frameCount / _currentTime > 45) {
        Application.targetFrameRate = 60;
      }
      else {
        Application.targetFrameRate = 30;
      }

      _bestScore = Score > PreviousBestScore;
      Bloop.Game.User.m_playTime += _currentTime;
      if (_bestScore) {
        Bloop.Game.User.m_bestScore = Score;
        NotificationSystem.Publish(new BestScoreUpdateEvent());
      }
      // Forced-ad counters only advance once the user has played at least one minigame; each such
      // round adds its whole seconds and one game.
      if (Bloop.Game.User.m_minigameCount > 0) {
        Bloop.Game.User.m_forcedAd += (int)_currentTime;
        Bloop.Game.User.m_forcedAdGameCount++;
      }
      if (!Bloop.Game.User.m_noAds) {
        // A skippable video follows three counted games or more than 30 counted seconds, but never
        // a round that set a new best score.
        if (Bloop.Game.User.m_forcedAdGameCount >= 3 || Bloop.Game.User.m_forcedAd > 30) {
          if (AdSystem.IsReadySkippableVideo() && !_bestScore) {
            _displayForcedAd = true;
            Bloop.Game.User.m_forcedAdCounter++;
            AdSystem.DisplayAdSkippableVideo();
          }
        }    
      }

      Instantiate(m_gameOver);
      NotificationSystem.Publish(new GameOverEvent((int)_score, _bestScore, _currencyEarned, _currentTime, _displayForcedAd));
      Bloop.Game.SaveUser();
  }

  void Update()
  {
    if (!GameController.IsPaused && GameController.IsStarted && !GameController.IsGameOver && !IsResuming) {
      _currentTime += Time.deltaTime;
      ++GameController._frameCount;

      // The tutorial image loses one alpha unit per second of running play, so from full opacity
      // it vanishes after about a second and is then disabled.
      if (m_tuto.gameObject.activeSelf) {
        Color l_color = m_tuto.color;
        l_color.a -= Time.deltaTime;
        m_tuto.color = l_color;
        if (l_color.a <= 0f) {
          m_tuto.gameObject.SetActive(false);
        }
      }
    }
  }

  public static void IncrementScore(float p_increment, bool p_notify)
  {

    Instance._score += p_increment;

    if (p_notify) {

      // The flag tells listeners whether the running score already beats the record from the start
      // of the round.
      NotificationSystem.Publish(new ScoreUpdateEvent(Instance._score > GameController.PreviousBestScore));

    }
  }
}
