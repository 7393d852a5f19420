using System;
using System.Linq;
using Bloop;
using UnityEngine;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>The hook minigame, opened from SceneGame's menu as the host builds it.</summary>
    public class MinigameTests
    {
        /// <summary>A start with these coins and this minigame history, the minigame opened from the menu.</summary>
        static Session Open(int p_coins, int p_count = 0, int p_difficulty = 0, params int[] p_skins)
        {
            Session s = new Session(null, () =>
            {
                Game.User.m_currency = p_coins;
                Game.User.m_minigameCount = p_count;
                Game.User.m_minigameDifficulty = p_difficulty;
                Game.User.m_skins.AddRange(p_skins);
            });
            // The fade, then the second after the start before the hook can dive.
            s.Run("click MinigameController.OpenMinigame", "wait 2");
            return s;
        }

        static MinigameHook Hook
        {
            get { return UnityEngine.Object.FindObjectOfType<MinigameHook>(); }
        }

        /// <summary>The skin in the highest slot, the first that a dive reaches.</summary>
        static AbsMinigameSkin TopSkin
        {
            get { return MinigameSystem.Skins.OrderByDescending(k => k.m_transform.position.y).First(); }
        }

        /// <summary>As a player watching the screen: waits frame by frame until p_ready, then sends the hook down.</summary>
        static void DiveWhen(Session p_session, Func<bool> p_ready)
        {
            for (int i = 0; i < 600 && !p_ready(); i++)
            {
                p_session.Run("wait 0.016");
            }
            p_session.Run("click MinigameSystem.TriggerDive");
            Assert.True(MinigameSystem.Triggered);
        }

        static void DiveOnNewSkin(Session p_session)
        {
            DiveWhen(p_session, () => Mathf.Abs(Hook.transform.position.x - Hook.m_newSkinRoot.position.x) < 0.5f);
        }

        /// <summary>Catches the highest owned skin, diving when it will be under the hook as the hook reaches its row.</summary>
        static void DiveOnOwnedSkin(Session p_session)
        {
            DiveWhen(p_session, () =>
            {
                MinigameSkin skin = (MinigameSkin)TopSkin;
                float time = (Hook.transform.position.y - skin.m_transform.position.y - Hook.m_reach) / Hook.m_diveSpeed;
                float x = skin.m_transform.position.x + Mathf.Sign(skin.m_transform.localScale.x) * skin.Speed * time;
                return Mathf.Abs(x - Hook.transform.position.x) < 0.5f;
            });
            p_session.Run("wait 1");
        }

        static int Difficulty
        {
            get { return Game.User.m_minigameDifficulty; }
        }

        [Fact]
        public void OpenTakesTheFeeAndLaysOutTheRow()
        {
            Session s = Open(700, 2, 2);
            string screen = s.Show();

            Assert.Contains("scene SceneMinigame", screen);
            Assert.Contains("Currency: 200", screen);
            Assert.Contains("sound MusicMinigame", screen);
            Assert.Contains("analytics: MinigameStart Difficulty=2", s.Output);
            // Row 2: two owned skins that move and turn at the sides, and the skin to win, marked new.
            Assert.Equal(2, MinigameSystem.Skins.Count);
            Assert.All(MinigameSystem.Skins, k => Assert.Contains(k.m_setting.m_id, Game.User.m_skins));
            Assert.Contains("New(Clone)", screen);
            Transform skin = MinigameSystem.Skins[0].m_transform;
            float x = skin.position.x;
            System.Collections.Generic.HashSet<float> facing = new System.Collections.Generic.HashSet<float>();
            float farthest = 0f;
            for (int i = 0; i < 20; i++)
            {
                s.Run("wait 0.1");
                facing.Add(Mathf.Sign(skin.localScale.x));
                farthest = Mathf.Max(farthest, Mathf.Abs(skin.position.x));
            }
            Assert.NotEqual(x, skin.position.x);
            Assert.Equal(2, facing.Count);
            Assert.InRange(farthest, 7f, 8.5f);
        }

        [Fact]
        public void DiveOnTheSkinToWinUnlocksIt()
        {
            Session s = Open(600);
            int prize = UnityEngine.Object.FindObjectsOfType<MinigameSkin>().Single(k => !k.m_move).m_setting.m_id;
            DiveOnNewSkin(s);
            s.Run("wait 3");

            string screen = s.Show();
            SkinSetting won = Game.Data.m_skins.Find(k => k.m_id == prize);
            Assert.Contains("PopupNewSkin(Clone)", screen);
            Assert.Contains("Name: " + won.m_name, screen);
            Assert.Contains("one-shot SkinUnlock", screen);
            Assert.Contains(prize, Game.User.m_skins);
            Assert.Equal(prize, Game.User.m_newSkin);
            Assert.Contains("analytics: NewSkin Skin=Skin" + prize + " Type=Minigame", s.Output);
            // Two times in three the difficulty rises by one, kept within 2 and 6: from 0 that is 2.
            Assert.Contains(Difficulty, new[] { 0, 2 });
        }

        [Fact]
        public void DiveThatCatchesNothingEndsAtTheTop()
        {
            Session s = Open(600);
            DiveWhen(s, () => Mathf.Abs(Hook.transform.position.x) > 3f);
            s.Run("wait 3");

            string screen = s.Show();
            Assert.DoesNotContain("PopupNewSkin", screen);
            Assert.DoesNotContain("Retry", screen);
            Assert.Equal(SceneMinigame.HookY, Hook.transform.position.y);
            Assert.False(MinigameSystem.Triggered);
            s.Run("wait 1", "click MinigameSystem.TriggerDive", "wait 0.5");
            Assert.True(Hook.transform.position.y < SceneMinigame.HookY);
        }

        [Fact]
        public void CatchOfAnOwnedSkinOffersOneRetry()
        {
            Session s = Open(1100, 2, 4);
            DiveOnOwnedSkin(s);

            string offer = s.Show();
            Assert.Contains("RetryCounter: 9", offer);
            Assert.Contains("RetryPay", offer);
            Assert.Contains("RetryPrice: 500", offer);
            Assert.Contains("RetryAd", offer);
            Assert.DoesNotContain("RetryFree", offer);
            Assert.DoesNotContain("PopupNewSkin", offer);

            // The countdown stands still while the ad plays; the watched ad starts a new dive.
            s.Run("click MinigameSystem.RetryAd", "wait 0.8");
            Assert.Contains("RetryCounter: 9", s.Show());
            AbsMinigameSkin caught = MinigameSystem.Skins.Single(k => k.m_catched);
            MinigameSkin other = (MinigameSkin)MinigameSystem.Skins.Single(k => !k.m_catched);
            float speed = other.Speed;
            s.Run("wait 0.5");
            Assert.DoesNotContain("Retry", s.Show());
            Assert.True(caught == null);
            Assert.Equal(new[] { (AbsMinigameSkin)other }, MinigameSystem.Skins);
            Assert.Equal(speed - 4f, other.Speed);

            // No second retry: the owned skin's popup, and the difficulty falls by one.
            s.Run("wait 1");
            DiveOnOwnedSkin(s);
            string popup = s.Show();
            Assert.DoesNotContain("Retry", popup);
            Assert.Contains("Name: " + other.m_setting.m_name, popup);
            Assert.Equal(3, Difficulty);
            Assert.Equal(600, Game.User.m_currency);
        }

        [Fact]
        public void BackFromThePopupTheSkinWonIsInTheCollection()
        {
            Session s = Open(600);
            Game.User.m_gameCounter = 1;
            int prize = UnityEngine.Object.FindObjectsOfType<MinigameSkin>().Single(k => !k.m_move).m_setting.m_id;
            SkinSetting won = Game.Data.m_skins.Find(k => k.m_id == prize);
            int before = Game.User.m_skinSelected;
            DiveOnNewSkin(s);
            s.Run("wait 3", "click LoadScene.Load", "wait 1");

            string back = s.Show();
            Assert.Contains("Alert", back);
            Assert.Equal(before, Game.User.m_skinSelected);
            Assert.DoesNotContain("bird " + won.m_name, back);
            s.Run("click CollectionButton:Popup.DisplayPopup", "swipe " + (Game.Data.m_skins.IndexOf(won) + 1));
            string page = s.Show();
            Assert.Contains("Name: " + won.m_name, page);
            Assert.Contains("  New\n", page);
            s.Run("click Collection.SelectSkin", "wait 1");
            Assert.Equal(prize, Game.User.m_skinSelected);
            string menu = s.Show();
            Assert.Contains("bird " + won.m_name, menu);
            Assert.DoesNotContain("Alert", menu);
        }

        [Fact]
        public void DifficultyRow()
        {
            // (games played, stored difficulty) -> skins in the slots: row 0, row 1, then the stored
            // difficulty kept within 2 and the last row (6), and no higher than the games played.
            int[][] cases = { new[] { 0, 5, 0 }, new[] { 1, 5, 1 }, new[] { 2, 0, 2 }, new[] { 3, 5, 3 }, new[] { 9, 4, 4 }, new[] { 9, 9, 6 } };
            foreach (int[] row in cases)
            {
                Open(600, row[0], row[1]);
                Assert.Equal(row[2], MinigameSystem.Skins.Count);
                Assert.Equal(row[0] + 1, Game.User.m_minigameCount);
            }
        }

        [Fact]
        public void EntryFee()
        {
            // Fewer coins than the price, or no skin left to win: the button is hidden and nothing opens.
            Session poor = Open(499);
            Assert.Contains("scene SceneGame", poor.Show());
            Assert.Equal(499, Game.User.m_currency);
            int[] allMinigameSkins = Game.Data.m_skins.Where(k => k.m_availability == Availability.Always).Select(k => k.m_id).ToArray();
            Session done = Open(600, 0, 0, allMinigameSkins);
            Assert.Contains("scene SceneGame", done.Show());
            Assert.Contains("no shown button of MinigameController.OpenMinigame", done.Output);

            // Coins that reach the price on the menu (the daily gift) show the button at once.
            Session gifted = new Session();
            gifted.Run("click GiftController.Claim", "wait 2", "click Popup.Close", "click MinigameController.OpenMinigame", "wait 2");
            Assert.Contains("scene SceneMinigame", gifted.Show());

            // Just the price: it opens and takes all of it.
            Session exact = Open(500);
            Assert.Contains("scene SceneMinigame", exact.Show());
            Assert.Equal(0, Game.User.m_currency);
        }

        [Fact]
        public void TheAfterGameCardOffersTheMinigameOnlyWhileItHasSkinsToWin()
        {
            foreach (Availability owned in new[] { Availability.Always, Availability.Free })
            {
                Session s = new Session(null, () =>
                {
                    Game.User.m_currency = 700;
                    Game.User.m_skins.AddRange(Game.Data.m_skins.Where(k => k.m_availability == owned).Select(k => k.m_id));
                });
                string over = s.Run("click Popup.Close", "tap", "wait 4", "show");
                Assert.Equal(owned == Availability.Free, over.Contains("MinigameCard"));
                Assert.DoesNotContain("more coins to play", over);
            }
        }

        static string ButtonLook(string p_name)
        {
            return GameObject.Find(p_name).GetComponent<ButtonDisplay>().m_background.sprite.name;
        }

        [Fact]
        public void RetriesOffered()
        {
            // With skin 2002 only the free retry shows; it starts a dive with the free-retry hook.
            Session free = Open(1000, 2, 4, 2002);
            DiveOnOwnedSkin(free);
            string offer = free.Show();
            Assert.Contains("RetryFree", offer);
            Assert.DoesNotContain("RetryPay", offer);
            free.Run("click MinigameSystem.RetryFree");
            Assert.True(MinigameSystem.FreeRetry);
            Assert.Equal("hook_free_retry", Hook.m_sprite.sprite.name);
            Assert.Contains("analytics: MinigameRetry Type=RetryFree Difficulty=2", free.Output);

            // Otherwise paying and the ad; paying takes 500 coins.
            Session pay = Open(1000, 2, 4);
            DiveOnOwnedSkin(pay);
            Assert.Equal("button", ButtonLook("RetryPay"));
            pay.Run("click MinigameSystem.RetryPay");
            Assert.Equal(0, Game.User.m_currency);
            Assert.DoesNotContain("Retry", pay.Show());

            // Short of coins the pay button is off; when the countdown runs out, the owned skin's
            // popup shows and the difficulty, at least 2, stays 2.
            Session late = Open(600, 2, 2);
            DiveOnOwnedSkin(late);
            Assert.Equal("button_disabled", ButtonLook("RetryPay"));
            late.Run("wait 7.5");
            Assert.Contains("RetryCounter: 1", late.Show());
            late.Run("wait 1");
            Assert.Contains("PopupNewSkin(Clone)", late.Show());
            Assert.Equal(2, Difficulty);

            // Closing the offer does the same at once.
            Session close = Open(600, 2, 3);
            DiveOnOwnedSkin(close);
            close.Run("click MinigameSystem.CloseRetry");
            Assert.Contains("PopupNewSkin(Clone)", close.Show());
            Assert.Equal(2, Difficulty);
        }
    }
}
