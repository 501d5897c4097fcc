// Stand-in for the Appodeal ad SDK, written from AdsManager's calls. No network and no ads: the
// types passed to initialize count as loaded, a rewarded video plays to its end at once, and an
// interstitial prints a line.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();

        void onRewardedVideoFailedToLoad();

        void onRewardedVideoShown();

        void onRewardedVideoFinished(int amount, string name);

        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;

        static int loadedTypes;
        static IRewardedVideoAdListener rewardedVideoListener;

        /// <summary>
        /// Nothing to leave out: no ad network is reached here.
        /// </summary>
        public static void disableNetwork(string network)
        {
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void initialize(string appKey, int adTypes) => loadedTypes = adTypes;

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedVideoListener = listener;

        public static bool isLoaded(int adTypes) => (loadedTypes & adTypes) == adTypes;

        public static void show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return;
            }
            if (adTypes == REWARDED_VIDEO)
            {
                rewardedVideoListener?.onRewardedVideoShown();
                rewardedVideoListener?.onRewardedVideoFinished(1, "reward");
                rewardedVideoListener?.onRewardedVideoClosed(true);
            }
            else
            {
                Console.WriteLine("Interstitial ad shown");
            }
        }
    }
}
