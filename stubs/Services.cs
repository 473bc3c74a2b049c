// Stand-ins for the game's services: the ad service (no rewarded ad is ever ready unless a test's own call
// makes one ready), the haptics device and analytics, which only log.
using System;
using UnityEngine;

public enum AdRewardSource { EggAccelerate, MysteriousPackage }
public enum VibrationsHaptic { Light }

public static class Ads
{
    static bool rewardedReady;

    public static void MakeRewardedReadyForTest() => rewardedReady = true;
    public static bool CanShowRewarded(AdRewardSource source) => rewardedReady;

    public static void ShowRewarded(AdRewardSource source, Action onReward)
    {
        if (!rewardedReady) return;
        rewardedReady = false;
        onReward();
    }
}

public static class Vibrations
{
    public static void DoHaptic(VibrationsHaptic haptic) => Debug.Log("haptic " + haptic);
}

public static class LogEvents
{
    public static void ButterflyHatched(ButterflyType type) => Debug.Log("event ButterflyHatched " + type);
}
