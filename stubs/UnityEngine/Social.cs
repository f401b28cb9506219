// Stand-in for the sign-in service (the engine's Social API over the platform's game services): a local
// user signs in at once; reported achievements and scores are kept, and the UIs print them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public partial interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static partial class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            /// <summary>
            /// On Unity the platform's service decides, and it may answer false or call back later.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        private static LocalUser _user = new LocalUser();
        private static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        private static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static ILocalUser localUser => _user;

        internal static void Reset()
        {
            _user = new LocalUser();
            Achievements.Clear();
            Scores.Clear();
        }

        /// <summary>Kept when signed in; the callback answers whether it was.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_user.authenticated)
                Achievements[achievementID] = progress;
            callback?.Invoke(_user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_user.authenticated)
                Scores[board] = score;
            callback?.Invoke(_user.authenticated);
        }

        /// <summary>
        /// Prints the kept entries, whereas Unity opens the platform's own view.
        /// </summary>
        public static void ShowAchievementsUI() => Show(Achievements, "achievement", "no achievements");

        public static void ShowLeaderboardUI() => Show(Scores, "score", "no scores");

        private static void Show<T>(Dictionary<string, T> kept, string what, string none)
        {
            if (kept.Count == 0)
                Engine.Print("social", none);
            foreach (var pair in kept)
                Engine.Print("social", $"{what} {pair.Key}: {pair.Value}");
        }
    }
}
