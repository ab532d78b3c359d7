/*
 * Wraps Play Games sign-in, score reporting and the leaderboard UI for one leaderboard id set in
 * the inspector. Start activates the Play Games platform; it must run before the other methods
 * cast Social.Active to PlayGamesPlatform. loggedIn mirrors the last sign-in result, but reporting
 * checks Social.localUser.authenticated instead.
 */
using UnityEngine;
using GooglePlayGames;

public class LeaderboardScript : MonoBehaviour
{
    public string leaderboardID;

    private bool loggedIn;

    void Start()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();

        loggedIn = false;
    }

    public void LogIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                loggedIn = true;
            }
            else
            {
                loggedIn = false;
            }
        });
    }

    public void OnShowLeaderBoard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardID);
    }

    public void OnAddScoreToLeaderBoard(int score, bool pressedButton)
    {
        // A sign-in attempt starts only on a button press. Its result arrives through a callback,
        // so the authenticated check below may still be false during this same call.
        if (pressedButton && !loggedIn)
        {
            LogIn();
        }

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboardID, (bool success) =>
            {
                if (success)
                {
                    if(pressedButton)
                    {
                        OnShowLeaderBoard();
                    }
                }
                else
                {
                }
            });
        }
    }

    public void OnLogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        loggedIn = false;
    }
}
