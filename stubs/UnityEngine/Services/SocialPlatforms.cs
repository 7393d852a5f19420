// Stand-in for Unity's Social API: sign-in succeeds as a local player, reported scores and the leaderboard are printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> p_callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Named by a using line only: nothing of it is called.
    public class GameCenterPlatform
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser _localUser = new LocalUser();
        private static List<KeyValuePair<string, long>> _scores = new List<KeyValuePair<string, long>>();

        public static ILocalUser localUser
        {
            get { return _localUser; }
        }

        /// <summary>A new process: signed out, no scores.</summary>
        internal static void Reset()
        {
            _localUser = new LocalUser();
            _scores.Clear();
        }

        public static void ReportScore(long p_score, string p_board, Action<bool> p_callback)
        {
            _scores.Add(new KeyValuePair<string, long>(p_board, p_score));
            Engine.Report("leaderboard: score " + p_score + " reported to " + p_board);
            if (p_callback != null)
            {
                // Always succeeds and only records the score in memory, where Unity passes it to
                // the platform, which can fail.
                Engine.After(Engine.FrameTime, () => p_callback(true));
            }
        }

        /// <summary>
        /// Prints the scores by board instead of opening the platform's UI.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            if (_scores.Count == 0)
            {
                Engine.Report("leaderboard: no scores");
                return;
            }
            List<string> boards = new List<string>();
            foreach (KeyValuePair<string, long> score in _scores)
            {
                if (!boards.Contains(score.Key))
                {
                    boards.Add(score.Key);
                }
            }
            foreach (string board in boards)
            {
                List<long> scores = _scores.FindAll(s => s.Key == board).ConvertAll(s => s.Value);
                scores.Sort((a, b) => b.CompareTo(a));
                Engine.Report("leaderboard: " + board + ": " + string.Join(", ", scores));
            }
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Sign-in always succeeds one frame later, unlike Unity, where the platform decides.
            /// </summary>
            public void Authenticate(Action<bool> p_callback)
            {
                Engine.After(Engine.FrameTime, () =>
                {
                    authenticated = true;
                    Engine.Report("social: signed in as local player");
                    if (p_callback != null)
                    {
                        p_callback(true);
                    }
                });
            }
        }
    }
}
