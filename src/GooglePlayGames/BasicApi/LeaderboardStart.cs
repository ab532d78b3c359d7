namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents the possible viewing options supported by accounts.
    /// </summary>
    /// <remarks>
    /// Having accounts (typically "school" accounts) that require restricted
    /// access to in-game content has different viewing requirements for
    /// leaderboard start options.
    ///
    /// <para>
    /// NOTE: Having a restricted account that is used on a device not yet
    /// registered to that account will result in a user facing error message.
    /// This is by design to allow those users to add their device for access.
    /// </para>
    /// </remarks>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Specifies a leaderboard display that starts showing scores from the
        /// top.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Specifies a leaderboard display that shows scores around the player
        /// with the highest rank.
        /// </summary>
        PlayerCentered = 2
    }
}
