using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerated values that represent the users gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The user's gender used for ad targeting, where Unknown means none was given.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}
