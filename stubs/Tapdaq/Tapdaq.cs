// Stand-in for the Tapdaq ad service: a rewarded video "plays" at once and is always watched to
// the end, so its three callbacks come in order, each with a rewarded-video event.
using System;

namespace Tapdaq
{
    public class TDAdEvent
    {
        readonly string adType;

        internal TDAdEvent(string adType)
        {
            this.adType = adType;
        }

        public bool IsRewardedVideoEvent() { return adType == "REWARD_AD"; }
        public bool IsInterstitialEvent() { return adType == "STATIC_INTERSTITIAL"; }
        public bool IsVideoEvent() { return adType == "VIDEO_INTERSTITIAL"; }
    }

    public class TDVideoReward
    {
        internal TDVideoReward()
        {
        }
    }

    public static class TDCallbacks
    {
        public static event Action<TDAdEvent> AdWillDisplay;
        public static event Action<TDVideoReward> RewardVideoValidated;
        public static event Action<TDAdEvent> AdClosed;

        internal static void Play(string tag)
        {
            TDAdEvent e = new TDAdEvent("REWARD_AD");
            AdWillDisplay?.Invoke(e);
            RewardVideoValidated?.Invoke(new TDVideoReward());
            AdClosed?.Invoke(e);
        }
    }

    public static class AdManager
    {
        public static void ShowRewardVideo(string tag)
        {
            TDCallbacks.Play(tag);
        }
    }
}
