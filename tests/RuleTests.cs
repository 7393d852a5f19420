/*
 * Checks gift, ad-reward, mission-claim, random-skin and save rules by calling the systems
 * directly after Session.Fresh, which resets the save folder and the game's statics without
 * loading a scene, so no frames run. Results are read from return values and Game.User fields.
 */
using System.Collections.Generic;
using System.Linq;
using Bloop;
using Xunit;

namespace Tests
{
    /// <summary>The rules that need no frames: gift, ad rewards, mission claim, random skin, save.</summary>
    public class RuleTests
    {
        [Fact]
        public void GiftPaysFiveHundredFirstThenTheTableAndWaitsThreeHours()
        {
            Session.Fresh();
            // The first gift pays 500; claiming again at once pays 0 and sets a wait of about
            // three hours, with 5 s allowed for time passing between claim and check.
            Assert.Equal(500, GiftSystem.Claim());
            Assert.Equal(500, Game.User.m_currency);
            Assert.Equal(0, GiftSystem.Claim());
            Assert.InRange(GiftSystem.RemainingTime, 3 * 3600 - 5, 3 * 3600);

            // Setting the next-gift timestamp to now makes the gift due again; the second gift
            // pays 100, and with m_giftCounter at 9 the table pays 300.
            Game.User.m_nextGiftTimestamp = Utils.Timestamp();
            Assert.Equal(100, GiftSystem.Claim());
            Game.User.m_nextGiftTimestamp = Utils.Timestamp();
            Game.User.m_giftCounter = 9;
            Assert.Equal(300, GiftSystem.Claim());
        }

        [Fact]
        public void FirstGiftAfterAMissionPaysTheTable()
        {
            Session.Fresh();
            // A mission done before the first gift means the 500 is not paid, only the table's
            // 100.
            Game.User.m_missionCount = 1;
            Assert.Equal(100, GiftSystem.Claim());
        }

        [Fact]
        public void EachRoundOfEightAdRewardsPaysSevenTimes150AndOnce300()
        {
            Session.Fresh();
            // Each block of eight claims must hold seven 150s and one 300; where the 300 falls is
            // not checked.
            for (int round = 0; round < 2; round++)
            {
                List<int> rewards = Enumerable.Range(0, 8).Select(i => AdRewardSystem.Claim()).ToList();
                Assert.Equal(7, rewards.Count(r => r == 150));
                Assert.Equal(1, rewards.Count(r => r == 300));
            }
            // Two blocks of 7 × 150 + 300 = 1350 make 2700.
            Assert.Equal(2 * (7 * 150 + 300), Game.User.m_currency);
        }

        [Fact]
        public void MissionClaimPaysAndHandsOutTheNextMission()
        {
            Session.Fresh();
            MissionSystem.RefreshMission();
            Assert.Equal(1, Game.User.MissionCurrent.Data.m_index);
            // One mission done pays 500; then m_giftCounter 1 pays 100 and three missions done pay
            // 200, 800 in all.
            Game.User.m_missionCount = 1;
            Assert.Equal(500, MissionSystem.Claim(Game.User.MissionCurrent));
            Assert.Equal(2, Game.User.MissionCurrent.Data.m_index);

            Game.User.m_giftCounter = 1;
            Assert.Equal(100, MissionSystem.Claim(Game.User.MissionCurrent));
            Game.User.m_missionCount = 3;
            Assert.Equal(200, MissionSystem.Claim(Game.User.MissionCurrent));
            Assert.Equal(800, Game.User.m_currency);
        }

        [Fact]
        public void RandomSkinPicksFromItsPool()
        {
            Session.Fresh();
            List<int> owned = new List<int> { 1, 9, 1001 };
            Game.User.m_skins = owned;
            for (int i = 0; i < 50; i++)
            {
                // false, false picks an owned skin; true picks one not owned; true, true also
                // requires Availability.Always; a list as third argument excludes those ids.
                Assert.Contains(RandomSkin.GetRandom(false, false).m_id, owned);
                SkinSetting fresh = RandomSkin.GetRandom(true, false);
                Assert.DoesNotContain(fresh.m_id, owned);
                SkinSetting minigame = RandomSkin.GetRandom(true, true);
                Assert.Equal(Availability.Always, minigame.m_availability);
                Assert.DoesNotContain(minigame.m_id, owned);
                Assert.NotEqual(9, RandomSkin.GetRandom(false, false, new List<int> { 9 }).m_id);
            }

            // With every skin owned, asking for an unowned one returns the first entry of
            // Game.Data.m_skins.
            Game.User.m_skins = Game.Data.m_skins.Select(s => s.m_id).ToList();
            Assert.Same(Game.Data.m_skins[0], RandomSkin.GetRandom(true, false));
        }

        [Fact]
        public void SaveBringsBackCoinsSkinsAndAFinishedMission()
        {
            // Keeps the folder so the second Fresh on it acts as a restart that reads this save.
            string folder = Session.Fresh();
            MissionSystem.RefreshMission();
            Game.User.m_currency = 1234;
            Game.User.m_skins.Add(13);
            Mission mission = Game.User.MissionCurrent;
            // Progressing by the whole goal value finishes the mission and raises m_missionCount
            // to 1.
            MissionSystem.ProgressMission(mission, mission.GoalValue);
            Assert.True(mission.Success);
            Game.SaveUser();

            Session.Fresh(folder);
            Assert.Equal(1234, Game.User.m_currency);
            Assert.Contains(13, Game.User.m_skins);
            Assert.True(Game.User.MissionCurrent.Success);
            Assert.Equal(1, Game.User.m_missionCount);
            // Refreshing after the reload must not count the finished mission a second time.
            MissionSystem.RefreshMission();
            Assert.Equal(1, Game.User.m_missionCount);
        }
    }
}
