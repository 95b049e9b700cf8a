// The host's part: the Game scene, with the track, its car, traffic and effect prefabs, the HUD
// and the pause screen. Layers: 8 player, 9 traffic, 10 opponent.
using UnityEngine;

/// <summary>
/// Assembles the Game scene: the shared managers with sounds, a pause menu with a Quit button, the
/// game manager, the effect prefabs, the track with its car and traffic prefabs and spawn settings,
/// and the touch HUD.
/// </summary>
public static class Game
{
	public static void Build()
	{
		Scenes.Managers( true );

		GameObject pauseMenu = Scenes.NewMenu( "Pause Menu" );
		MenuScreen pause = Scenes.NewScreen( pauseMenu, "Pause" );
		// Rects are in Menu's 800x480 design units, so x 300 to 500 centres the 200-wide button on
		// the 800-wide layout.
		PauseMenuButton quit = Scenes.Child( pause.gameObject, "Quit", 0 ).AddComponent<PauseMenuButton>();
		quit.Text = "Quit";
		quit.Position = new Rect( 300, 200, 200, 60 );
		quit.Alignment = MenuAlignment.Center;

		GameManager manager = new GameObject( "Game Manager" ).AddComponent<GameManager>();
		// GameManager adds RobbersFactor to the saved cash for each caught robber, and waits
		// FlashTime seconds before destroying it.
		manager.RobbersFactor = 100;
		manager.FlashTime = 2;
		manager.MenuScene = "Menu";
		// Escape toggles this screen, and Quit loads MenuScene.
		manager.PauseScreen = pause;

		EffectsManager effects = new GameObject( "Effects" ).AddComponent<EffectsManager>();
		effects.SparkPrefab = EngineHost.Prefab( "Sparks" );
		effects.SparkPrefab.AddComponent<ParticleSystem>();
		effects.SparkPrefab.AddComponent<DelayedDestroy>().Delay = 0.5f;
		effects.ScorePrefab = EngineHost.Prefab( "Score" );
		effects.ScorePrefab.AddComponent<TextMesh>().color = new Color( 1, 0.9f, 0, 1 );
		effects.ScorePrefab.AddComponent<Score>();

		GameObject trackObject = new GameObject( "Track" );
		Track track = trackObject.AddComponent<Track>();
		// The index matches the car's position in Scenes.CarNames, so the "car" command's index
		// picks the right prefab. Player cars go on layer 8 with a siren; the second is faster, at
		// 36 against 30.
		track.CarPrefabs = new[] { CarPrefab( Scenes.CarNames[0], 0, 8, 30, true ), CarPrefab( Scenes.CarNames[1], 1, 8, 36, true ) };
		// The opponent reuses index 0 and the first car's top speed of 30, but sits on layer 10
		// and has no siren.
		track.OpponentPrefab = CarPrefab( "Opponent", 0, 10, 30, false );
		track.PartParent = Scenes.Child( trackObject, "Parts", 0 );
		track.Parts = new[] { EngineHost.Prefab( "Road" ) };
		// The only road part, 50 long.
		track.Parts[0].AddComponent<TrackPart>().Length = 50;
		track.TrafficParent = Scenes.Child( trackObject, "Traffic", 0 );
		// Traffic and robbers share layer 9; the robber's top speed of 18 is above both traffic
		// cars (14 and 11).
		track.TrafficCarPrefabs = new[] { CarPrefab( "Sedan", 0, 9, 14, false ), CarPrefab( "Truck", 0, 9, 11, false ) };
		track.RobberCarPrefabs = new[] { CarPrefab( "Robber", 0, 9, 18, false ) };
		track.RobberMarkPrefab = EngineHost.Prefab( "Robber Mark" );
		track.RobberMarkPrefab.AddComponent<RobberMark>();
		track.SpawnAheadDistance = 200;
		track.DespawnDistance = 50;
		track.CarSpawnLane = 2;
		track.LaneNumber = 4;
		track.LaneWidth = 3.5f;
		track.LaneLineWidth = 0.2f;
		track.MaxDifficultyTime = 120;
		track.OpponentSpawnStartDistance = 20;
		track.TrafficSpawnStartDistance = 100;
		track.TrafficSpawnAheadDistance = 150;
		// The Starting and Ending values pair up: minimum spacing 60 to 30, maximum spacing 100 to
		// 50, chance 0.3 to 0.6. Each minimum stays below its maximum.
		track.StartingMinTrafficSpawnDistance = 60;
		track.EndingMinTrafficSpawnDistance = 30;
		track.StartingMaxTrafficSpawnDistance = 100;
		track.EndingMaxTrafficSpawnDistance = 50;
		track.TrafficSpawnDistanceDeviation = 5;
		track.MaximumTrafficCarsToSpawn = 3;
		track.StartingTrafficCarSpawnChance = 0.3f;
		track.EndingTrafficCarSpawnChance = 0.6f;
		track.TrafficDespawnDistance = 120;

		GameObject hud = new GameObject( "HUD" );
		// The siren sits top-left. The steering pair sits bottom-left, from x 20 to 240.
		hud.AddComponent<Siren>().Rect = new Rect( 20, 20, 100, 100 );
		Steering steering = hud.AddComponent<Steering>();
		steering.LeftRect = new Rect( 20, 360, 100, 100 );
		steering.RightRect = new Rect( 140, 360, 100, 100 );
		hud.AddComponent<Breaks>().Rect = new Rect( 560, 360, 100, 100 );
		// Accelerator draws with the right-anchored matrix and Breaks with the left one. On a
		// 1600x480 screen the scale is 1, so the accelerator moves to x 1480 to 1580 while the
		// brakes stay at 560 to 660.
		hud.AddComponent<Accelerator>().Rect = new Rect( 680, 360, 100, 100 );
	}

	// A car prefab: the body with its Model (box collider), tyres, lights, siren, engine smoke,
	// shadow and audio.
	public static GameObject CarPrefab( string name, int index, int layer, float maximumSpeed, bool siren )
	{
		// Root and Model share the given layer, since Child takes it as an argument.
		GameObject root = EngineHost.Prefab( name );
		root.layer = layer;
		root.AddComponent<Rigidbody>();
		GameObject model = Scenes.Child( root, "Model", layer );
		model.AddComponent<MeshRenderer>();
		BoxCollider box = model.AddComponent<BoxCollider>();
		box.center = new Vector3( 0, 0.7f, 0 );
		// The box spans 0 to 1.4 in height and ±2.1 in length, the same z as the brake and turn
		// lights.
		box.size = new Vector3( 1.8f, 1.4f, 4.2f );

		Car car = root.AddComponent<Car>();
		car.Index = index;
		car.Name = name;
		car.Tires = new GameObject[4];
		for( int i = 0; i < 4; i++ )
		{
			// An even i puts the tyre on the left (x -0.8), an odd i on the right. An i below 2
			// puts it in front (z 1.3). So 0 is front-left and 3 is rear-right.
			car.Tires[i] = Part( model, "Tire " + i, new Vector3( i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.3f : -1.3f ) );
			car.Tires[i].renderer.bounds = new Bounds( Vector3.zero, new Vector3( 0.3f, 0.7f, 0.7f ) );
			// The left tyres (even i) are turned 180 degrees about y.
			car.Tires[i].transform.localEulerAngles = new Vector3( 0, i % 2 == 0 ? 180 : 0, 0 );
		}
		car.BrakeLights = new[] { Part( model, "Brake Light L", new Vector3( -0.6f, 0.8f, -2.1f ) ), Part( model, "Brake Light R", new Vector3( 0.6f, 0.8f, -2.1f ) ) };
		car.LeftTurnLight = Part( model, "Turn Light L", new Vector3( -0.8f, 0.8f, 2.1f ) );
		car.RightTurnLight = Part( model, "Turn Light R", new Vector3( 0.8f, 0.8f, 2.1f ) );
		car.TurnLightFrequency = 6;
		// Only cars built with siren true get the Siren lights; SirenFrequency is set either way.
		if( siren )
			car.Siren = new[] { Part( model, "Siren Red", new Vector3( -0.3f, 1.5f, 0 ) ), Part( model, "Siren Blue", new Vector3( 0.3f, 1.5f, 0 ) ) };
		car.SirenFrequency = 10;
		car.EngineParticles = Scenes.Child( model, "Engine Smoke", layer );
		car.EngineParticles.AddComponent<ParticleSystem>().emissionRate = 30;
		// The shadow hangs off the root, not the Model, at its origin.
		Part( root, "Shadow", Vector3.zero ).AddComponent<CarShadow>();

		// This handling, damage and audio tuning is the same for every prefab; only MaximumSpeed
		// comes from the arguments. The damage amounts (5, 10, 25, 50) rise with their speeds (5,
		// 10, 20, 30).
		car.Mass = 1200;
		car.Drag = 0.05f;
		car.SteeringDrag = 0.2f;
		car.AngularDrag = 0.05f;
		car.NoDamageSpeed = 2;
		car.MinorDamage = 5;
		car.MinorDamageSpeed = 5;
		car.SmallDamage = 10;
		car.SmallDamageSpeed = 10;
		car.MediumDamage = 25;
		car.MediumDamageSpeed = 20;
		car.BigDamage = 50;
		car.BigDamageSpeed = 30;
		car.MaxDurability = 100;
		car.MaximumSpeed = maximumSpeed;
		car.MaximumSpeedPerUpgrade = 2;
		car.MinimumBreakingSpeed = 0.5f;
		car.AccelerationForce = 9000;
		car.AccelerationForcePerUpgrade = 600;
		car.AccelerationPitchChange = -2;
		car.AccelerationPitchChangeTime = 4;
		car.BreakingForce = 18000;
		car.BreakingForcePerUpgrade = 1200;
		car.BreakingPitchChange = 3;
		car.BreakingPitchChangeTime = 4;
		car.SteeringForce = 1;
		car.SteeringForcePerUpgrade = 0.05f;
		car.MaximumSteeringSpeed = 10;
		car.SteeringYawChange = 8;
		car.SteeringYawChangeTime = 6;
		car.SteeringRollChange = 3;
		car.SteeringRollChangeTime = 6;
		car.CarWobbleStrenght = 0.02f;

		CarAudio audio = root.AddComponent<CarAudio>();
		audio.Engine = new AudioClip( "Engine" );
		audio.EffectsVolume = 1;
		audio.EngineReactionTime = 5;
		audio.EngineOn = true;
		audio.EngineVolume = 1;
		audio.EngineMinPitch = 0.6f;
		audio.EngineMaxPitch = 1.6f;
		audio.EngineMinVolume = 0.3f;
		audio.EngineMaxVolume = 1;
		return root;
	}

	/// <summary>
	/// Makes a renderer-bearing child at a local position, on the parent's layer.
	/// </summary>
	static GameObject Part( GameObject parent, string name, Vector3 position )
	{
		GameObject part = Scenes.Child( parent, name, parent.layer );
		part.transform.localPosition = position;
		part.AddComponent<MeshRenderer>();
		return part;
	}
}
