/*
 * Holds definitions shared across the game. GAME_STATE is the state that game objects poll to
 * decide what to do each frame. The file also holds a leaderboard id constant and the kinds of
 * message shown around a continue.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//provides information about game status so main gameobjects can act accordingly
public enum GAME_STATE
{
    LOGO, MENU, TUTORIAL, GAME, CONTINUE, GAME_OVER
}

public static class LeaderboardManager
{
    public const string leaderboard_flying_ninja__the_hall_of_fame = "YOUR_LEADERBOARD_ID";
}

public enum MSG_CONTINUE_TYPE
{
    NONE, NO_INTERNET, SKIPPED, REVIVED_OK
}
