/*
 * Xunit tests for the Splash, Menu, Store and Options screens. OpenMenu loads Menu and runs a
 * frame so its objects wake, then activates a screen and runs another frame. Clicks and labels go
 * through EngineHost in screen points, sounds are read from the played list of SoundManager's
 * AudioSource, and saved settings are read through PlayerPrefs. The paid-billing test resets
 * AnswerPaid in finally, so later tests see refusals again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Splash, menus, options, store, MoreGamers and the settings kept across scenes.
public class MenuTests : GameTest
{
	static Menu OpenMenu( string screen )
	{
		EngineHost.Load( "Menu" );
		EngineHost.Frame();
		Menu menu = Object.FindObjectOfType<Menu>();
		menu.Activate( screen );
		EngineHost.Frame();
		return menu;
	}

	/// <summary>
	/// Single throws unless exactly one MenuScreen is active, so this also checks that the menu
	/// shows one screen at a time.
	/// </summary>
	static string Active( Menu menu )
	{
		return menu.GetComponentsInChildren<MenuScreen>().Single( s => s.Active ).name;
	}

	static AudioSource Source( Component manager )
	{
		return manager.GetComponent<AudioSource>();
	}

	[Fact]
	public void SplashShowsProgressThenLoadsMenuAfterASecond()
	{
		EngineHost.Load( "Splash" );
		// At 59 frames Splash has drawn nothing. By 64 frames it shows one label such as Loading:
		// 40%, a whole ten from 10 to 90, and by 74 frames Menu has loaded.
		EngineHost.Frames( 59 );
		Assert.Equal( "Splash", EngineHost.Scene );
		Assert.Empty( EngineHost.Labels );
		EngineHost.Frames( 5 );
		Assert.Equal( "Splash", EngineHost.Scene );
		Assert.Matches( @"^Loading: [1-9]0%$", Assert.Single( EngineHost.Labels ).Text );
		EngineHost.Frames( 10 );
		Assert.Equal( "Menu", EngineHost.Scene );
	}

	[Fact]
	public void MenuShowsOneScreenInAccentAndOpensGarageOnce()
	{
		EngineHost.Load( "Menu" );
		// Set before the menu's first frame, so the first Activate of Store opens Garage instead,
		// clears the flag and moves the camera to (10, 2, -6) with SelectedCarIndex 1.
		GameInfo.Instance.SelectedCarIndex = 1;
		GameInfo.Instance.ShowGarage = true;
		Menu menu = Object.FindObjectOfType<Menu>();
		menu.Activate( "Store" );
		EngineHost.Frame();
		Assert.Equal( "Garage", Active( menu ) );
		Assert.False( GameInfo.Instance.ShowGarage );
		Assert.Equal( new Vector3( 10, 2, -6 ), MenuCamera.Instance.transform.position );

		// Once the flag is cleared, the same call shows Store, and every label drawn takes the
		// menu's accent color.
		menu.Activate( "Store" );
		EngineHost.Frame();
		Assert.Equal( "Store", Active( menu ) );
		Assert.Contains( ( "1000 cash", menu.Accent ), EngineHost.Labels );
		Assert.All( EngineHost.Labels, l => Assert.Equal( menu.Accent, l.Color ) );
		// Disabling the StoreItem stops its price label from being drawn on the next frame.
		Object.FindObjectOfType<StoreItem>().enabled = false;
		EngineHost.Frame();
		Assert.DoesNotContain( EngineHost.Labels, l => l.Text == "1000 cash" );
	}

	[Fact]
	public void MusicToggleSwitchesMusicAndClicksOnlyOnAChange()
	{
		OpenMenu( "Options" );
		AudioSource music = Source( MusicManager.Instance ), sound = Source( SoundManager.Instance );
		Assert.True( music.isPlaying );
		// (400, 225) is the music toggle. The fallbacks given to GetInt are the opposite of the
		// expected value, so a missing key would fail the check.
		EngineHost.Click( 400, 225 );
		EngineHost.Frames( 3 );
		Assert.False( MusicManager.Instance.On );
		Assert.False( music.isPlaying );
		Assert.Equal( 0, PlayerPrefs.GetInt( PlayerPrefsKeys.Music, 1 ) );
		Assert.Single( sound.played );

		// The second click turns music back on, and the two Click sounds show that each change
		// plays exactly one.
		EngineHost.Click( 400, 225 );
		EngineHost.Frame();
		Assert.True( music.isPlaying );
		Assert.Equal( 1, PlayerPrefs.GetInt( PlayerPrefsKeys.Music, 0 ) );
		Assert.Equal( new[] { "Click", "Click" }, sound.played.Select( c => c.name ) );
	}

	[Fact]
	public void StoreItemBuysWithCoinAndBackReturnsToGarageUnlessLoading()
	{
		Menu menu = OpenMenu( "Store" );
		AudioSource sound = Source( SoundManager.Instance );
		// (560, 125) is the store item: it plays Coin and asks Billing, which refuses by default,
		// so cash stays 0. (80, 425) is Back, which returns to Garage.
		EngineHost.Click( 560, 125 );
		EngineHost.Frame();
		Assert.Equal( "Coin", Assert.Single( sound.played ).name );
		Assert.Contains( "Billing: purchase of cash_1000 refused", Log.ToString() );
		Assert.Equal( 0, PlayerPrefs.GetInt( PlayerPrefsKeys.Cash, 0 ) );
		EngineHost.Click( 80, 425 );
		EngineHost.Frame();
		Assert.Equal( "Garage", Active( menu ) );

		menu.Activate( "Store" );
		// While Loading is set, neither the item click nor Back takes effect: Store stays active
		// and no second Coin plays.
		menu.Loading = true;
		EngineHost.Click( 560, 125 );
		EngineHost.Frame();
		EngineHost.Click( 80, 425 );
		EngineHost.Frame();
		Assert.Equal( "Store", Active( menu ) );
		Assert.Equal( 1, sound.played.Count( c => c.name == "Coin" ) );
	}

	[Fact]
	public void StoreAddsThatProductsCashOnlyWhenPaid()
	{
		OpenMenu( "Store" );
		// ItemIndex 1 is the product worth 5000 cash. The second click comes after AnswerPaid is
		// reset, so it is refused and must add nothing.
		Object.FindObjectOfType<StoreItem>().ItemIndex = 1;
		Billing.AnswerPaid = true;
		try
		{
			EngineHost.Click( 560, 125 );
			EngineHost.Frame();
		}
		finally
		{
			Billing.AnswerPaid = false;
		}
		Assert.Equal( 5000, PlayerPrefs.GetInt( PlayerPrefsKeys.Cash, 0 ) );
		EngineHost.Click( 560, 125 );
		EngineHost.Frame();
		Assert.Equal( 5000, PlayerPrefs.GetInt( PlayerPrefsKeys.Cash, 0 ) );
	}

	[Fact]
	public void MoreGamersAsksItsSizeDrawsTheBannerAndOpensTheLink()
	{
		EngineHost.Load( "Menu" );
		EngineHost.Frame();
		// A non-square setting makes the listener ask for a 320x50 banner, which becomes the
		// placeholder's background once a frame has run.
		AdManager.Instance.MoreGamersSquare = false;
		Object.FindObjectOfType<Menu>().Activate( "Store" );
		Texture2D banner = MoreGamersListener.Instance.m_bannerTexture;
		Assert.Contains( "MoreGamers: banner asked for (Mobile320x50)", Log.ToString() );
		Assert.Equal( 320, banner.width );
		EngineHost.Frame();
		Assert.Same( banner, Object.FindObjectOfType<MoreGamersPlaceholder>().Style.normal.background );

		// One click on the banner must log the analytics screen, play Click on the Sound object
		// and open the link.
		EngineHost.Click( 100, 200 );
		EngineHost.Frame();
		string log = Log.ToString();
		Assert.Contains( "GoogleAnalyticsV3: screen MoreGamers", log );
		Assert.Contains( "Sound: Click on Sound", log );
		Assert.Contains( "OpenURL: https://example.com/more-games", log );
	}

	[Fact]
	public void GameInfoKeepsOneInstanceAndTheSavedControlType()
	{
		// GameInfo starts on Tilt with 2 stored. After Touch is set, which stores 1, the same
		// instance survives Menu and Game and the player car takes Touch.
		EngineHost.Load( "Splash" );
		GameInfo info = GameInfo.Instance;
		Assert.Equal( PlayerControlType.Tilt, info.ControlType );
		Assert.Equal( 2, PlayerPrefs.GetInt( "control_type", -1 ) );
		info.ControlType = PlayerControlType.Touch;
		EngineHost.Load( "Menu" );
		EngineHost.Load( "Game" );
		EngineHost.Frame();
		Assert.Same( info, GameInfo.Instance );
		Assert.Equal( 1, PlayerPrefs.GetInt( "control_type", -1 ) );
		Assert.Equal( PlayerControlType.Touch, Car.PlayerInstance.GetComponent<PlayerCar>().ControlsType );
	}
}
