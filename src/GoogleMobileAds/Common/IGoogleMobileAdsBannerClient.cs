using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for a GoogleMobileAdsBannerClient implementation.
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a banner view with the specified properties.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Initiates a network request to load a banner ad.
        void LoadAd(AdRequest request);

        // Shows the ad if it's made visible.
        void ShowBannerView();

        // Hides the ad from being shown.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
