// Plain stand-in for the RiseSdk ad SDK: every call prints one line. A reward ad pays only when the
// host reports the showing one as watched.
using System;
using UnityEngine;

public class RiseSdk
{
    private static RiseSdk _instance;
    private bool isRewardAdShowing;

    static RiseSdk()
    {
        Host.Resetting += () => _instance = null;
    }

    public static RiseSdk Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RiseSdk();
            }
            return _instance;
        }
    }

    public void ShowBanner(string tag)
    {
        Host.Print("[ad] banner " + tag);
    }

    public void CloseBanner()
    {
        Host.Print("[ad] close banner");
    }

    public void ShowAd(string tag)
    {
        Host.Print("[ad] ad " + tag);
    }

    public void ShowMore()
    {
        Host.Print("[ad] more games");
    }

    public void ShowRewardAd()
    {
        isRewardAdShowing = true;
        Host.Print("[ad] reward ad");
    }

    public void Toast(string message, bool isLong)
    {
        Host.Print("[ad] toast " + message);
    }

    /// <summary>
    /// The host's report that the showing reward ad was watched, paying gold.
    /// </summary>
    public void RewardAdWatched(int gold)
    {
        if (!isRewardAdShowing)
        {
            Host.Print("[ad] no reward ad showing");
            return;
        }
        isRewardAdShowing = false;
        RiseSdkListener.OnRewardAdSuccess(gold);
    }
}

public static class RiseSdkListener
{
    public static event Action<int> GetRewardAdSuccessEvent;

    static RiseSdkListener()
    {
        Host.Resetting += () => GetRewardAdSuccessEvent = null;
    }

    internal static void OnRewardAdSuccess(int gold)
    {
        if (GetRewardAdSuccessEvent != null)
        {
            GetRewardAdSuccessEvent(gold);
        }
    }
}
