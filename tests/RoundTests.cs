/*
 * Drives whole game sessions through the Session harness. Each test builds a Session, feeds it
 * scripted input lines such as clicks, taps, waits and key presses through Run, and checks the
 * text dump returned by Show or Run. It also checks the static state exposed by GameController,
 * GameplayController and Game.User. Those values are statics, so every assertion reads the Session
 * built last. A test that needs progress to persist passes the first session's SaveFolder to a
 * second Session.
 */
using System.Linq;
using Bloop;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The start and a round of SceneGame, as the host plays them.</summary>
    public class RoundTests
    {
        /// <summary>
        /// Returns the first object of type T that Unity finds, so callers assume the scene holds
        /// one such object.
        /// </summary>
        static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        [Fact]
        public void StartShowsTheMenuTheMissionAndTheGift()
        {
            // A fresh Session opens on the menu with the panel, the first mission, the gift popup
            // and the ambient track, and shows no best score before any round has ended.
            Session session = new Session();
            string screen = session.Show();
            Assert.Contains("Panel", screen);
            Assert.Contains("Title: Mission 1", screen);
            Assert.Contains("PopupGift", screen);
            Assert.Contains("sound Ambiant", screen);
            Assert.DoesNotContain("BestScore", screen);
        }

        [Fact]
        public void ARoundScoresCollectsAndEndsOnTheGameOverScreen()
        {
            Session session = new Session();
            // Closing the gift popup and tapping starts the round: the panel goes away and the
            // game music replaces the ambient track.
            session.Run("click Popup.Close", "tap");
            string screen = session.Show();
            Assert.DoesNotContain("Panel", screen);
            Assert.Contains("Score", screen);
            Assert.Contains("sound MusicGame", screen);

            // Flying for 4.8 seconds is expected to pass more than three points and collect at
            // least one coin, and the currency label must show the same count as Game.User.
            session.Fly(4.8f);
            Assert.True(GameController.Score > 3);
            Assert.True(Game.User.m_currency >= 1);
            Assert.Contains("Currency\n    Text: " + Game.User.m_currency, session.Show());

            // IsGameOver is set as soon as the round ends, but the GameOver screen is instantiated
            // later: it is absent after the 2-second wait and present after one more second.
            session.Run("wait 2");
            Assert.True(GameController.IsGameOver);
            Assert.DoesNotContain("GameOver(Clone)", session.Show());
            screen = session.Run("wait 1", "show");
            Assert.Contains("GameOver(Clone)", screen);
            // Exactly one child of the InfoStack's Cards is active, and the final score is already
            // stored as the best score.
            Assert.Single(Find<InfoStack>().transform.Find("Cards").Cast<Transform>(), c => c.gameObject.activeSelf);
            int best = GameController.Score;
            Assert.Equal(best, Game.User.m_bestScore);

            // Reloading returns to the menu showing the stored best. In the next round NewRecord
            // appears only after 7.2 seconds of flight beat that best, not right after the tap.
            screen = session.Run("click LoadScene.Load", "wait 1", "click Popup.Close", "show");
            Assert.Contains("BestScore\n    Text: " + best, screen);
            session.Run("tap");
            Assert.DoesNotContain("NewRecord", session.Show());
            session.Fly(7.2f);
            Assert.Contains("NewRecord", session.Show());
        }

        [Fact]
        public void AStrayJoinsTheFlockAndAFallenBirdLeavesIt()
        {
            Session session = new Session();
            session.Run("click Popup.Close");
            // Six seconds of flight picks up one stray, giving a flock of two and an "x2" label on
            // some TextMesh, inactive ones included.
            session.Fly(6f);
            Assert.Equal(2, GameplayController.BirdCount);
            Assert.Contains(Engine.Roots.SelectMany(r => r.GetComponentsInChildren<TextMesh>(true)), t => t.text == "x2");
            Bird follower = GameplayController.Birds.First(b => b != GameplayController.BirdLeader);
            // A follower's m_delay is a tenth of its horizontal distance behind the leader, for
            // example 5 units back gives 0.5, compared to three decimal places.
            Assert.Equal((GameplayController.BirdLeader.transform.position.x - follower.transform.position.x) * 0.1f, follower.m_delay, 3);

            // At y = -11 the leader is below the screen. Within 0.1 seconds it is removed, the
            // follower becomes leader, the hit sound plays, blood particles start and the camera
            // gets an iTween, yet the round goes on because one bird is left.
            GameplayController.BirdLeader.transform.position = new Vector3(0f, -11f, 0f);
            string screen = session.Run("wait 0.1", "show");
            Assert.Equal(1, GameplayController.BirdCount);
            Assert.Same(follower, GameplayController.BirdLeader);
            Assert.Contains("one-shot BirdHit", screen);
            Assert.True(Find<GameController>().m_blood.isPlaying);
            Assert.True(Camera.main.GetComponent<iTween>() != null);
            Assert.False(GameController.IsGameOver);
        }

        [Fact]
        public void PauseStopsTheRoundAndResumeCountsDownInRealTime()
        {
            Session session = new Session();
            session.Run("click Popup.Close", "tap", "wait 0.5");
            // A pause click at 0.5 seconds into the round leaves IsPaused false. After 0.6 more
            // seconds of flight the same click pauses, shows the menu and blur, and mutes sound
            // effects.
            session.Run("click PauseMenu.Pause");
            Assert.False(GameController.IsPaused);
            session.Fly(0.6f);
            string screen = session.Run("click PauseMenu.Pause", "show");
            Assert.True(GameController.IsPaused);
            Assert.Contains("PauseMenu(Clone)", screen);
            Assert.Contains("Blur", screen);
            Assert.True(Find<AudioSystem>().m_sfx.mute);
            // CurrentTime is captured to show the round clock stays still while paused and while
            // counting down.
            float time = GameController.CurrentTime;

            // Resume counts down from 3 in whole seconds while CurrentTime stays unchanged.
            Assert.Contains("Resume: 3", session.Run("click Resume.Trigger", "show"));
            Assert.Contains("Resume: 2", session.Run("wait 1.1", "show"));
            Assert.Equal(time, GameController.CurrentTime);

            // Paused again during the countdown: it stops there, and the next resume counts from 3.
            session.Run("click PauseMenu.Pause", "wait 3");
            // Three seconds after pausing mid-countdown the game is still paused, effects stay
            // muted and the level speed is 0, so the interrupted countdown never finished on its
            // own.
            Assert.True(GameController.IsPaused);
            Assert.True(Find<AudioSystem>().m_sfx.mute);
            Assert.Equal(0f, Find<GameplayController>().m_level["Level"].speed);
            Assert.Contains("Resume: 3", session.Run("click Resume.Trigger", "show"));
            Assert.Contains("Resume: 2", session.Run("wait 1.1", "show"));
            // Once a full countdown runs out, IsResuming clears, the level speed returns to 1, and
            // a tap plus 0.2 seconds moves the clock past the saved time.
            session.Run("wait 2");
            Assert.False(GameController.IsResuming);
            Assert.Equal(1f, Find<GameplayController>().m_level["Level"].speed);
            session.Run("tap", "wait 0.2");
            Assert.True(GameController.CurrentTime > time);
        }

        [Fact]
        public void EscapeQuits()
        {
            Session session = new Session();
            // Escape on the menu quits: Run's output reports it and the Player records it.
            Assert.Contains("application: quit", session.Run("key Escape"));
            Assert.True(session.Player.Quit);
        }

        [Fact]
        public void ProgressSurvivesARestart()
        {
            Session session = new Session();
            // Claiming the gift before a short round is expected to leave more than 500 coins and
            // a best score above zero once the round ends and the session quits.
            session.Run("click GiftController.Claim", "wait 2", "click Popup.Close", "tap");
            session.Fly(2.4f);
            session.Run("wait 3", "quit");
            int coins = Game.User.m_currency;
            int best = Game.User.m_bestScore;
            Assert.True(coins > 500 && best > 0);

            // A second Session on the same SaveFolder loads the saved user: same coins and best
            // score, skin 1 as the only owned skin, and the menu shows that best.
            Session restart = new Session(session.SaveFolder);
            Assert.Equal(coins, Game.User.m_currency);
            Assert.Equal(best, Game.User.m_bestScore);
            Assert.Equal(new[] { 1 }, Game.User.m_skins);
            Assert.Contains("BestScore\n    Text: " + best, restart.Show());
        }

        [Fact]
        public void ARoundStartsOnceAndEndsOnce()
        {
            Session session = new Session();
            // StartGame and GameOver each act only once: two starts count one game, two game overs
            // leave one GameOver object after 1.5 seconds, and a start after game over does not
            // count another game.
            GameController.StartGame();
            GameController.StartGame();
            Assert.Equal(1, Game.User.m_gameCounter);
            GameController.GameOver();
            GameController.GameOver();
            session.Run("wait 1.5");
            Assert.Single(Object.FindObjectsOfType<GameOver>());
            GameController.StartGame();
            Assert.Equal(1, Game.User.m_gameCounter);
        }

        [Fact]
        public void PauseIsRefusedAfterGameOver()
        {
            Session session = new Session();
            // Once GameOver has been called, a pause click leaves IsPaused false.
            session.Run("click Popup.Close", "tap", "wait 1.2");
            GameController.GameOver();
            session.Run("click PauseMenu.Pause");
            Assert.False(GameController.IsPaused);
        }

        [Fact]
        public void ABirdBelowTheScreenIsKilledAndTheLastOneEndsTheRound()
        {
            Session session = new Session();
            session.Run("click Popup.Close", "tap");
            // At y = -10.5 the only bird counts as below the screen, so within 0.05 seconds the
            // flock is empty and the round is over.
            GameplayController.BirdLeader.transform.position = new Vector3(0f, -10.5f, 0f);
            session.Run("wait 0.05");
            Assert.Equal(0, GameplayController.BirdCount);
            Assert.True(GameController.IsGameOver);
        }

        [Fact]
        public void TheLeaderIsTheBirdFurthestAhead()
        {
            Session session = new Session();
            session.Run("click Popup.Close", "tap");
            Bird first = GameplayController.BirdLeader;
            // Copies are placed 3 units ahead of and 2 behind the leader and announced with
            // JoinEvent. The one behind leaves the leader unchanged. The one ahead takes over with
            // delay 0, and the one behind, now 2 + 3 = 5 units back, gets 5 × 0.1 = 0.5.
            Bird ahead = Object.Instantiate(first, first.transform.position + Vector3.right * 3f, Quaternion.identity);
            Bird behind = Object.Instantiate(first, first.transform.position - Vector3.right * 2f, Quaternion.identity);
            NotificationSystem.Publish(new JoinEvent(behind, first.Skin));
            Assert.Same(first, GameplayController.BirdLeader);
            NotificationSystem.Publish(new JoinEvent(ahead, first.Skin));
            Assert.Same(ahead, GameplayController.BirdLeader);
            Assert.Equal(0f, ahead.m_delay);
            Assert.Equal(0.5f, behind.m_delay, 3);
        }
    }
}
