/*
 * Plays whole sessions of SceneGame and checks the gift, reminder, coins-ad and interstitial rules
 * by matching the printed screen. Each Session takes a lambda that edits the save in Game.User,
 * then runs script lines such as "tap", "wait 3.5", "click Type.Method", "background N" and
 * "show", returning what they printed. Tests read Game.User back after playing.
 * Advertisement.NextResult is static, so a test that changes it puts Finished back. AfterARound
 * and Offer build on Round and GiftClaimed to reach the interstitial after a third counted game.
 */
using System.Text.RegularExpressions;
using Bloop;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    /// <summary>Issue 5: the daily gift, its double, the reminder, the coins ad and the forced interstitial, through SceneGame.</summary>
    public class GiftAndAdTests
    {
        /// <summary>
        /// A round is one tap and 3.5 s of play, ending on the game-over screen. Restart clicks
        /// that screen's restart button, built by GameOverScreen to load SceneGame, and waits 1 s
        /// for the new scene.
        /// </summary>
        static readonly string[] Round = { "tap", "wait 3.5" };
        static readonly string[] Restart = { "click LoadScene.Load", "wait 1" };

        /// <summary>A save where a gift was claimed and the next is an hour away: the menu shows no gift popup.</summary>
        static void GiftClaimed()
        {
            Game.User.m_giftCounter = 1;
            // Timestamps count seconds, so 3600 puts the next gift an hour away. After three
            // rounds, ReminderAndNotification sees this as 01:00:00 or just under.
            Game.User.m_nextGiftTimestamp = Utils.Timestamp() + 3600;
        }

        static void Rounds(Session p_session, int p_count)
        {
            for (int i = 0; i < p_count; i++)
            {
                // Restart runs only between rounds, so a count of 3 runs round, restart, round,
                // restart, round and stays on the third game-over screen.
                if (i > 0)
                {
                    p_session.Run(Restart);
                }
                p_session.Run(Round);
            }
        }

        [Fact]
        public void ClaimTheGift()
        {
            var s = new Session();
            Assert.Contains("PopupGift(Clone)", s.Show());

            // The first gift pays 500, but Currency stays 0 while the popup plays. The Claim
            // button is gone at once.
            string claimed = s.Run("click GiftController.Claim", "show");
            Assert.Contains("Amount: 500", claimed);
            Assert.Contains("Currency: 0", claimed);
            Assert.DoesNotContain("ClaimButton", claimed);

            // After 2 s the 500 is paid, with the Reward sound, RewardFX and then the Continue
            // button.
            string ended = s.Run("wait 2", "show");
            Assert.Contains("Currency: 500", ended);
            Assert.Contains("one-shot Reward", ended);
            Assert.Contains("RewardFX\n  Buttons", ended);
            Assert.Contains("Continue", ended);
            // A second click finds no Claim button shown, and the save keeps 500, not 1000.
            Assert.Contains("no shown button of GiftController.Claim", s.Run("click GiftController.Claim"));
            Assert.Equal(500, Game.User.m_currency);
        }

        [Fact]
        public void WaitForTheNextGift()
        {
            var s = new Session();
            s.Run("click GiftController.Claim", "wait 2");
            // After the first claim the next gift is three hours away. With 300 s in the
            // background the timer reads 02:55:00, or a few seconds less when the 2 s wait after
            // the claim is counted.
            Assert.Matches(new Regex("NextTimer\\s+Text: Next gift in 02:5(5:00|4:5\\d)"), s.Run("background 300", "show"));

            // An hour more (1 h 05 in all) still brings no gift. Two hours more (3 h 05) brings
            // the popup back, and this second gift pays 100: 500 + 100 = 600.
            string hourLater = s.Run("background 3600", "wait 1", "show");
            Assert.DoesNotContain("PopupGift", hourLater);

            Assert.Contains("PopupGift(Clone)", s.Run("background 7200", "wait 1", "show"));
            Assert.Contains("Amount: 100", s.Run("click GiftController.Claim", "wait 2", "show"));
            Assert.Equal(600, Game.User.m_currency);
        }

        [Fact]
        public void DoubleTheGift()
        {
            // With m_giftCounter at 1 this claim is the second gift, worth 100, and the double is
            // offered.
            var s = new Session(null, () => Game.User.m_giftCounter = 1);
            string claimed = s.Run("click GiftController.Claim", "wait 2", "show");
            Assert.Contains("Label: Watch a video to double your reward", claimed);

            // The ambient sound is muted while the ad plays. Once it finishes, the 100 is doubled
            // to 200, WatchButton is gone, the sound plays again and one watch is counted.
            string watching = s.Run("click DoubleReward.Watch", "show");
            Assert.Contains("ad: shown rewardedVideo", watching);
            Assert.Contains("sound Ambiant (muted)", watching);

            string paid = s.Run("wait 3", "show");
            Assert.Contains("Currency: 200", paid);
            Assert.DoesNotContain("WatchButton", paid);
            Assert.Contains("sound Ambiant\n", paid);
            Assert.Equal(1, Game.User.m_adWatchCount);
        }

        [Fact]
        public void ReminderAndNotification()
        {
            var s = new Session(null, GiftClaimed);
            Rounds(s, 3);
            string card = s.Show();
            // Three rounds after the gift was set an hour away, the card reads 00:5x:xx or
            // 01:00:00 and still offers the reminder.
            Assert.Matches(new Regex("GiftCard\\s+Text: Next gift in (00:5\\d:\\d\\d|01:00:00)\\s+Reminder\\s+RemindButton"), card);

            s.Run("click GiftController.RegisterPush");
            Assert.True(Game.User.m_localNotificationReminderAsked);
            Assert.DoesNotContain("Reminder", s.Show());

            string back = s.Run("background", "show");
            // Going to the background schedules notification #1 about an hour ahead (3xxx s);
            // coming back cancels it, and the game-over screen stays.
            Assert.Matches(new Regex("notification: #1 scheduled in 3\\d\\d\\d s: \"\" \"Your gift is ready!\"\\s+notification: #1 cancelled"), back);
            Assert.Contains("GameOver(Clone)", back);

            // 700 s away is past the ten-minute limit, so the game reloads to the start screen.
            string reloaded = s.Run("background 700", "wait 1", "show");
            Assert.DoesNotContain("GameOver(Clone)", reloaded);
            Assert.Contains("Hint: Tap to start", reloaded);
        }

        [Fact]
        public void RewardedCoins()
        {
            var s = new Session(null, () => { GiftClaimed(); Game.User.m_currency = 400; });
            Assert.Contains("Label: Watch a video to get more coins", s.Run(Round[0], Round[1], "show"));

            string watching = s.Run("click AdRewardController.Watch", "show");
            Assert.Contains("ad: shown rewardedVideo", watching);
            Assert.Contains("sound MusicGame (muted)", watching);

            string popup = s.Run("wait 1.5", "show");
            // The reward is 150 or 300, so 400 coins become 550 or 700.
            Assert.Matches(new Regex("PopupAdReward\\(Clone\\)\\s+Currency: (550|700)\\s+Reward: (150|300)"), popup);
            Assert.Contains(Game.User.m_currency, new[] { 550, 700 });
            Assert.Equal(7, Game.User.m_adRewardStack.Count);
            // The popup's Close button shows 2 s later.
            Assert.Contains("  Close", s.Run("wait 2", "show"));
        }

        [Fact]
        public void ForcedInterstitial()
        {
            var s = new Session(null, () => { GiftClaimed(); Game.User.m_minigameCount = 1; Game.User.m_bestScore = 1000; });
            // Two rounds from this save count two games and show no interstitial.
            Rounds(s, 2);
            Assert.Equal(2, Game.User.m_forcedAdGameCount);
            Assert.DoesNotContain("ad: shown video", s.Output);

            // The third game shows the interstitial and then the Bundle offer at $0.99.
            // m_forcedAdGameCount and m_forcedAd go back to 0, and m_forcedAdCounter rises to 1.
            string third = s.Run(Restart[0], Restart[1], Round[0], Round[1], "show");
            Assert.Contains("ad: shown video", third);
            Assert.Matches(new Regex("  Bundle\\s+Title: Special bundle\\s+Price: \\$0\\.99"), third);
            Assert.Equal(0, Game.User.m_forcedAdGameCount);
            Assert.Equal(0, Game.User.m_forcedAd);
            Assert.Equal(1, Game.User.m_forcedAdCounter);
        }

        [Fact]
        public void GiftPaysAndShowsDoubleWithTheDoubleCoinsSkin()
        {
            // The ActionSkin.Double skin doubles the first gift from 500 to 1000.
            var s = new Session(null, () => Game.User.m_skins.Add((int)ActionSkin.Double));
            Assert.Contains("Amount: 1000", s.Run("click GiftController.Claim", "wait 2", "show"));
            Assert.Equal(1000, Game.User.m_currency);
        }

        [Fact]
        public void GiftDoubleIsOfferedFromTheSecondGiftAndPaysOnlyForAFinishedAd()
        {
            var first = new Session();
            // The first gift never offers the double.
            Assert.DoesNotContain("WatchButton", first.Run("click GiftController.Claim", "wait 2", "show"));

            foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
            {
                var s = new Session(null, () => Game.User.m_giftCounter = 1);
                s.Run("click GiftController.Claim", "wait 2");
                Advertisement.NextResult = result;
                // finally puts Finished back even when the assert fails, so the next pass and
                // later tests get a finished ad.
                try
                {
                    Assert.Contains("WatchButton", s.Run("click DoubleReward.Watch", "wait 3", "show"));
                }
                finally
                {
                    Advertisement.NextResult = ShowResult.Finished;
                }
                // After a Skipped or Failed ad the second gift stays at 100, WatchButton stays,
                // and no watch is counted.
                Assert.Equal(100, Game.User.m_currency);
                Assert.Equal(0, Game.User.m_adWatchCount);
            }
        }

        [Fact]
        public void BackgroundSchedulesOnlyAPendingGiftAndReloadsAfterTenMinutes()
        {
            var ready = new Session();
            MenuController menu = UnityEngine.Object.FindObjectOfType<MenuController>();
            // 590 s away is under the ten-minute limit. No notification is scheduled while the
            // gift is still unclaimed, and the same MenuController lives on.
            Assert.DoesNotContain("notification:", ready.Run("background 590", "wait 1"));
            Assert.Same(menu, UnityEngine.Object.FindObjectOfType<MenuController>());

            var claimed = new Session(null, GiftClaimed);
            menu = UnityEngine.Object.FindObjectOfType<MenuController>();
            // With the gift claimed, 601 s away schedules the reminder and reloads the scene, so
            // FindObjectOfType returns a new MenuController.
            string back = claimed.Run("background 601", "show");
            Assert.Contains("notification: #1 scheduled in", back);
            Assert.NotSame(menu, UnityEngine.Object.FindObjectOfType<MenuController>());
            Assert.Contains("MissionCard\n        Title: Mission 1", back);
        }

        [Fact]
        public void CoinsAdOnEveryOtherScreenOnlyWhenShortBy1To150()
        {
            // With 350 coins, short by 150 of the 500 that the cases below fit, the card shows
            // after the first and third rounds but not the second.
            var s = new Session(null, () => { GiftClaimed(); Game.User.m_currency = 350; });
            for (int i = 0; i < 3; i++)
            {
                if (i > 0)
                {
                    s.Run(Restart);
                }
                Assert.Equal(i != 1, s.Run(Round[0], Round[1], "show").Contains("AdRewardCard"));
            }

            // 349 coins are short by 151 and 500 by 0, both outside 1 to 150, so the card never
            // shows.
            foreach (int currency in new[] { 349, 500 })
            {
                var far = new Session(null, () => { GiftClaimed(); Game.User.m_currency = currency; });
                Assert.DoesNotContain("AdRewardCard", far.Run(Round[0], Round[1], "show"));
            }
        }

        [Fact]
        public void InterstitialAfterThreeGamesOrThirtySecondsButNotOnBestScoreNoAdsOrBeforeAMinigame()
        {
            // Each AfterARound starts from two counted games. Zero games with m_forcedAd at 30
            // still shows the ad. A best score of 0, no-ads, or no minigame played yet each
            // prevent it.
            Assert.Contains("ad: shown video", AfterARound(u => { u.m_forcedAdGameCount = 0; u.m_forcedAd = 30; }).Output);
            Assert.DoesNotContain("ad: shown video", AfterARound(u => u.m_bestScore = 0).Output);
            Assert.DoesNotContain("ad: shown video", AfterARound(u => u.m_noAds = true).Output);
            Assert.DoesNotContain("ad: shown video", AfterARound(u => u.m_minigameCount = 0).Output);
            // The round before the first minigame leaves the game count at 2, uncounted.
            Assert.Equal(2, Game.User.m_forcedAdGameCount);
        }

        [Fact]
        public void OddInterstitialsOfferNoAdsOrTheBundleOnEveryFourthFromTheFirstWithoutItsSkins()
        {
            // m_forcedAdCounter picks the offer. 4, like the default 0, gives the bundle; 1 gives
            // no offer; 2 gives no-ads. With 2002 in the skins, the default bundle offer turns
            // into no-ads.
            Assert.Equal("Bundle", Offer(u => u.m_forcedAdCounter = 4));
            Assert.Equal("Menu", Offer(u => u.m_forcedAdCounter = 1));
            Assert.Equal("NoAds", Offer(u => u.m_forcedAdCounter = 2));
            Assert.Equal("NoAds", Offer(u => u.m_skins.Add(2002)));
        }

        /// <summary>One round after two counted games, with a best score of 1000 and a minigame played, and p_save's changes.</summary>
        static Session AfterARound(System.Action<UserData> p_save)
        {
            // Two counted games make this round the third, so the interstitial is due. p_save runs
            // last, so it can override these values.
            var s = new Session(null, () =>
            {
                GiftClaimed();
                Game.User.m_minigameCount = 1;
                Game.User.m_bestScore = 1000;
                Game.User.m_forcedAdGameCount = 2;
                p_save(Game.User);
            });
            s.Run(Round);
            return s;
        }

        /// <summary>What the game-over screen shows after the interstitial: the offer, or the menu.</summary>
        static string Offer(System.Action<UserData> p_save)
        {
            Session s = AfterARound(p_save);
            string screen = s.Show();
            Assert.Contains("ad: shown video", s.Output);
            foreach (string offer in new[] { "Bundle", "NoAds" })
            {
                // An offer counts only as a whole line indented two spaces, a direct child of the
                // screen's root. Since an offer takes the menu's place, RestartButton must then be
                // absent.
                if (screen.Contains("\n  " + offer + "\n"))
                {
                    Assert.DoesNotContain("RestartButton", screen);
                    return offer;
                }
            }
            Assert.Contains("RestartButton", screen);
            return "Menu";
        }
    }
}
