// Stand-in for the ad and analytics plug-ins (GameAnalytics, RevMob, MoPub): plain stand-ins that do nothing visible,
// show no ad and never mark ads as removed or a purchase as made.
using System.Collections.Generic;
using UnityEngine;

// GameAnalytics: the settings object keeps a reference to its script.
public class GA : MonoBehaviour
{
}

// GameAnalytics design events: sent nowhere.
public static class GA_Design
{
	public static void NewEvent(string eventName) {
	}

	public static void NewEvent(string eventName, float eventValue) {
	}
}

// RevMob: a session that never receives an ad.
public class RevMob
{
	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName) {
		return new RevMob();
	}
}

// MoPub banners: none is shown.
public static class MoPubMultiPlatformManager
{
	public enum BannerType { MEDIUM_RECTANGLE }
	public enum AdPosition { BOTTOM_CENTER }

	public static void CreateBanner(BannerType bannerType, AdPosition position, string adUnitId) {
	}

	public static void DestroyBanner() {
	}
}

public static class MoPubMultiPlatformEventListener
{
	public static string MoPubBannerAdUnitId = "MOPUB_BANNER_AD_UNIT_ID";
}
