using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for a GoogleMobileInterstitialClient implementation.
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad with the specified ad unit ID.
        void CreateInterstitialAd(string adUnitId);

        // Loads an interstitial ad with the GoogleMobileAds.Api.AdRequest.
        void LoadAd(AdRequest request);

        // Determines if the interstitial has finished loading.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial ad.
        void DestroyInterstitial();
    }
}
