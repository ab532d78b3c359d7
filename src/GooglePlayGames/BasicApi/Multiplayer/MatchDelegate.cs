namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate for TurnBasedMatch.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
