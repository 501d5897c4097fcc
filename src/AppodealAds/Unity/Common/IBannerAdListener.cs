/*
 * Callbacks for a banner ad: loaded (with a precache flag), failed to load, shown and clicked.
 */
namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);

        void onBannerFailedToLoad();

        void onBannerShown();

        void onBannerClicked();
    }
}
