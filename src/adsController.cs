/*
 * Runs the game's ads: interstitials after game over, and rewarded videos that pay for a continue.
 * OnStart must run first, because it clamps the inspector settings, sets up AppLovin with a
 * listener on this GameObject's name, and starts Unity Ads. Each On* hook handles one stage of a
 * run. OnGameOver counts games and arms OnGameRunning, which shows an interstitial once that
 * game's cooldown has passed. Rewarded outcomes from either network end in RewardedAdFinished,
 * which reports rewardPlayer to the GameController.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class adsController : MonoBehaviour
{
    public bool interstitials;
    /// <summary>
    /// Every howManyGamesPerInterstitial-th game gets an interstitial after adCooldown1 seconds.
    /// With showAdsEveryGame set, the other games get one after adCooldown2.
    /// </summary>
    public int howManyGamesPerInterstitial;
    public float adCooldown1;
    public bool showAdsEveryGame;
    public float adCooldown2;

    /// <summary>
    /// Set by OnGameOver and cleared by OnPlay, so the cooldown only runs on the game-over screen
    /// of a counted game.
    /// </summary>
    bool gameOverCalled;

    /// <summary>
    /// Limits each game-over screen to one interstitial.
    /// </summary>
    bool interShown;

    int gamesCounter;

    /// <summary>
    /// Seconds spent on the game-over screen, reset by OnPlay and OnPlayerRevive.
    /// </summary>
    float adCooldownTime;

    /// <summary>
    /// Outcome of the latest rewarded ad, passed on to the GameController when the ad ends.
    /// </summary>
    bool rewardPlayer;

    string AppLovinSdkKey;
    string UnityAdsID;

    public GameObject gameController;

    void Start()
    {
        if (WrongPlatform())
        {
            return;
        }

        interShown = false;

        gamesCounter = 0;

        adCooldownTime = 0;

        gameOverCalled = false;
    }

    public void OnStart()
    {
        if (WrongPlatform())
        {
            return;
        }

        // A minimum of 1 keeps the modulo in OnGameRunning from dividing by zero; negative
        // cooldowns become 0.
        if (howManyGamesPerInterstitial <= 0)
        {
            howManyGamesPerInterstitial = 1;
        }

        if (adCooldown1 < 0)
        {
            adCooldown1 = 0;
        }
        if (adCooldown2 < 0)
        {
            adCooldown2 = 0;
        }

        adCooldownTime = 0;

        rewardPlayer = false;

        AppLovinSdkKey = "YOUR_APPLOVIN_SDK_KEY";
        UnityAdsID = "YOUR_UNITY_ADS_GAME_ID";

        AppLovin.SetSdkKey(AppLovinSdkKey);

        AppLovin.InitializeSdk();

        // AppLovin sends its events to this GameObject by name, and onAppLovinEventReceived
        // handles them.
        AppLovin.SetUnityAdListener(gameObject.name);

        // Both ad kinds start loading here so they can be ready by the first game over.
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();

        Advertisement.Initialize(UnityAdsID, false);
    }

    public void OnLogo()
    {
        if (WrongPlatform())
        {
            return;
        }
    }

    public void OnPlay()
    {
        if (WrongPlatform())
        {
            return;
        }

        adCooldownTime = 0;

        gameOverCalled = false;

        interShown = false;
    }

    public void OnGameRunning(GAME_STATE gameState)
    {
        if (WrongPlatform())
        {
            return;
        }

        if (gameState == GAME_STATE.GAME_OVER && gameOverCalled)
        {
            // Expects one call per frame. Time.deltaTime is scaled, so the timer stops while an ad
            // holds timeScale at 0.
            adCooldownTime += Time.deltaTime;

            if (!interShown && interstitials)
            {
                // Example: with howManyGamesPerInterstitial 3, games 3, 6 and 9 wait adCooldown1.
                // Games 1, 2, 4 and 5 get one only when showAdsEveryGame is set, after
                // adCooldown2.
                if ((gamesCounter % howManyGamesPerInterstitial == 0 && adCooldownTime >= adCooldown1) ||
                    (showAdsEveryGame && gamesCounter % howManyGamesPerInterstitial != 0 && adCooldownTime >= adCooldown2))
                {
                    // If no interstitial is loaded yet, interShown stays false and the check
                    // repeats on later frames.
                    if (AppLovin.HasPreloadedInterstitial())
                    {
                        AppLovin.ShowInterstitial();

                        interShown = true;
                    }
                    else
                    {
                    }
                }
            }
        }
    }

    public void OnContinuePopup()
    {
        if (WrongPlatform())
        {
            return;
        }

        rewardPlayer = false;
    }

    public bool OnPlayerRevive()
    {
        if (WrongPlatform())
        {
            return false;
        }

        // Restarts the game-over timer, then returns whether a rewarded ad could be shown.
        adCooldownTime = 0;

        return ShowRewardedAd();
    }

    void RewardedAdFinished()
    {
        // Tells the GameController whether the continue was earned.
        gameController.GetComponent<GameController>().RevivePlayerShowOK(rewardPlayer);
    }

    public void OnPlayerKill()
    {
        if (WrongPlatform())
        {
            return;
        }
    }

    public void OnReplay()
    {
        if (WrongPlatform())
        {
            return;
        }
    }

    public void OnGameOver()
    {
        if (WrongPlatform())
        {
            return;
        }

        gameOverCalled = true;

        gamesCounter++;
    }

    public void OnAppQuit()
    {
        if (WrongPlatform())
        {
            return;
        }
    }

    /// <summary>
    /// Every On* hook returns early when this is true; here it always returns false.
    /// </summary>
    bool WrongPlatform()
    {
        return false;
    }

    /// <summary>
    /// Events are matched by substring, so one string can hit several branches. For example, a
    /// string containing REWARDAPPROVEDINFO also contains REWARDAPPROVED. The exact-match checks
    /// near the end fire only for the bare names.
    /// </summary>
    void  onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            rewardPlayer = true;

            RewardedAdFinished();
        }

        if (ev.Contains("DISPLAYEDINTER") || ev.Contains("VIDEOBEGAN"))
        {
            // Game time and audio stay paused while an interstitial or video is shown. The hidden
            // events undo this and load the next ad.
            Time.timeScale = 0.0f;

            AudioListener.pause = true;
        }

        if (ev.Contains("HIDDENINTER"))
        {
            Time.timeScale = 1.0f;

            AudioListener.pause = false;

            AppLovin.PreloadInterstitial();
        }

        if (ev.Contains("CLICKED"))
        {
        }

        if (ev.Contains("HIDDENREWARDED"))
        {
            Time.timeScale = 1.0f;

            AudioListener.pause = false;

            AppLovin.LoadRewardedInterstitial();
        }

        if (ev.Contains("DISPLAYEDREWARDED"))
        {
        }

        if (ev.Contains("REWARDAPPROVED"))
        {

        }

        // A rewarded video closed early reports no reward.
        if (ev.Contains("USERCLOSEDEARLY"))
        {
            rewardPlayer = false;

            RewardedAdFinished();
        }

        if (ev.Contains("DISPLAYEDREWARDED"))
        {
        }

        if (string.Equals(ev, "REWARDAPPROVED"))
        {

        }

        if (string.Equals(ev, "LOADEDINTER"))
        {

        }
        // A failed interstitial load retries at once.
        if (string.Equals(ev, "LOADINTERFAILED"))
        {
            AppLovin.PreloadInterstitial();
        }
    }

    void AdCallbackHandler(ShowResult result)
    {
        // Only a finished Unity Ads video earns the reward; skipped and failed ones do not. All
        // three outcomes still report through RewardedAdFinished.
        switch (result)
        {
            case ShowResult.Finished:
                rewardPlayer = true;

                break;
            case ShowResult.Skipped:
                rewardPlayer = false;

                break;
            case ShowResult.Failed:
                rewardPlayer = false;

                break;
        }

        RewardedAdFinished();
    }

    /// <summary>
    /// Tries the Unity Ads rewardedVideo placement first, then an AppLovin rewarded interstitial.
    /// Failing both, it asks AppLovin to load one and checks once more. Returns false when neither
    /// network has an ad ready.
    /// </summary>
    public bool ShowRewardedAd()
    {
        if (!Advertisement.isInitialized)
        {
            // Starts Unity Ads here if it is not yet initialized.
            Advertisement.Initialize(UnityAdsID, false);
        }

        const string placementId = "rewardedVideo";

        var showOptions = new ShowOptions { resultCallback = AdCallbackHandler };

        if (Advertisement.IsReady(placementId))
        {
            Advertisement.Show(placementId, showOptions);

            return true;
        }

        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();

            return true;
        }

        AppLovin.LoadRewardedInterstitial();

        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();

            return true;
        }

        return false;
    }
}
