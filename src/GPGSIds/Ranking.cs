/*
 * Holds string identifiers for five achievements and two leaderboards as constants in a static
 * class, so any code can read them without an instance.
 */
namespace GPGSIds
{
    public static class Ranking
    {
        public const string achievement_5 = "YOUR_ACHIEVEMENT_5_ID";
        /// <summary>
        /// The leaderboard ids sit among the achievement ids; their order here has no effect on
        /// their values.
        /// </summary>
        public const string leaderboard_highscore = "YOUR_LEADERBOARD_HIGHSCORE_ID";
        public const string leaderboard_achievement_count = "YOUR_LEADERBOARD_ACHIEVEMENT_COUNT_ID";
        public const string achievement_1 = "YOUR_ACHIEVEMENT_1_ID";
        public const string achievement_2 = "YOUR_ACHIEVEMENT_2_ID";
        public const string achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
        public const string achievement_4 = "YOUR_ACHIEVEMENT_4_ID";
    }
}
