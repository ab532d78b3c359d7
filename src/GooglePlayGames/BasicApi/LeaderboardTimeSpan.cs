namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents the possible time spans over which scores can vary for a
    /// leaderboard. This allows a leaderboard to only show the top scores for
    /// the current day for instance, or to show all-time scores.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// The Daily tag. This will show data for just the current day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// The Weekly tag. This will show data for the current week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// The All time tag. This will show all-time data for the leaderboard.
        /// </summary>
        AllTime = 3
    }
}
