/*
 * Declares six ad event notifications to raise: loaded, failed to load with a message, opened,
 * closing, closed, left application.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdListener
    {
        #region Methods

        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();

        #endregion
    }
}
