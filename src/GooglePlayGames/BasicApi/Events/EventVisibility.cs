namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an event's entry point.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Displayed within Play Games app to the user.
        /// </summary>
        Revealed = 2,

        /// <summary>
        /// Not displayed within the Play Games app to the user.
        /// </summary>
        Hidden = 1,
    };
}
