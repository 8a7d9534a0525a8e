// Stand-in for the Google Mobile Ads plugin: the two types that the client interfaces name in
// their signatures. Nothing calls them, so they are empty; no ad service is reached.
namespace GoogleMobileAds.Api
{
	public class AdSize { }
	public class AdRequest { }
}
