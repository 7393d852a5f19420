/*
 * Drives the mission flow end to end through Session, which starts the game as the host does, runs
 * host commands such as clicks, taps and waits, and returns the printed screens that the tests
 * search for expected text. Tests seed the user's mission state in the Session's before-start
 * callback, which runs after the save folder and statics are reset but before the Player starts
 * the game. The later tests call MissionSystem and Mission directly after Session.Fresh, checking
 * order, text, difficulty and reward rules without running frames. Assertions read both the
 * printed screens and Game.User fields, so a drift in either the display or the stored state fails
 * a test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bloop;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Missions: hand out, progress from play, succeed, claim, double, replace, through the scenes as the host builds them.</summary>
    public class MissionTests
    {
        /// <summary>
        /// Looks up the table entry whose m_index matches; List.Find returns null when none does,
        /// and that null goes straight to the caller.
        /// </summary>
        static MissionData Data(int p_index)
        {
            return Game.Data.m_missions.Find(m => m.m_index == p_index);
        }

        /// <summary>A current mission before the start, as a save would hold it.</summary>
        static Mission Give(int p_index, float p_progression = 0f)
        {
            // The second argument changes the goal value: the text test expects "Collect 60 stars"
            // for mission 1 built with 4.
            Mission mission = new Mission(Data(p_index), 0);
            mission.m_progression = p_progression;
            // Writing m_mission directly puts this mission in place of whatever would be handed
            // out, so it must run inside the before-start callback to be the one the game starts
            // with.
            Game.User.m_mission = mission;
            return mission;
        }

        /// <summary>Waits (the flock falls) until the after-game screen shows p_text.</summary>
        static string WaitFor(Session p_session, string p_text)
        {
            string screen = string.Empty;
            // Polls in 0.1 s steps at most 200 times, 20 s of game time; if p_text never shows,
            // the last screen is returned and the caller's Contains assertion fails on it.
            for (int i = 0; i < 200 && !screen.Contains(p_text); i++)
            {
                // Run returns only what these two commands printed, so each pass tests the latest
                // screen rather than earlier output.
                screen = p_session.Run("wait 0.1", "show");
            }
            return screen;
        }

        // The jobs

        [Fact]
        public void AFirstStartHandsOutMissionOneOnTheCardAndTheBanner()
        {
            // No before-start callback, so the game hands out the first mission itself.
            Session s = new Session();
            string menu = s.Show();
            Assert.Contains("MissionCard\n        Title: Mission 1\n        Text: Collect 10 stars\n        Progress: 0/10", menu);
            Assert.DoesNotContain("InfoBar", menu);

            // Closing the popup and tapping starts a round; the banner appears only then, with the
            // same mission and progress as the card.
            Assert.Contains("InfoBar\n      Title: Mission 1\n      Text: Collect 10 stars\n      Progress: 0/10", s.Run("click Popup.Close", "tap", "show"));
            // Eight seconds of flight must be enough for the banner to go.
            s.Fly(8f);
            Assert.DoesNotContain("InfoBar", s.Show());
        }

        /// <summary>
        /// Each index is a mission in the data table, its goal noted beside it; every one must gain
        /// at least one unit in 16 s of flight.
        /// </summary>
        [Theory]
        [InlineData(1)]  // stars collected
        [InlineData(2)]  // birds joined
        [InlineData(12)] // birds of the named skin joined
        [InlineData(8)]  // flock size
        [InlineData(9)]  // flaps
        [InlineData(10)] // thunder clouds passed
        [InlineData(7)]  // seconds flown with the named skin
        [InlineData(5)]  // seconds flown alone
        [InlineData(6)]  // seconds flown in the rain
        [InlineData(3)]  // score
        [InlineData(4)]  // seconds survived
        public void EachGoalProgressesFromPlayOnTheProgressDisplay(int p_index)
        {
            // 340 s played before: this round starts in the rain.
            Session s = new Session(null, () =>
            {
                Game.User.m_playTime = 340f;
                Give(p_index);
            });
            // Fly taps whenever the player's y falls below 0.5 and returns every quarter-second
            // screen, which the text checks below search.
            s.Run("click Popup.Close", "tap");
            string screens = s.Fly(16f);

            Mission mission = Game.User.MissionCurrent;
            Assert.Equal(p_index, mission.Data.m_index);
            Assert.True(mission.m_progression >= 1f);
            // Missions of goal None are expected to show seconds, both 60s and 50s during the
            // flight, instead of a count over the goal.
            if (mission.Data.m_goal == MissionGoal.None)
            {
                Assert.Contains("Text: 60s", screens);
                Assert.Contains("Text: 50s", screens);
            }
            else
            {
                // Other goals must at some point show the truncated progression over the goal
                // value, for example 3.7 on a goal of 10 shows "3/10".
                Assert.Contains("Text: " + (int)mission.m_progression + "/" + mission.GoalValue, screens);
            }
            if (mission.Data.m_goal == MissionGoal.Goal3)
            {
                // The flock's size: the first join makes two.
                Assert.DoesNotContain("Text: 1/3", screens);
                Assert.Contains("Text: 2/3", screens);
                Assert.Contains("Text: 3/3", screens);
            }
        }

        [Fact]
        public void ReachingTheGoalSucceedsOnceAndTheAfterGameCardFillsThenFlashesAndOpensTheReward()
        {
            // 47 flaps of 50 before this round.
            Session s = new Session(null, () => Give(9, 47f));
            // Popup close, then the round's start tap and one more: the goal is still not met
            // afterwards, and the next tap meets it.
            s.Run("click Popup.Close", "tap", "tap");
            Assert.False(Game.User.MissionCurrent.Success);
            string screen = s.Run("tap", "show");
            Assert.True(Game.User.MissionCurrent.Success);
            // Success is expected to trigger the one-shot Complete and set the banner to 50/50.
            Assert.Contains("one-shot Complete", screen);
            Assert.Contains("InfoBar\n      Title: Mission 1\n      Text: Flap 50 times\n      Progress: 50/50", screen);
            // Flaps after success must not count the mission again, so m_missionCount stays at 1.
            s.Run("tap", "tap");
            Assert.Equal(1, Game.User.m_missionCount);

            // After game over the card first shows the progress the round began with, 47/50, then
            // flashes at 50/50, then the reward popup opens.
            Assert.Contains("MissionCard\n        Title: Mission 1\n        Text: Flap 50 times\n        Progress: 47/50", WaitFor(s, "MissionCard"));
            Assert.Contains("Progress: 50/50", WaitFor(s, "\nFlash"));
            string popup = WaitFor(s, "PopupMission(Clone)");
            Assert.Contains("RewardText: Mission 1 complete!", popup);
            Assert.Contains("ClaimButton", popup);
            // Opening the popup adds no second success.
            Assert.Equal(1, Game.User.m_missionCount);
        }

        /// <summary>The first mission handed out, done before this round (p_missionCount missions done): the round's end opens its reward popup.</summary>
        static Session DoneAndOver(int p_missionCount)
        {
            Session s = new Session(null, () =>
            {
                // The number of missions done, this one included: it picks the reward, 1 paying
                // 500 and 2 paying 100 in the tests below.
                Game.User.m_missionCount = p_missionCount;
                MissionSystem.RefreshMission();
                // Progress and Success are set directly, so no play is needed to finish the
                // mission.
                Game.User.MissionCurrent.m_progression = 10f;
                Game.User.MissionCurrent.Success = true;
            });
            // No banner for a mission done.
            Assert.DoesNotContain("InfoBar", s.Run("click Popup.Close", "tap", "show"));
            // Waits through game over until the popup's claim button shows; callers click Claim
            // next.
            WaitFor(s, "ClaimButton");
            return s;
        }

        [Fact]
        public void ClaimPaysShowsTheRewardAndHandsOutTheNextMissionOnce()
        {
            // The menu's card has no claim or replace button.
            Session first = new Session();
            // The host refuses a click on a button not shown, so on the menu nothing is paid and
            // mission 1 stays.
            Assert.Contains("no shown button of MissionController.Claim", first.Run("click Popup.Close", "click MissionController.Claim"));
            Assert.Contains("no shown button of MissionController.Replace", first.Run("click MissionController.Replace"));
            Assert.Equal(0, Game.User.m_currency);
            Assert.Equal(1, Game.User.MissionCurrent.Data.m_index);

            Session s = DoneAndOver(1);
            // The 2.1 s wait lets the reward display finish before the screen is read.
            string screen = s.Run("click MissionController.Claim", "wait 2.1", "show");
            Assert.Equal(500, Game.User.m_currency);
            Assert.Contains("Reward\n    Amount: 500", screen);
            Assert.Contains("Currency: 500", screen);
            Assert.DoesNotContain("ClaimButton", screen);
            Assert.Equal(2, Game.User.MissionCurrent.Data.m_index);

            // The claim button is gone after one claim, so a second click pays nothing.
            Assert.Contains("no shown button of MissionController.Claim", s.Run("click MissionController.Claim"));
            Assert.Equal(500, Game.User.m_currency);
            // Going back to the menu through LoadScene shows mission 2's title and text on the
            // card.
            Assert.Contains("Title: Mission 2\n        Text: Have 5 birds join your flock", s.Run("click Popup.Close", "click LoadScene.Load", "wait 1", "show"));
        }

        [Fact]
        public void DoubleAfterAClaimPaysTheLastRewardAgainOnce()
        {
            // The second mission done: the table pays 100.
            Session s = DoneAndOver(2);
            // The double offer is held back right after the claim and appears only after the 2.1 s
            // wait.
            Assert.DoesNotContain("DoubleReward", s.Run("click MissionController.Claim", "show"));
            Assert.Contains("DoubleReward\n      Label: Watch a video to double your reward\n      WatchButton", s.Run("wait 2.1", "show"));
            Assert.Equal(100, Game.User.m_currency);

            // The host prints the shown rewarded video, and the finished ad pays the 100 again,
            // raising 100 to 200.
            Assert.Contains("ad: shown rewardedVideo", s.Run("click DoubleReward.Watch", "wait 1.5"));
            Assert.Equal(200, Game.User.m_currency);
            string screen = s.Run("wait 2.1", "show");
            Assert.Contains("Currency: 200", screen);
            // After use the offer is removed and only Continue remains, so it cannot pay twice.
            Assert.DoesNotContain("DoubleReward", screen);
            Assert.Contains("Continue", screen);
        }

        [Fact]
        public void ReplaceAfterAFullAdHandsOutAnotherMissionOneDifficultyLower()
        {
            // Mission 1 played once before at difficulty 2: this round's end is its second.
            Session s = new Session(null, () =>
            {
                // Set before RefreshMission so the handed-out mission starts at difficulty 2.
                Game.User.m_missionDifficulty = 2;
                MissionSystem.RefreshMission();
                // One game already counted, so this round's end is the mission's second game and
                // the card offers ReplaceButton.
                Game.User.MissionCurrent.m_gameCount = 1;
            });
            s.Run("click Popup.Close", "tap");
            Assert.Contains("ReplaceButton", WaitFor(s, "MissionCard"));
            try
            {
                // A skipped ad must neither replace the mission nor lower the difficulty; the
                // finally block restores Finished even if an assertion throws, since later tests
                // rely on finished ads.
                Advertisement.NextResult = ShowResult.Skipped;
                s.Run("click MissionController.Replace", "wait 1.5");
                Assert.Equal(1, Game.User.MissionCurrent.Data.m_index);
                Assert.Equal(2, Game.User.m_missionDifficulty);
            }
            finally
            {
                Advertisement.NextResult = ShowResult.Finished;
            }

            // With a finished ad, another mission index is handed out and difficulty drops from 2
            // to 1 on both the mission and the user.
            Assert.Contains("ad: shown rewardedVideo", s.Run("click MissionController.Replace", "wait 1.5"));
            Mission mission = Game.User.MissionCurrent;
            Assert.NotEqual(1, mission.Data.m_index);
            Assert.Equal(1, mission.m_difficulty);
            Assert.Equal(1, Game.User.m_missionDifficulty);
            string screen = s.Show();
            // No mission has been done, so the title stays Mission 1 over the new description, and
            // the replace button is gone after one use.
            Assert.Contains("MissionCard\n        Title: Mission 1\n        Text: " + mission.Description, screen);
            Assert.DoesNotContain("ReplaceButton", screen);
        }

        // The rules they rest on

        [Fact]
        public void MissionsComeOneTwoThreeThenEveryMissionOnceInRandomOrder()
        {
            // Resets the save and statics without starting the game, so MissionSystem is called
            // directly with no frames.
            Session.Fresh();
            List<int> handed = new List<int>();
            MissionSystem.RefreshMission();
            // Three fixed missions, then all 15 of the table, 18 in all.
            for (int i = 0; i < 3 + 15; i++)
            {
                handed.Add(Game.User.MissionCurrent.Data.m_index);
                Assert.Equal("Mission " + (i + 1), Game.User.MissionCurrent.Title);
                // The count is raised before Claim, as a success would, so each claim hands out
                // the next mission and the title reads Mission i+1.
                Game.User.m_missionCount++;
                MissionSystem.Claim(Game.User.MissionCurrent);
            }
            Assert.Equal(new[] { 1, 2, 3 }, handed.Take(3));
            // Sorted, the last 15 must be 1 to 15 each exactly once; unsorted, they must not be in
            // plain order.
            Assert.Equal(Enumerable.Range(1, 15), handed.Skip(3).OrderBy(i => i));
            Assert.NotEqual(Enumerable.Range(1, 15), handed.Skip(3));
        }

        [Fact]
        public void AMissionTextNamesItsGoalAndTheSkinPickedAmongTheUsers()
        {
            Session.Fresh();
            // The user owns only skin 9, so the skin condition has nothing else to pick.
            Game.User.m_skins = new List<int> { 9 };
            // Built with 3, mission 12's goal is 8 birds, and the text takes the skin's name from
            // Game.Data.
            Mission mission = new Mission(Data(12), 3);
            Assert.Equal(9, mission.m_conditionSkin);
            Assert.Equal("Have 8 " + Game.Data.m_skins.Find(k => k.m_id == 9).m_name + " birds join your flock", mission.Description);
            Assert.Equal("Collect 60 stars", new Mission(Data(1), 4).Description);
        }

        [Fact]
        public void FromTheThirdSuccessQuickMissionsRaiseTheDifficultyAndSlowOnesLowerIt()
        {
            Session.Fresh();
            // (successes before, games the mission took, difficulty before, difficulty after)
            int[][] cases =
            {
                new[] { 0, 0, 0, 0 }, new[] { 1, 5, 2, 2 },
                new[] { 2, 0, 0, 1 }, new[] { 2, 1, 4, 4 }, new[] { 5, 2, 2, 2 }, new[] { 5, 3, 2, 2 },
                new[] { 5, 4, 2, 1 }, new[] { 5, 9, 0, 0 },
            };
            // Worked cases: {2,0,0,1} is the third success in no games, raising 0 to 1; {5,4,2,1}
            // took four games, lowering 2 to 1; {5,3,2,2} took three and keeps 2; {1,5,2,2} is
            // only the second success, so even a slow one changes nothing; {2,1,4,4} stays at 4
            // and {5,9,0,0} stays at 0.
            foreach (int[] c in cases)
            {
                Game.User.m_missionCount = c[0];
                Game.User.m_missionDifficulty = c[2];
                Mission mission = new Mission(Data(1), 0);
                mission.m_gameCount = c[1];
                MissionSystem.ProgressMission(mission, 10f);
                MissionSystem.ProgressMission(mission, 11f);
                // Success must raise m_missionCount by one in every case.
                MissionSystem.CheckMissionSuccess(mission);
                Assert.True(mission.Success);
                Assert.Equal(c[0] + 1, Game.User.m_missionCount);
                Assert.Equal(c[3], Game.User.m_missionDifficulty);
            }
        }

        [Fact]
        public void SessionMissionsStartAgainEachRoundOthersKeepTheirProgress()
        {
            // Three taps in the round give 3; after a reload the next round starts over from zero.
            Session s = new Session(null, () => Give(14));
            s.Run("click Popup.Close", "tap", "tap", "tap");
            Assert.Equal(3f, Game.User.MissionCurrent.m_progression);
            // Through game over, back to the menu and into a new round: one tap gives 1.
            s.Run("wait 5", "click LoadScene.Load", "wait 1", "click Popup.Close", "tap");
            Assert.Equal(1f, Game.User.MissionCurrent.m_progression);

            s = new Session(null, () => Give(9));
            // The flap mission keeps its count across rounds: 3 + 1 = 4.
            s.Run("click Popup.Close", "tap", "tap", "tap", "wait 5", "click LoadScene.Load", "wait 1", "click Popup.Close", "tap");
            Assert.Equal(4f, Game.User.MissionCurrent.m_progression);
        }

        [Fact]
        public void NothingProgressesWhilePausedResumingOrAfterGameOver()
        {
            // Counts seconds survived: the first tap starts the round, then 0.55 + 0.55 + 0.3 =
            // 1.4 s, hence the range 1.3 to 1.5.
            Session s = new Session(null, () => Give(4));
            s.Run("click Popup.Close", "tap", "wait 0.55", "tap", "wait 0.55", "tap", "wait 0.3");
            float progression = Game.User.MissionCurrent.m_progression;
            Assert.InRange(progression, 1.3f, 1.5f);

            // Pausing, tapping while paused, resuming and waiting out 2.5 s of the resume must add
            // nothing.
            s.Run("click PauseMenu.Pause", "wait 2", "tap", "click Resume.Trigger", "wait 2.5");
            Assert.Equal(progression, Game.User.MissionCurrent.m_progression);
            // One more second and play has resumed, so progress rises.
            s.Run("wait 1");
            Assert.True(Game.User.MissionCurrent.m_progression > progression);

            // Once the game-over screen is up, three more seconds add nothing.
            WaitFor(s, "GameOver(Clone)");
            progression = Game.User.MissionCurrent.m_progression;
            s.Run("wait 3");
            Assert.Equal(progression, Game.User.MissionCurrent.m_progression);
        }

        [Fact]
        public void SecondsFlownCountOnlyUnderTheMissionsCondition()
        {
            // Out of the rain, the rain mission does not count.
            Session s = new Session(null, () => Give(6));
            s.Run("click Popup.Close", "tap");
            // Five seconds of flight must leave progress at exactly 0.
            s.Fly(5f);
            Assert.Equal(0f, Game.User.MissionCurrent.m_progression);

            // Alone, until the first stray joins the flock.
            s = new Session(null, () => Give(5));
            s.Run("click Popup.Close", "tap");
            // Stops early once BirdCount exceeds 1, the first join; time flown alone before it
            // must exceed 1 s.
            s.Fly(10f, () => GameplayController.BirdCount > 1);
            float alone = Game.User.MissionCurrent.m_progression;
            Assert.True(alone > 1f);
            // After the join, three more seconds must add nothing.
            s.Fly(3f);
            Assert.Equal(alone, Game.User.MissionCurrent.m_progression);
        }

        [Fact]
        public void EachEventCountsOnceHoweverOftenTheGameWasLoaded()
        {
            Session s = new Session(null, () => Give(9));
            // Each round's two taps must add exactly 2, so after round n the total is 2n; if
            // reloading left an extra listener, each tap would count more than once.
            for (int round = 1; round <= 3; round++)
            {
                s.Run("click Popup.Close", "tap", "tap");
                Assert.Equal(2f * round, Game.User.MissionCurrent.m_progression);
                s.Run("wait 5", "click LoadScene.Load", "wait 1");
            }
            // Only one MissionObserver must exist after three scene loads.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<MissionObserver>());
        }

        [Fact]
        public void WithTheDoubleCoinsSkinAClaimIsShownAndPaidDoubled()
        {
            Session.Fresh();
            Game.User.m_skins.Add((int)ActionSkin.Double);
            // With these counters and the double skin the claim is expected to pay 600.
            Game.User.m_giftCounter = 1;
            Game.User.m_missionCount = 9;
            MissionSystem.RefreshMission();
            // A RewardDisplay built by hand with a Text for m_reward, so no scene is needed; it
            // shows the value Claim returns, already doubled.
            RewardDisplay display = new GameObject("Card").AddComponent<RewardDisplay>();
            display.m_reward = new GameObject("Amount").AddComponent<Text>();

            display.SetReward(MissionSystem.Claim(Game.User.MissionCurrent));
            Assert.Equal("600", display.m_reward.text);
            Assert.Equal(600, Game.User.m_currency);
        }
    }
}
