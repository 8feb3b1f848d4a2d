using System;

namespace Social
{
    /// <summary>
    /// Reports scores to the platform's leaderboards through the engine's Social API.
    /// </summary>
    public class SocialManager
    {
        private static SocialManager mInsance;

        public static SocialManager Insance
        {
            get
            {
                if (mInsance == null)
                {
                    mInsance = new SocialManager();
                }
                return mInsance;
            }
        }

        public void ReportScore(string leaderboardId, long score, Action<bool> callback)
        {
            UnityEngine.Social.ReportScore(score, leaderboardId, callback);
        }
    }
}
