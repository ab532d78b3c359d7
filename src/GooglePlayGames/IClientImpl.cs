namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.Events;
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.Native.PInvoke;
    using UnityEngine;

    /// <summary>
    /// Defines a type of function to allow reporting of the progress of
    /// incremental achievements.
    /// </summary>
    /// @param id the id of the incremental achievement to report
    /// the progress for
    /// @param progress the number of steps completed so far, or -1.0f if the
    /// progress isn't known.
    /// @param callback callback that receives whether the operation is successful.
    internal delegate void ReportProgress(
        string id, double progress, Action<bool> callback);

    /// <summary>
    /// A per-platform factory for the token client and platform configuration, plus the player
    /// stats query.
    /// </summary>
    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(string playerId, bool reset);

        PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// apiClientPtr is a native pointer. The outcome arrives only through the callback, as a
        /// status code and the stats.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
