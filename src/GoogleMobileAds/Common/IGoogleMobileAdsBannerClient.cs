/*
 * Declares banner operations: create for an ad unit id, size and top or bottom position, load a
 * request, show, hide, destroy.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IGoogleMobileAdsBannerClient
    {
        #region Methods

        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();

        #endregion
    }
}
