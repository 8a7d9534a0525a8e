using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the ad's (onscreen) location.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Places a banner at the top or bottom of the screen.
        /// </summary>
        Top,
        Bottom,
    }
}
