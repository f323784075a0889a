// Stand-in for the ad SDK: rewarded videos and interstitials. Showing one prints "[ads] ..." and
// raises its event at once, as if the player had watched it to the end. Both kinds are ready
// unless a test says otherwise. It is not the SDK.
using System;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public bool rewardedVideoReady = true;
    public bool interstitialReady = true;

    public bool isRewardedVideoAvailable() => rewardedVideoReady;

    public void showRewardedVideo()
    {
        Console.WriteLine("[ads] rewarded video");
        if (rewardedVideoReady)
            IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke();
    }

    public bool isInterstitialReady() => interstitialReady;

    public void showInterstitial()
    {
        Console.WriteLine("[ads] interstitial");
        if (interstitialReady)
            IronSourceEvents.onInterstitialAdClosedEvent?.Invoke();
    }
}

public static class IronSourceEvents
{
    public static Action onRewardedVideoAdRewardedEvent;
    public static Action onInterstitialAdClosedEvent;
}
