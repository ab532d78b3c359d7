namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate for Invitation Received.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
