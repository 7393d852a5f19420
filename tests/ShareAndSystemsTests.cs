/*
 * Plays the game's scenes through a scripted Session and checks sharing, the leaderboard, sound,
 * text lookup, scene transitions, analytics, credits and the sky. Each Session takes commands such
 * as "click", "tap", "wait", "show" and "quit" and returns the text they print. Tests then assert
 * on that text and on global state such as Game.User, GameController.Score and ScreenshotSystem.
 * Some sessions take a callback that presets the player's data, and one test reopens a session on
 * the same save folder to check saved settings. Statics are read after the commands that set them,
 * so each value belongs to the last round played.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Bloop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Share, leaderboard, sound, language, scene changes, analytics, credits and the sky, through the scenes as the host builds them.</summary>
    public class ShareAndSystemsTests
    {
        /// <summary>
        /// Looked up on every access, so after a scene change it returns whichever instance is
        /// live, or null if there is none.
        /// </summary>
        static AudioSystem Audio
        {
            get { return UnityEngine.Object.FindObjectOfType<AudioSystem>(); }
        }

        /// <summary>
        /// Found on every access, like Audio, so it follows scene reloads.
        /// </summary>
        static BackgroundParallax Sky
        {
            get { return UnityEngine.Object.FindObjectOfType<BackgroundParallax>(); }
        }

        /// <summary>
        /// Regex.Escape makes the line match literally, so quotes, dots and brackets count as
        /// themselves; for example, "a.b a.b" contains "a.b" twice, while "axb" does not count.
        /// Matches do not overlap.
        /// </summary>
        static int Count(string p_text, string p_line)
        {
            return Regex.Matches(p_text, Regex.Escape(p_line)).Count;
        }

        /// <summary>Two games: the gift popup closed, a tap and the fall, then the restart.</summary>
        static void TwoGames(Session p_session)
        {
            // Two rounds in a row: close the gift popup, tap to start, and wait 4 s for the fall;
            // then restart, wait 1 s for the new scene, and play the same way again.
            p_session.Run("click Popup.Close", "tap", "wait 4", "click LoadScene.Load", "wait 1", "click Popup.Close", "tap", "wait 4");
        }

        // 1. Share a score

        [Fact]
        public void ShareAScoreFromTheAfterGameCard()
        {
            // The share card appears only on the second after-game screen, so both rounds are
            // played first.
            Session s = new Session();
            TwoGames(s);

            // The second after-game screen shows the share card; its preview is the capture of the round's start.
            Assert.Contains("ShareCard", s.Show());
            // The card's preview image must hold the very sprite ScreenshotSystem kept, not a
            // copy, as Assert.Same checks.
            Image preview = UnityEngine.Object.FindObjectOfType<ScreenshotController>().m_image;
            Assert.NotNull(preview.sprite);
            Assert.Same(ScreenshotSystem.GetSprite(), preview.sprite);

            // Sharing twice, with 2 s between, is expected to print two share lines but only one
            // analytics event and a share count of 1, so a repeat share from the same card is not
            // counted again.
            string shared = s.Run("click ScreenshotController.ShareScore", "wait 2", "click ScreenshotController.ShareScore", "wait 2");
            Assert.True(File.Exists(Path.Combine(s.SaveFolder, "screenshot.png")));
            // The score is read after the run, so the message carries the second round's score.
            Assert.Equal(2, Count(shared, "share: \"I scored " + GameController.Score + " points! Can you beat me?\" with " + ScreenshotSystem.FilePath()));
            Assert.Equal(1, Count(shared, "analytics: ShareScore"));
            Assert.Equal(1, Game.User.m_shareCount);
        }

        [Fact]
        public void TheScreenIsCapturedAtTheStartAndEveryTwentySecondsOfPlay()
        {
            // Tapping starts play, and a capture is expected at that moment.
            Session s = new Session();
            s.Run("click Popup.Close", "tap");
            Sprite start = ScreenshotSystem.GetSprite();
            Assert.NotNull(start);

            // At 18 s of flight the twenty-second capture is not due yet, so the sprite is still
            // the start one.
            s.Fly(18f);
            Assert.Same(start, ScreenshotSystem.GetSprite());
            // The 5 s spent paused must not advance the capture timer.
            s.Run("click PauseMenu.Pause", "wait 5");
            Assert.Same(start, ScreenshotSystem.GetSprite());
            // After resuming, the further play crosses the twenty-second mark and a new sprite
            // replaces the start one.
            s.Run("click Resume.Trigger", "wait 3");
            s.Fly(1.5f);
            Assert.NotSame(start, ScreenshotSystem.GetSprite());
        }

        // 2. Share a skin

        [Fact]
        public void ShareASkinFromItsPopup()
        {
            // Three shares made before: at the menu the special skin of shares is unlocked, in its popup.
            Session s = new Session(null, () => Game.User.m_shareCount = 3);
            // With three shares preset, the Messenger skin is unlocked and its popup is on screen
            // at the menu.
            Assert.Contains("Name: Messenger", s.Show());

            // The "show" right after the click catches the ShareSkin clone while it is still on
            // screen; the output of the following 1.5 s is appended so both parts are searched.
            string shared = s.Run("click SkinSettingDisplay.Share", "show");
            Assert.Contains("ShareSkin(Clone)", shared);
            shared += s.Run("wait 1.5");
            Assert.Contains("share: \"I just unlocked Messenger!\" with " + ScreenshotSystem.FilePath(), shared);
            Assert.True(File.Exists(Path.Combine(s.SaveFolder, "screenshot.png")));
            Assert.Contains("analytics: ShareSkin", shared);
            // The three preset shares plus this one give 4.
            Assert.Equal(4, Game.User.m_shareCount);
            // Once the share is done, the ShareSkin clone is gone from the screen.
            Assert.DoesNotContain("ShareSkin(Clone)", s.Show());
        }

        // 3. Leaderboard

        [Fact]
        public void TheLeaderboardTakesEachScoreAndShows()
        {
            Session s = new Session();
            // Closing the gift popup also signs in to the social service, which the output
            // reports.
            Assert.Contains("social: signed in as local player", s.Run("click Popup.Close"));
            string over = s.Run("tap", "wait 4");
            // Read after the round ends, this is the score that should have been reported to the
            // board and shown by it.
            int score = GameController.Score;
            Assert.Contains("leaderboard: score " + score + " reported to leaderboard_best_score_android", over);
            Assert.Contains("leaderboard: leaderboard_best_score_android: " + score, s.Run("click Leaderboard.Open"));
        }

        // 4. Sound

        [Fact]
        public void EachScreenPlaysItsMusicPauseSilencesEffectsAndButtonsClick()
        {
            // The player is preset with 500 coins before the minigame is opened at the end.
            Session s = new Session(null, () => Game.User.m_currency = 500);
            // The effects source is captured once so that the same source is checked across pause
            // and resume.
            AudioSource sfx = Audio.m_sfx;
            string menu = s.Run("click Popup.Close", "show");
            Assert.Contains("sound Ambiant", menu);
            Assert.Contains("one-shot UIBack", menu);

            // The pause click's UIOk sound must be the last line printed, so the mute takes effect
            // only after the click sound.
            string paused = s.Run("tap", "wait 1.5", "click PauseMenu.Pause", "show");
            Assert.Contains("sound MusicGame", paused);
            Assert.EndsWith("one-shot UIOk\n", paused);
            Assert.True(sfx.mute);
            s.Run("click Resume.Trigger");
            Assert.False(sfx.mute);

            // After a further 8 s of play the minigame is opened, and it plays its own music.
            Assert.Contains("sound MusicMinigame", s.Run("wait 8", "click MinigameController.OpenMinigame", "wait 1", "show"));
        }

        [Fact]
        public void MuteSwitchesLastAndAnAdSilencesEverythingWhileItPlays()
        {
            // A returning player (the bottom bar shows) whose next gift offers the double-reward ad.
            Session s = new Session(null, () => { Game.User.m_gameCounter = 1; Game.User.m_giftCounter = 1; });
            // The gift is claimed and, after 2 s, the double-reward ad is watched; while the ad
            // plays, the music is expected to be muted.
            s.Run("click GiftController.Claim", "wait 2", "click DoubleReward.Watch");
            Assert.Contains("sound Ambiant (muted)", s.Show());
            // Closing the popup during the ad plays no click sound.
            Assert.DoesNotContain("one-shot", s.Run("click Popup.Close", "show"));
            // About 2 s later the ad is over and the mute is lifted.
            Assert.DoesNotContain("(muted)", s.Run("wait 2", "show"));

            s.Run("click MuteMusic:Mute.SwitchMute", "click MuteSFX:Mute.SwitchMute", "quit");
            // A new session on the same save folder reloads both mute switches.
            Session again = new Session(s.SaveFolder);
            Assert.Contains("sound Ambiant (muted)", again.Show());
            // Unmuting the music plays no click, because effects are still muted, as the last
            // assert confirms.
            string unmuted = again.Run("click MuteMusic:Mute.SwitchMute", "show");
            Assert.DoesNotContain("one-shot", unmuted);
            Assert.DoesNotContain("(muted)", unmuted);
            Assert.True(Game.User.m_sfxMute);
        }

        // 5. Language

        [Fact]
        public void TheScreensTextsComeFromTheEnglishFile()
        {
            Session s = new Session();
            s.Run("click Popup.Close", "tap", "wait 1.5", "click PauseMenu.Pause");
            // Every Localize component under every root, including inactive ones in the pause
            // menu's tree.
            Localize[] texts = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Localize>()).ToArray();
            Assert.NotEmpty(texts);
            // The key is passed as the failure message so a missing key names itself.
            Assert.All(texts, t => Assert.True(LanguageManager.HasStringForKey(t.m_key), t.m_key));
            Assert.All(texts, t => Assert.Equal(LanguageManager.GetStringForKey(t.m_key), t.m_text.text));
            Assert.Contains("Title: Paused", s.Show());
        }

        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time; two GetDirectoryName
        /// steps go from root/tests/ShareAndSystemsTests.cs up to root, where the src and host
        /// folders are looked for.
        /// </summary>
        static string SourceFolder([CallerFilePath] string p_path = null)
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(p_path));
        }

        [Fact]
        public void EveryKeyOfTheScriptsAndScenesHasAnEnglishTextAndAMissingKeyShowsItself()
        {
            Session.Fresh();
            string root = SourceFolder();
            List<string> keys = new List<string>();
            foreach (string file in Directory.GetFiles(Path.Combine(root, "src"), "*.cs"))
            {
                // Only literal first arguments are collected: GetStringForKey("share.score") gives
                // share.score, while a key held in a variable is not found.
                keys.AddRange(Regex.Matches(File.ReadAllText(file), "GetStringForKey\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value));
            }
            foreach (string file in Directory.GetFiles(Path.Combine(root, "host"), "*.cs"))
            {
                // The non-greedy [^;]*? stays within one statement and takes the lowercase dotted
                // literal just before the closing bracket; Label(x, "menu.title") gives
                // menu.title, and text with capitals or spaces is not taken.
                keys.AddRange(Regex.Matches(File.ReadAllText(file), "Label\\([^;]*?\"([a-z][a-z0-9.]*)\"\\)").Select(m => m.Groups[1].Value));
            }
            // Mission texts are keys as well, resolved through the same lookup.
            keys.AddRange(Game.Data.m_missions.Select(m => m.m_text));
            // These two keys show that both scans found files; without them, an empty key list
            // would pass the check below.
            Assert.Contains("share.score", keys);
            Assert.Contains("menu.title", keys);
            Assert.All(keys, k => Assert.True(LanguageManager.HasStringForKey(k), k));
            // The special skins' hints are looked up by the skin's name.
            Assert.All(Game.Data.m_skins.Where(k => k.m_availability == Availability.Special), k => Assert.DoesNotContain("info.special", k.Hint));

            // A missing key comes back unchanged, so it shows on screen as the key itself; a null
            // key gives an empty string.
            Assert.Equal("no.such.key", LanguageManager.GetStringForKey("no.such.key"));
            Assert.Equal(string.Empty, LanguageManager.GetStringForKey(null));
        }

        // 6. Scene changes

        [Fact]
        public void AMissionSuccessFlashesAndARestartFadesOutAndIn()
        {
            Session s = new Session();
            s.Run("click Popup.Close", "tap");
            // 40 s of flight is enough to complete the current mission.
            s.Fly(40f);
            Assert.True(Game.User.MissionCurrent.Success);
            string screen = string.Empty;
            // The flash is polled every 0.05 s for up to 200 steps, or 10 s; the leading newline
            // matches "Flash" only at the start of a line.
            for (int i = 0; i < 200 && !screen.Contains("\nFlash"); i++)
            {
                screen = s.Run("wait 0.05", "show");
            }
            Assert.Contains("GameOver(Clone)", screen);
            Assert.Contains("\nFlash", screen);
            // The flash is expected to be over within 1.1 s.
            Assert.DoesNotContain("\nFlash", s.Run("wait 1.1", "show"));

            // The fade starts over the old screen while GameOver is still shown.
            screen = s.Run("click LoadScene.Load", "show");
            Assert.Contains("\nFade", screen);
            Assert.Contains("GameOver(Clone)", screen);
            // At 0.35 s the old scene has been replaced, but the fade is still running; by 0.7 s
            // it is done.
            screen = s.Run("wait 0.35", "show");
            Assert.Contains("\nFade", screen);
            Assert.DoesNotContain("GameOver(Clone)", screen);
            Assert.DoesNotContain("\nFade", s.Run("wait 0.35", "show"));
        }

        [Fact]
        public void ALoadSceneWithAnAutoLoadTimeLoadsItsSceneByItself()
        {
            // The minigame's new-skin popup, left alone, goes back to the game after its 10 seconds.
            Session s = new Session(null, () => Game.User.m_currency = 500);
            s.Run("click MinigameController.OpenMinigame", "wait 2");
            MinigameHook hook = UnityEngine.Object.FindObjectOfType<MinigameHook>();
            // The hook is moved in 0.016 s steps, up to 600 of them (about 9.6 s), until it is
            // within 0.5 units of the new skin on x, so the dive lands on it.
            for (int i = 0; i < 600 && Mathf.Abs(hook.transform.position.x - hook.m_newSkinRoot.position.x) >= 0.5f; i++)
            {
                s.Run("wait 0.016");
            }
            s.Run("click MinigameSystem.TriggerDive");
            // The new-skin popup is polled for up to 10 s, so its own timer starts from about when
            // it appears.
            for (int i = 0; i < 200 && !s.Show().Contains("PopupNewSkin(Clone)"); i++)
            {
                s.Run("wait 0.05");
            }

            // At 9.8 s the popup's 10 s auto-load has not fired, but after 0.6 s more (10.4 s) the
            // game scene is loaded.
            Assert.Contains("scene SceneMinigame", s.Run("wait 9.8", "show"));
            Assert.Contains("scene SceneGame", s.Run("wait 0.6", "show"));
        }

        // 7. Analytics

        [Fact]
        public void AnalyticsReportEachGameOnceAcrossRestarts()
        {
            Session s = new Session();
            TwoGames(s);
            // Output is everything the session has printed across both rounds.
            string output = s.Output;
            Assert.Contains("analytics: GameStart MissionName=Mission 1 0 MissionGameCount=1", output);
            Assert.Equal(2, Count(output, "analytics: GameStart"));
            Assert.Equal(2, Count(output, "analytics: GameOver Timer="));
            Assert.Contains("Currency=0 Score=" + GameController.Score, output);
            // Even after the restart, only one tracker remains.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TrackingAnalytics>());
        }

        [Fact]
        public void TheGameOverReportsOnlyTheCoinsOfItsRound()
        {
            Session s = new Session();
            // Claiming the gift adds 500 coins to the balance before play, yet the round reports
            // 0, its own coins only.
            string over = s.Run("click GiftController.Claim", "wait 2", "click Popup.Close", "tap", "wait 4");
            Assert.Equal(500, Game.User.m_currency);
            Assert.Contains("Currency=0 Score=", over);
        }

        [Fact]
        public void EachReportedEventCarriesItsValuesOnceWhateverTheCopies()
        {
            Session.Fresh();
            StringWriter output = new StringWriter();
            // Printed lines are captured in this writer instead of the session's output.
            Engine.Out = output;
            // Two trackers are added directly, so each event is heard by two copies.
            new GameObject("TrackingAnalytics").AddComponent<TrackingAnalytics>();
            new GameObject("TrackingAnalytics").AddComponent<TrackingAnalytics>();
            NotificationSystem.Publish(new MinigameStartEvent(3));
            NotificationSystem.Publish(new MinigameRetryEvent("RetryAd", 4));
            NotificationSystem.Publish(new MinigameSuccessEvent(5));
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Minigame, 7));
            NotificationSystem.Publish(new DisplayAdEvent(AdType.Currency, 150));
            NotificationSystem.Publish(new WatchAdEvent(AdType.DoubleRewardGift, 300));
            // A skippable ad not completed reports Complete=0.
            NotificationSystem.Publish(new VideoAdSkippableCompleteEvent(false));
            NotificationSystem.Publish(new BuyProductEvent("Collection"));
            NotificationSystem.Publish(new ShareSkinEvent());
            string reported = output.ToString();
            Assert.Contains("analytics: MinigameStart Difficulty=3", reported);
            Assert.Contains("analytics: MinigameRetry Type=RetryAd Difficulty=4", reported);
            Assert.Contains("analytics: MinigameSuccess Difficulty=5", reported);
            // Skin id 7 is reported under the name Skin7.
            Assert.Contains("analytics: NewSkin Skin=Skin7 Type=Minigame", reported);
            Assert.Contains("analytics: DisplayAd Currency=150 AdType=Currency", reported);
            Assert.Contains("analytics: WatchAd Currency=300 AdType=DoubleRewardGift", reported);
            Assert.Contains("analytics: ForcedAd Complete=0", reported);
            Assert.Contains("analytics: BuyProduct Source=Collection", reported);
            // Though two copies listen, the share is reported only once.
            Assert.Equal(1, Count(reported, "analytics: ShareSkin"));
        }

        // 8. Credits

        [Fact]
        public void TheCreditsListTheLinksAndOpenThem()
        {
            // A returning player: the menu's bottom bar shows.
            Session s = new Session(null, () => Game.User.m_gameCounter = 1);
            string screen = s.Run("click Popup.Close", "click CreditsButton:Popup.DisplayPopup", "show");
            Assert.Contains("Credits(Clone)", screen);
            // There is one credits cell for each link in the game data.
            Assert.Equal(Game.Data.m_urlLinks.Count, Count(screen, "CreditsCell(Clone)"));
            Assert.All(Game.Data.m_urlLinks, l => Assert.Contains("Name: " + l.m_name, screen));

            // The tap does not start a game under the credits; the expected link is the last one,
            // and the click with argument 1 the first.
            Assert.Contains("url: " + Game.Data.m_urlLinks.Last().m_url, s.Run("tap", "click OpenUrl.Open"));
            Assert.Contains("url: " + Game.Data.m_urlLinks.First().m_url, s.Run("click OpenUrl.Open 1"));
            // Taps and clicks in the credits leave the game unstarted; it starts only after the
            // popup is closed.
            Assert.False(GameController.IsStarted);
            Assert.DoesNotContain("Credits(Clone)", s.Run("click Popup.Close", "show"));
            s.Run("tap");
            Assert.True(GameController.IsStarted);
        }

        // 9. The sky

        [Fact]
        public void TheSkyTurnsWithPlayRainsInTheSeventhMinuteAndThunderCloudsCount()
        {
            // 340 s played before: the day starts 370 s in, in the rain; the mission is to fly through thunder clouds.
            Session s = new Session(null, () =>
            {
                // 340 s of play puts the sky in its rain period from the start.
                Game.User.m_playTime = 340f;
                Game.User.m_mission = new Mission(Game.Data.m_missions.Find(m => m.m_index == 10), 0);
            });
            Assert.Contains("sound Rain", s.Run("click Popup.Close", "show"));
            Assert.True(BackgroundParallax.Raining);
            float thunder = 0f;
            // Thunder is polled every 0.5 s for at most 21 s and is expected to start between 10 s
            // and 20.5 s.
            while (!Sky.m_thunder.isPlaying && thunder < 21f)
            {
                s.Run("wait 0.5");
                thunder += 0.5f;
            }
            Assert.InRange(thunder, 10f, 20.5f);
            Assert.Contains("one-shot Thunder", s.Show());

            s.Run("wait 1");
            // Over 5 s at the menu the sky colour stays the same, since it turns only with play.
            Color menu = Sky.m_object.GetColor("_Color");
            s.Run("wait 5");
            Assert.Equal(menu, Sky.m_object.GetColor("_Color"));

            s.Run("tap");
            // 9 s of flight must carry the player past x = 14.5 and through the thunder clouds,
            // completing the mission (progression 1).
            s.Fly(9f);
            Assert.True(GameplayController.PlayerPosition.x > 14.5f);
            Assert.Equal(1f, Game.User.MissionCurrent.m_progression);
            Color play = Sky.m_object.GetColor("_Color");
            Assert.NotEqual(menu, play);
            // The played colour must equal the gradient's current value exactly.
            Assert.Equal(BackgroundParallax.GradientObject, play);
            // Collectables share the sky's material itself, so they take on its colour.
            Assert.Same(Sky.m_object, UnityEngine.Object.FindObjectOfType<Collectable>().GetComponent<SpriteRenderer>().sharedMaterial);
            Color bird = GameplayController.BirdLeader.m_skinDisplay.m_particles.material.color;
            // The bird's particles follow the sky colour, with the summed difference of the red,
            // green and blue channels within 0.01.
            Assert.InRange(Mathf.Abs(bird.r - play.r) + Mathf.Abs(bird.g - play.g) + Mathf.Abs(bird.b - play.b), 0f, 0.01f);
        }
    }
}
