namespace GoogleMobileAds.Common
{
    // Interface for AdListener calls initiated from Java to be handled by C# code.
    internal interface IAdListener
    {
        // Called when an ad is loaded.
        void FireAdLoaded();

        // Called when an ad request failed.
        void FireAdFailedToLoad(string message);

        // Called when an ad opens an overlay that covers the screen.
        void FireAdOpened();

        // Called just before the ad is about to close, typically after an overlay that
        // covers the screen has been closed.
        void FireAdClosing();

        // Called when an ad is closed, typically after an overlay that covers the screen
        // has been closed.
        void FireAdClosed();

        // Called when an ad is clicked and going to start a new activity that will leave the
        // application.
        void FireAdLeftApplication();
    }
}
