namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Possible sources for loading data (such as game state or conflict data).
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Prefer cache, fetch from network if not available.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Always load from network first, fallback to cache if network is not available.
        /// </summary>
        ReadNetworkOnly = 1
    };
}
