/*
 * Exercises the skin collection, skin selection, special-skin unlocks, unlock popups, the store
 * and the promote card through the Session harness. Menu builds a session whose setup callback
 * edits Game.User, and Promoting builds on Menu to own every skin but the given ids. Steps are
 * plain strings that Run splits on '|', so compound constants such as Round expand into several
 * lines, and Page turns a collection page into a swipe. Assertions read the Show dump, Game.User
 * and Game.Data, and some tests complete store purchases by hand with CompletePurchaseForTest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bloop;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>Issue 7: the collection, skin selection, special skins, unlock popups, the store and the promote card.</summary>
    public class SkinTests
    {
        /// <summary>A start on the menu of a player who has played once (the bottom bar shows) and whose gift is not ready.</summary>
        static Session Menu(Action<UserData> p_user = null)
        {
            // The callback first sets a game counter of 1 and a gift timestamp of int.MaxValue,
            // then runs p_user, so a test's own edits override these defaults.
            return new Session(null, () =>
            {
                Game.User.m_gameCounter = 1;
                Game.User.m_nextGiftTimestamp = int.MaxValue;
                p_user?.Invoke(Game.User);
            });
        }

        /// <summary>A player who played a minigame, owns every skin but p_locked and bought no-ads (so no interstitial).</summary>
        static Session Promoting(int p_currency, params int[] p_locked)
        {
            return Menu(u =>
            {
                u.m_minigameCount = 1;
                u.m_noAds = true;
                u.m_currency = p_currency;
                // Owned skins are every id in Game.Data except p_locked, so only the locked ids
                // remain for the promote card.
                u.m_skins = Game.Data.m_skins.Select(k => k.m_id).Except(p_locked).ToList();
            });
        }

        // Opens the collection from the menu's bottom bar; plays a round and goes back to the menu.
        const string Open = "click CollectionButton:Popup.DisplayPopup";
        /// <summary>
        /// A round taps, waits 4 seconds for it to end, reloads the scene and waits a second to
        /// reach the menu again.
        /// </summary>
        const string Round = "tap|wait 4|click LoadScene.Load|wait 1";

        static string Page(int p_page)
        {
            return "swipe " + p_page;
        }

        static string Run(Session p_session, params string[] p_lines)
        {
            // Splitting on '|' lets one argument carry several steps, so Round or a repeated block
            // becomes many lines for Session.Run.
            return p_session.Run(p_lines.SelectMany(l => l.Split('|')).ToArray());
        }

        /// <summary>The skin of the flock's bird.</summary>
        static string Flock()
        {
            // GameObject.Find returns the first active object named Bird, so this reads the skin
            // of that one bird.
            return GameObject.Find("Bird").GetComponent<Bird>().Skin.m_name;
        }

        /// <summary>Rounds from the menu until the after-game screen shows the promote card.</summary>
        static string RoundsToPromote(Session p_session)
        {
            string screen = p_session.Run("tap", "wait 4", "show");
            // Each pass reloads the menu and plays one more round, returning the first after-game
            // screen that contains the card.
            while (!screen.Contains("PromoteCard"))
            {
                screen = p_session.Run("click LoadScene.Load", "wait 1", "tap", "wait 4", "show");
            }
            return screen;
        }

        [Fact]
        public void BrowseCollection()
        {
            // 1999 coins is one short of Flamingo's 2,000, so its coin button shows Disabled and
            // clicking it leaves the balance unchanged. The counter 1/30 shows one owned skin out
            // of thirty.
            Session s = Menu(u => u.m_currency = 1999);
            string robin = Run(s, Open, "show");
            Assert.Contains("Counter: 1/30", robin);
            Assert.Contains("Name: Robin", robin);
            Assert.Contains("NoAds\n    Title: Remove the ads", Run(s, Page(0), "show"));
            Assert.Contains("LockedPay\n    Price: $0.99", s.Show());
            string flamingo = Run(s, Page(13), "click Collection.PayCurrency", "show");
            Assert.Contains("Name: Flamingo\n    Rarity: Rare", flamingo);
            Assert.Contains("LockedPayCurrency\n    Price: 2,000\n    Disabled", flamingo);
            Assert.Equal(1999, Game.User.m_currency);
            // Page 19 is a special skin needing three days in a row, at 0/3, and page 15 unlocks
            // by downloading another game.
            Assert.Contains("Description: Play 3 days in a row\n  Locked\n    ProgressBar\n    Progress: 0/3", Run(s, Page(19), "show"));
            Assert.Contains("Description: Download our other game to unlock this bird\n  LockedGame", Run(s, Page(15), "show"));
        }

        [Fact]
        public void SelectSkin()
        {
            Session s = Menu(u => u.m_skins.AddRange(new[] { 5, 7 }));
            // With skins 5 and 7 owned, selecting Canary on page 5 changes the bird within a
            // second. Flamingo on page 13 is not owned, so it has no select button.
            Run(s, Open, Page(5), "click Collection.SelectSkin", "wait 1");
            Assert.Equal("Canary", Flock());
            Assert.Contains("no shown button of Collection.SelectSkin", Run(s, Open, Page(13), "click Collection.SelectSkin"));
            HashSet<string> flocks = new HashSet<string>();
            // SelectRandom picks only owned skins. Up to ten tries must give two different skins,
            // all from Robin, Canary and Owl.
            for (int i = 0; i < 10 && flocks.Count < 2; i++)
            {
                Run(s, Open, "click Collection.SelectRandom", "wait 1");
                flocks.Add(Flock());
            }
            Assert.Subset(new HashSet<string> { "Robin", "Canary", "Owl" }, flocks);
            Assert.Equal(2, flocks.Count);
        }

        [Fact]
        public void BuyWithCoins()
        {
            // 2500 coins enable Flamingo's button. Paying shows the unlock popup and leaves 2500 −
            // 2000 = 500, and selecting from the popup carries the skin into the next round.
            Session s = Menu(u => u.m_currency = 2500);
            Assert.DoesNotContain("Disabled", Run(s, Open, Page(13), "show"));
            string menu = Run(s, "click Collection.PayCurrency", "wait 1", "show");
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Flamingo", menu);
            Assert.Contains("Currency\n    Text: 500", menu);
            Run(s, "click SkinSelection.Select", "click Popup.Close", Round);
            Assert.Equal("Flamingo", Flock());
        }

        [Fact]
        public void SpecialSkinUnlocks()
        {
            // After 49 games, the Footballer on page 25 reads 49/50. One more round reaches the
            // goal, unlocks id 1007 and shows its popup.
            Session s = Menu(u => u.m_gameCounter = 49);
            Assert.Contains("Progress: 49/50", Run(s, Open, Page(25), "show"));
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Footballer", Run(s, "click Popup.Close", Round, "show"));
            Assert.Contains(1007, Game.User.m_skins);
        }

        [Fact]
        public void Store()
        {
            // These counters and best score make a round followed by a 5-second wait show the
            // no-ads offer on the after-game screen.
            Session s = Menu(u => { u.m_minigameCount = 1; u.m_forcedAdGameCount = 2; u.m_forcedAdCounter = 2; u.m_bestScore = 1000; });
            Assert.Contains("NoAds\n    Title: Remove the ads\n    Price: $0.99", Run(s, "tap", "wait 5", "show"));
            // The purchase click only asks the store and grants nothing. Once
            // CompletePurchaseForTest completes it, the offer disappears, 5000 coins are credited
            // and the user.json in SaveFolder already holds them.
            Assert.Contains("purchase: com.example.game.noads not paid", Run(s, "click GameOver.PurchaseNoAds", "wait 1"));
            Assert.Equal(0, Game.User.m_currency);
            Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.CompletePurchaseForTest("com.example.game.noads"));
            Assert.DoesNotContain("NoAds", Run(s, "wait 1", "show"));
            Assert.Equal(5000, Game.User.m_currency);
            Assert.Contains("\"m_currency\":5000", File.ReadAllText(Path.Combine(s.SaveFolder, "user.json")));
        }

        [Fact]
        public void PromoteCard()
        {
            // With skins 10 and 15 locked, the first card offers Blue Jay and a later one Puffin.
            // Puffin unlocks by opening its download link, and its popup shows 1.5 seconds later.
            Session s = Promoting(0, 10, 15);
            Assert.Contains("PromoteCard\n        Skin\n          Name: Blue Jay", RoundsToPromote(s));
            s.Run("click LoadScene.Load", "wait 1");
            string puffin = RoundsToPromote(s);
            Assert.Contains("Name: Puffin", puffin);
            Assert.Contains("InfoDownloadGame: Download our other game to unlock this bird", puffin);
            Assert.Contains("url: https://example.com/android/other-game", Run(s, "click Promote.Unlock"));
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Puffin", Run(s, "wait 1.5", "show"));
            Assert.Contains(15, Game.User.m_skins);

            // A common free skin is never promoted: with only that one locked, no round shows the card.
            Session common = Promoting(0, 9);
            // Each repeated block is one round plus a return to the menu, so all four after-game
            // screens are in the returned text.
            Assert.DoesNotContain("PromoteCard", Run(common, Enumerable.Repeat("tap|wait 4|show|click LoadScene.Load|wait 1", 4).ToArray()));
        }

        [Fact]
        public void SpecialSkinsReadTheirCountersUpToTheGoalAndUnlockOneAMenu()
        {
            // The last session is set to yesterday's DayOfYear, so a streak of 2 becomes 3 at this
            // start. A gap of three days resets the streak to 0.
            int today = DateTime.Today.DayOfYear;
            Session s = Menu(u => { u.m_lastSession = today - 1; u.m_consecutivePlay = 2; u.m_adWatchCount = 4; u.m_shareCount = 9; u.m_currencyCount = 120; u.m_missionCount = 10; });
            // Progress is collected for each SpecialSkin value in enum order by finding the skin
            // with that id in Game.Data.
            int[] progress = Enum.GetValues(typeof(SpecialSkin)).Cast<SpecialSkin>().Select(k => Game.Data.m_skins.Find(x => x.m_id == (int)k).SpecialSkinProgression).ToArray();
            Assert.Equal(new[] { 3, 3, 3, 4, 3, 120, 1, 10, 0, 0 }, progress);
            // Several skins meet their goals together, but one unlock popup shows per menu: Clover
            // at start, Messenger after the next round, Agent after the one after that.
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Clover", s.Show());
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Messenger", Run(s, "click Popup.Close", Round, "show"));
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Agent", Run(s, "click Popup.Close", Round, "show"));
            Assert.Equal(3, Game.User.m_consecutivePlay);
            Menu(u => { u.m_lastSession = today - 3; u.m_consecutivePlay = 2; });
            Assert.Equal(0, Game.User.m_consecutivePlay);
        }

        [Fact]
        public void StoreSellsThePaidSkinsNoAdsAndTheBundleAndRestoresNothingHere()
        {
            Session s = Menu();
            s.Run("wait 0.1");
            // After 0.1 seconds the store has prices: paid skins, no-ads and the bundle read
            // $0.99, and ids it does not sell read an empty string.
            Assert.All(new[] { "12", "13", "14", "2001", "2002", "noads", "bundle" }, id => Assert.Equal("$0.99", IAPSystem.Price(id)));
            Assert.All(new[] { "1", "15", "18" }, id => Assert.Equal(string.Empty, IAPSystem.Price(id)));
            // Buying skin 12 ends in a failed purchase. Completing that id later keeps the
            // collection open and leaves 12 out of m_skins, while completing no-ads closes the
            // collection.
            string asked = Run(s, Open, Page(12), "click Collection.Pay", "wait 0.5");
            Assert.Contains("purchase: com.example.game.12 not paid", asked);
            Assert.Contains("OnPurchaseFailed", asked);
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Run(s, "click RestorePurchase.Reset"));
            UnityPurchasing.CompletePurchaseForTest("com.example.game.12");
            Assert.Contains("Collection(Clone)", Run(s, "wait 0.5", "show"));
            Assert.DoesNotContain(12, Game.User.m_skins);
            UnityPurchasing.CompletePurchaseForTest("com.example.game.noads");
            Assert.DoesNotContain("Collection(Clone)", Run(s, "wait 0.5", "show"));
        }

        [Fact]
        public void LinkSkinsUnlockHalfASecondAfterTheirLinkOnce()
        {
            Session s = Menu();
            // Opening the link unlocks nothing after 0.4 seconds, and the Eagle popup shows within
            // the next second. A second open shows no popup, and Kiwi on page 16 unlocks from the
            // collection's Unlock button.
            Assert.Contains("url: https://example.com/social", Run(s, "click OpenSkinUrl.Open", "wait 0.4"));
            Assert.DoesNotContain(17, Game.User.m_animationSkinUnlocked);
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Eagle", Run(s, "wait 1", "show"));
            string again = Run(s, "click Popup.Close", "click OpenSkinUrl.Open", "wait 1.5", "show");
            Assert.Contains("url: https://example.com/social", again);
            Assert.DoesNotContain("SkinUnlocked", again);
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Kiwi", Run(s, Open, Page(16), "click Collection.Unlock", "wait 1.5", "show"));
        }

        [Fact]
        public void PromotedSkinSellsForCoinsOrAsksTheStore()
        {
            // With 2500 coins and only Flamingo locked, the card shows both the store price and
            // 2,000 coins. Pay only asks the store, while PayCurrency unlocks at once and leaves
            // 500.
            Session s = Promoting(2500, 13);
            string card = RoundsToPromote(s);
            Assert.Contains("Name: Flamingo", card);
            Assert.Contains("LockedPay\n            Price: $0.99\n          LockedPayCurrency\n            Price: 2,000", card);
            Assert.Contains("purchase: com.example.game.13 not paid", Run(s, "click Promote.Pay"));
            Assert.Contains("SkinUnlocked(Clone)\n  Name: Flamingo", Run(s, "click Promote.PayCurrency", "wait 1", "show"));
            Assert.Equal(500, Game.User.m_currency);
        }
    }
}
