/*
 * Xunit tests for pause, ads and analytics, checked by counting lines in the captured Console log.
 * Count escapes its text so it matches literally, and it counts every occurrence, including longer
 * lines that start with it.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Pause, ads and analytics.
public class ServiceTests : GameTest
{
	int Count( string line )
	{
		return Regex.Matches( Log.ToString(), Regex.Escape( line ) ).Count;
	}

	[Fact]
	public void EscapePausesAndQuitGoesToTheGarageWithAnInterstitial()
	{
		StartGame();
		EngineHost.Press( KeyCode.Escape );
		EngineHost.Frame();
		Assert.True( GameManager.Instance.Paused );
		Assert.Equal( 0, Time.timeScale );
		Assert.True( GameManager.Instance.PauseScreen.Active );

		// (400, 230) is the pause screen's quit button. After 70 frames in Menu the garage flag
		// has been used, the camera is back at (0, 2, -6), and exactly one interstitial has shown.
		EngineHost.Click( 400, 230 );
		EngineHost.Frame();
		Assert.Equal( "Menu", EngineHost.Scene );
		Assert.Equal( 1, Time.timeScale );
		Assert.True( AdManager.showInterstitial );
		Assert.True( GameInfo.Instance.ShowGarage );
		EngineHost.Frames( 70 );
		Assert.False( GameInfo.Instance.ShowGarage );
		Assert.Equal( new Vector3( 0, 2, -6 ), MenuCamera.Instance.transform.position );
		Assert.Equal( 1, Count( "AdMob: interstitial shown" ) );
	}

	[Fact]
	public void AdsShowBannersRequestAndShowTheInterstitialWhenReady()
	{
		StartGame();
		Assert.Equal( 1, Count( "MoreGamers: banner asked for (Square)" ) );
		Assert.Equal( 1, Count( "AdMob: banner created (banner_320x50, topRight" ) );
		Assert.Equal( 1, Count( "AdMob: interstitial requested (android interstitial" ) );
		AdManager.Instance.ShowBanner();
		Assert.Equal( 0, Count( "AdMob: banner destroyed" ) );
		EngineHost.Frames( 70 );
		Assert.Equal( 0, Count( "AdMob: interstitial shown" ) );

		// The interstitial shows only while showInterstitial is set, and showing it clears the
		// flag.
		AdManager.showInterstitial = true;
		EngineHost.Frames( 70 );
		Assert.Equal( 1, Count( "AdMob: interstitial shown" ) );
		Assert.False( AdManager.showInterstitial );
	}

	[Fact]
	public void AdsRequestAgainAfterAFailedInterstitial()
	{
		// One failed request must lead to exactly one more, which leaves an interstitial ready.
		AdMob.FailNextRequest();
		StartGame();
		Assert.Equal( 2, Count( "AdMob: interstitial requested" ) );
		Assert.True( AdMob.isInterstitalReady() );
	}

	[Fact]
	public void AnalyticsLogsScreensUnlessDisabledOrWithoutATracker()
	{
		StartGame();
		GameManager.Instance.Over();
		AnalyticsManager.Instance.OnOptionsPressed();
		EngineHost.Quit();
		// Substring(26) drops the 26-character "GoogleAnalyticsV3: screen " prefix, and Trim
		// removes any trailing carriage return.
		string[] screens = Log.ToString().Split( '\n' ).Where( l => l.StartsWith( "GoogleAnalyticsV3: screen " ) ).Select( l => l.Substring( 26 ).Trim() ).ToArray();
		Assert.Equal( new[] { "Init", "Game Start", "Game Over", "Options Pressed", "Options" }, screens );

		// Neither a disabled manager nor one without a tracker logs Game Over, so only the first
		// Over's line is counted.
		AnalyticsManager.Instance.disable = true;
		GameManager.Instance.Over();
		AnalyticsManager.Instance.disable = false;
		AnalyticsManager.Instance.googleAnalytics = null;
		GameManager.Instance.Over();
		Assert.Equal( 1, Count( "screen Game Over" ) );
	}
}
