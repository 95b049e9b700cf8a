// The host's part: builds the Splash, Menu and Game scenes out of the game's own classes, as the
// engine would load them. Art and sounds are blank placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The order defines car indices: Game.Build gives Oldie index 0 and Interceptor index 1, and
	/// the garage places them in the same order.
	/// </summary>
	public static readonly string[] CarNames = { "Oldie", "Interceptor" };

	public static void Register()
	{
		// Maps each scene name to its builder; "Game" is built by Game.Build.
		EngineHost.Register( "Splash", Splash );
		EngineHost.Register( "Menu", MenuScene );
		EngineHost.Register( "Game", Game.Build );
	}

	static void Splash()
	{
		// Splash builds the managers without sounds, so it has no SoundManager. After 1 second it
		// loads Menu.
		Managers( false );
		SplashLoading loading = new GameObject( "Splash" ).AddComponent<SplashLoading>();
		loading.Delay = 1;
		loading.Rect = new Rect( 300, 220, 200, 40 );
		loading.SceneToLoad = "Menu";
	}

	static void MenuScene()
	{
		// The interstitial asked for on the way back from a game shows here.
		Managers( true ).interstitialShowOnStart = true;
		MusicManager music = new GameObject( "Music" ).AddComponent<MusicManager>();
		music.Music = new AudioClip( "Music" );

		GameObject garage = new GameObject( "Garage Cars" );
		Transform[] garageCars = new Transform[CarNames.Length];
		for( int i = 0; i < CarNames.Length; i++ )
		{
			garageCars[i] = Child( garage, CarNames[i], 0 ).transform;
			// Garage cars are 10 apart on x. MenuCamera.SwitchToGarage(1) puts the camera at (10,
			// 0, 0) + (0, 2, -6) = (10, 2, -6).
			garageCars[i].localPosition = new Vector3( i * 10, 0, 0 );
		}
		MenuCamera camera = new GameObject( "Menu Camera" ).AddComponent<MenuCamera>();
		camera.GarageCars = garageCars;
		camera.Offset = new Vector3( 0, 2, -6 );

		StoreManager store = new GameObject( "Store Manager" ).AddComponent<StoreManager>();
		store.ProductIds = new[] { "cash_1000", "cash_5000" };
		// These arrays run parallel by index: StoreManager.Buy(1) asks for "cash_5000" and, once
		// paid, adds 5000.
		store.ProductCash = new[] { 1000, 5000 };

		GameObject menu = NewMenu( "Menu" );
		menu.AddComponent<ShowMenu>();
		// Garage is the screen showing when the menu opens.
		NewScreen( menu, "Garage" ).Active = true;

		GameObject storeScreen = NewScreen( menu, "Store" ).gameObject;
		StoreItem item = Child( storeScreen, "Cash 1000", 0 ).AddComponent<StoreItem>();
		item.Text = "1000 cash";
		item.Cost = "$0.99";
		item.TextPosition = new Rect( 500, 40, 200, 30 );
		item.CostPosition = new Rect( 500, 70, 200, 30 );
		item.ButtonPosition = new Rect( 500, 100, 120, 50 );
		StoreBackButton back = Child( storeScreen, "Back", 0 ).AddComponent<StoreBackButton>();
		back.Text = "Back";
		back.Position = new Rect( 20, 400, 120, 50 );
		MoreGamersPlaceholder banner = Child( storeScreen, "More Games", 0 ).AddComponent<MoreGamersPlaceholder>();
		banner.Position = new Rect( 20, 100, 300, 250 );

		// The Options screen holds a single centred music toggle.
		OptionsMusicToggle toggle = Child( NewScreen( menu, "Options" ).gameObject, "Music Toggle", 0 ).AddComponent<OptionsMusicToggle>();
		toggle.Text = "Music";
		toggle.Position = new Rect( 300, 200, 200, 50 );
		toggle.Alignment = MenuAlignment.Center;
	}

	// GameInfo, the ads with analytics and MoreGamers, and the sounds, as every scene has them.
	public static AdManager Managers( bool sounds )
	{
		// Every scene builder calls this, so each scene gets a new GameInfo with the first car
		// selected.
		GameInfo info = new GameObject( "Game Info" ).AddComponent<GameInfo>();
		info.SelectedCar = CarNames[0];

		GameObject ads = new GameObject( "Ads" );
		AdManager adManager = ads.AddComponent<AdManager>();
		adManager.bannerEnabled = true;
		adManager.androidBannerUnitId = "banner";
		adManager.androidInterstitialUnitId = "interstitial";
		AnalyticsManager analytics = ads.AddComponent<AnalyticsManager>();
		analytics.googleAnalytics = ads.AddComponent<GoogleAnalyticsV3>();
		new GameObject( "MoreGamers" ).AddComponent<MoreGamers>().Link = "https://example.com/more-games";
		new GameObject( "MoreGamers Listener" ).AddComponent<MoreGamersListener>();

		if( !sounds )
			return adManager;
		SoundManager sound = new GameObject( "Sound" ).AddComponent<SoundManager>();
		sound.Click = new AudioClip( "Click" );
		sound.Siren = new AudioClip( "Siren" );
		sound.Coin = new AudioClip( "Coin" );
		// GetCrash picks one of these two at random.
		sound.Crashes = new[] { new AudioClip( "Crash 1" ), new AudioClip( "Crash 2" ) };
		return adManager;
	}

	public static GameObject NewMenu( string name )
	{
		GameObject menu = new GameObject( name );
		// Every menu, including the pause menu, gets the same accent colour.
		menu.AddComponent<Menu>().Accent = new Color( 1, 0.8f, 0.2f, 1 );
		return menu;
	}

	public static MenuScreen NewScreen( GameObject menu, string name )
	{
		// Menu.Activate matches screens by this GameObject's name.
		return Child( menu, name, 0 ).AddComponent<MenuScreen>();
	}

	public static GameObject Child( GameObject parent, string name, int layer )
	{
		// The child takes the given layer, not the parent's; Part passes the parent's own.
		GameObject child = new GameObject( name ) { layer = layer };
		child.transform.parent = parent.transform;
		return child;
	}
}
