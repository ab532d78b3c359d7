namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Events client interface.  This class is not thread safe.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all the currently visible events for this player-game combination.
        /// </summary>
        /// <param name="source">Data source from which to fetch data.</param>
        /// <param name="callback">callback to be called upon loading data.</param>
        void FetchAllEvents(
            DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the specified game event, with some stats for the player.
        /// </summary>
        /// <param name="source">Data source from which to fetch data.</param>
        /// <param name="eventId">The eventId for the event to be fetched.</param>
        /// <param name="callback">callback to be called upon loading data.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the designated event.
        /// </summary>
        /// <param name="eventId">The eventId for the event to be incremented.</param>
        /// <param name="stepsToIncrement">
        /// The amount by which the local version of the event should be incremented.
        /// If is less than or equal to zero nothing happens.
        /// </param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
