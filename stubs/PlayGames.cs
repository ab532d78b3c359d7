// Stand-in for the Play Games plugin and the engine's Social API; the sign-in and leaderboard
// service is not rebuilt here: one local player, signed in while the device's network is up, and
// the best score kept for each leaderboard id while the program runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        Dictionary<string, long> best = new Dictionary<string, long>();

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        static bool Online => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Activate()
        {
            if (!(Social.Active is PlayGamesPlatform))
                Social.Active = new PlayGamesPlatform();
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Online;
            Console.WriteLine(authenticated ? "Play Games: signed in" : "Play Games: sign-in failed, no connection");
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = authenticated && Online;
            if (ok)
            {
                best[board] = Math.Max(score, best.GetValueOrDefault(board, long.MinValue));
                Console.WriteLine("Play Games: score " + score + " reported to " + board);
            }
            callback(ok);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("Leaderboard " + leaderboardId + ": " + (best.TryGetValue(leaderboardId, out long score) ? "you, " + score : "no scores"));
        }

        public void SignOut()
        {
            authenticated = false;
            Console.WriteLine("Play Games: signed out");
        }
    }
}

// Plugin and Play services types that src/ names and nothing calls: declarations only.
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }
    public enum ResponseStatus { }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
    public class TurnBasedMatch { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
