// Stand-in for the AdMob ad service: a banner and an interstitial (full-screen) ad. No ads are
// loaded; the calls are logged. A request makes the interstitial ready at once and raises the
// received event; only a test can make the next request fail.
using UnityEngine;

/// <summary>
/// Banner sizes.
/// </summary>
public enum AdMobBanner
{
	banner_320x50,
	banner_300x250,
	banner_468x60,
	banner_728x90,
	smartBanner
}

/// <summary>
/// The corner or edge of the screen the banner is anchored to.
/// </summary>
public enum AdMobLocation
{
	topLeft,
	topCenter,
	topRight,
	bottomLeft,
	bottomCenter,
	bottomRight
}

public static class AdMob
{
	// The banner events are subscribed by the game, but the stand-in loads no banner and never
	// raises them.
#pragma warning disable 0067
	public static event System.Action receivedAdEvent;
	public static event System.Action<string> failedToReceiveAdEvent;
#pragma warning restore 0067
	public static event System.Action interstitialReceivedAdEvent;
	public static event System.Action<string> interstitialFailedToReceiveAdEvent;

	private static bool interstitialReady;
	private static bool failNextRequest;

	// Stand-in only: for tests.
	public static void FailNextRequest()
	{
		failNextRequest = true;
	}

	public static void createBanner(string iosUnitId, string androidUnitId, AdMobBanner type, AdMobLocation location)
	{
		Debug.Log("AdMob: banner created (" + type + ", " + location + ", ios " + iosUnitId + ", android " + androidUnitId + ")");
	}

	public static void destroyBanner()
	{
		Debug.Log("AdMob: banner destroyed");
	}

	public static void requestInterstital(string androidUnitId, string iosUnitId)
	{
		Debug.Log("AdMob: interstitial requested (android " + androidUnitId + ", ios " + iosUnitId + ")");
		if (failNextRequest)
		{
			failNextRequest = false;
			interstitialReady = false;
			if (interstitialFailedToReceiveAdEvent != null)
				interstitialFailedToReceiveAdEvent("Stand-in: the request was made to fail");
			return;
		}
		interstitialReady = true;
		if (interstitialReceivedAdEvent != null)
			interstitialReceivedAdEvent();
	}

	public static bool isInterstitalReady()
	{
		return interstitialReady;
	}

	public static void displayInterstital()
	{
		if (!interstitialReady)
		{
			Debug.Log("AdMob: asked to show an interstitial, but none is ready");
			return;
		}
		Debug.Log("AdMob: interstitial shown");
		interstitialReady = false;
	}
}
