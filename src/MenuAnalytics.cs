using UnityEngine;



/// <summary>
/// Mide los analytics
/// </summary>
public class MenuAnalytics : MonoBehaviour {

    public GoogleAnalyticsV3 googleAnalytics;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Sends one MainMenu screen view each time this object starts.
        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("MainMenu"));
    }
}
