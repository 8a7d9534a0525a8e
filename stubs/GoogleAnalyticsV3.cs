// Stand-in for the Google Analytics V3 plugin: no analytics service and no network. LogScreen
// logs the screen view and keeps the screen names sent, for the example and the tests to read.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public List<string> screens = new List<string>();

	public void LogScreen(AppViewHitBuilder builder)
	{
		Debug.Log("Analytics screen: " + builder.screenName);
		screens.Add(builder.screenName);
	}
}

public class AppViewHitBuilder
{
	internal string screenName;

	public AppViewHitBuilder SetScreenName(string screenName)
	{
		this.screenName = screenName;
		return this;
	}
}
