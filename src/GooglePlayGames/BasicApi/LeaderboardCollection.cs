namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents collections of leaderboards from which you can request
    /// results. This identifies a collection of leaderboards. You can think
    /// of them like categories of leaderboards.
    /// </summary>
    ///
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public leaderboard collection. This collection contains all
        /// of the game's leaderboards from which results are not restricted
        /// to social play.
        /// </summary>
        Public = 0x00000001,

        /// <summary>
        /// The social leaderboard collection. This collection contains all
        /// of the game's leaderboards from which results are restricted to
        /// social play, so only friends of the current player are returned
        /// as results.
        /// </summary>
        Social = 0x00000002
    };
}
