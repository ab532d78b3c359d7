// Stand-ins for the two ad SDKs, Unity Ads (UnityEngine.Advertisements) and AppLovin, which are
// not rebuilt here: ads load only with the device's network up, a shown ad is used up, and the ad
// on screen stays until the viewer closes it (the start's `ad finish` and `ad skip`).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // The placements set up for the game.
        public static string[] placements = { "video", "rewardedVideo" };
        static HashSet<string> loaded = new HashSet<string>();
        static ShowOptions showing;

        public static bool isInitialized { get; private set; }
        public static bool isShowing => showing != null;

        internal static void Reset()
        {
            isInitialized = false;
            loaded.Clear();
            showing = null;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            if (Application.internetReachability != NetworkReachability.NotReachable)
                loaded.UnionWith(placements);
        }

        public static bool IsReady(string placementId)
        {
            return loaded.Contains(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            loaded.Remove(placementId);
            showing = options;
            Console.WriteLine("ad on screen: Unity Ads " + placementId);
        }

        /// <summary>
        /// The viewer closes the ad on screen; false when there is none.
        /// </summary>
        public static bool Close(bool watchedToEnd)
        {
            ShowOptions options = showing;
            if (options == null)
                return false;
            showing = null;
            options.resultCallback?.Invoke(watchedToEnd ? ShowResult.Finished : ShowResult.Skipped);
            return true;
        }
    }
}

/// <summary>
/// Events go to the listener object by name, through SendMessage, as the SDK sends them.
/// </summary>
public static class AppLovin
{
    static string sdkKey;
    static bool initialized;
    static string listener;
    static bool interstitial;
    static bool rewarded;
    static string showing;

    internal static void Reset()
    {
        sdkKey = listener = showing = null;
        initialized = interstitial = rewarded = false;
    }

    static bool CanLoad => initialized && sdkKey != null && Application.internetReachability != NetworkReachability.NotReachable;

    public static void SetSdkKey(string key)
    {
        sdkKey = key;
    }

    public static void InitializeSdk()
    {
        initialized = true;
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static void PreloadInterstitial()
    {
        interstitial |= CanLoad;
    }

    public static void LoadRewardedInterstitial()
    {
        rewarded |= CanLoad;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitial;
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewarded;
    }

    public static bool IsShowing()
    {
        return showing != null;
    }

    public static void ShowInterstitial()
    {
        interstitial = false;
        Show("interstitial", "DISPLAYEDINTER");
    }

    public static void ShowRewardedInterstitial()
    {
        rewarded = false;
        Show("rewarded video", "VIDEOBEGAN");
    }

    static void Show(string kind, string ev)
    {
        showing = kind;
        Console.WriteLine("ad on screen: AppLovin " + kind);
        Send(ev);
    }

    /// <summary>
    /// The viewer closes the ad on screen; false when there is none.
    /// </summary>
    public static bool Close(bool watchedToEnd)
    {
        string kind = showing;
        if (kind == null)
            return false;
        showing = null;
        if (kind == "interstitial")
        {
            Send("HIDDENINTER");
            return true;
        }
        Send(watchedToEnd ? "REWARDAPPROVEDINFO" : "USERCLOSEDEARLY");
        Send("HIDDENREWARDED");
        return true;
    }

    static void Send(string ev)
    {
        GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", ev);
    }
}
