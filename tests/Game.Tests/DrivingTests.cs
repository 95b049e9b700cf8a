/*
 * Xunit tests that start a race, feed input through EngineHost, step frames, then read the player
 * Car and the Track. Drive first clears touches, tilt and the W, S, A and D keys, so each call
 * sets the whole input state rather than adding to the last one. Each test sets inputs, runs a
 * count of frames and only then checks speed, steering, lights, particles, engine audio or spawned
 * parts.
 */
using UnityEngine;
using Xunit;

// Driving, the track and car audio, and the input shaping rule.
public class DrivingTests : GameTest
{
	// gas 1 accelerates, -1 brakes; steer -1 left, 1 right; each control type has its own inputs.
	static void Drive( PlayerControlType control, int gas, int steer )
	{
		EngineHost.Untouch();
		EngineHost.Tilt( 0 );
		foreach( KeyCode key in new[] { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D } )
			EngineHost.Release( key );
		if( control == PlayerControlType.Keyboard )
		{
			if( gas != 0 )
				EngineHost.Hold( gas > 0 ? KeyCode.W : KeyCode.S );
			if( steer != 0 )
				EngineHost.Hold( steer > 0 ? KeyCode.D : KeyCode.A );
			return;
		}
		// Touch and tilt work in screen points: gas is at y 410 with x 730 to accelerate or 610 to
		// brake, touch steering at x 190 for right or 70 for left, and tilt is 0.14 per unit of
		// steer.
		if( gas != 0 )
			EngineHost.Touch( gas > 0 ? 730 : 610, 410 );
		// Tilt players steer only by tilt, so no steering touch is sent for them, and a zero steer
		// gives zero tilt.
		if( control == PlayerControlType.Tilt )
			EngineHost.Tilt( steer * 0.14f );
		else if( steer != 0 )
			EngineHost.Touch( steer > 0 ? 190 : 70, 410 );
	}

	[Theory]
	[InlineData( PlayerControlType.Keyboard )]
	[InlineData( PlayerControlType.Touch )]
	[InlineData( PlayerControlType.Tilt )]
	public void ControlsDriveTheCar( PlayerControlType control )
	{
		Car car = StartGame( GameType.Highway, control );
		float x = car.transform.position.x;
		Drive( control, 1, 1 );
		EngineHost.Frames( 90 );
		float speed = car.Speed;
		Assert.True( speed > 8 && car.transform.position.x > x + 1 );
		Drive( control, 1, -1 );
		EngineHost.Frames( 60 );
		Assert.True( car.Speed > speed && car.rigidbody.velocity.x < -1 );
		speed = car.Speed;
		// With inputs released, the first 30 frames let the change settle, then 60 more must lose
		// between 0.3 and 1.5 of speed, a gentle coast.
		Drive( control, 0, 0 );
		EngineHost.Frames( 30 );
		speed = car.Speed;
		EngineHost.Frames( 60 );
		Assert.InRange( car.Speed, speed - 1.5f, speed - 0.3f );
		speed = car.Speed;
		// Thirty frames of braking must cost more than 4, well beyond anything coasting loses.
		Drive( control, -1, 0 );
		EngineHost.Frames( 30 );
		Assert.True( car.Speed < speed - 4 );
	}

	[Fact]
	public void CarShowsHowItDrives()
	{
		// Stored before the Game scene loads, so the player car created there can read it.
		PlayerPrefs.SetInt( "oldie_speed", 3 );
		Car car = StartGame();
		Transform tire = car.Tires[0].transform;
		Quaternion still = tire.localRotation;
		// Velocity is set directly with no input held, so the tire spin and Speed come from the
		// body's motion alone.
		car.rigidbody.velocity = Vector3.forward * 50;
		EngineHost.Frames( 2 );
		Assert.InRange( car.Speed, 35.5f, 36 );
		Assert.NotEqual( still, tire.localRotation );
		Assert.Equal( 0, car.BrakeLights[1].renderer.material.color.a );
		EngineHost.Hold( KeyCode.S );
		EngineHost.Frames( 30 );
		Assert.True( car.BrakeLights[1].renderer.material.color.a > 0.95f );
		Assert.Equal( 0, car.EngineParticles.particleSystem.emissionRate );
		// Durability 50 on a tilted body must start the engine particles at rate 15, and the
		// Shadow child must still point straight up.
		car.Durability = 50;
		car.transform.eulerAngles = new Vector3( 10, 30, 10 );
		EngineHost.Frame();
		Assert.Equal( 15, car.EngineParticles.particleSystem.emissionRate );
		Assert.Equal( 1, car.transform.FindChild( "Shadow" ).up.y, 0.001f );
	}

	[Theory]
	[InlineData( "Interceptor", GameType.OneOnOne, 1 )]
	[InlineData( "Nobody", GameType.Highway, 0 )]
	public void TrackSpawnsCarsAndParts( string name, GameType type, int index )
	{
		// Loads Splash itself instead of calling StartGame so a car name can be chosen before Game
		// wakes; the Highway case expects index 0 and no opponent.
		EngineHost.Load( "Splash" );
		GameInfo.Instance.SelectedCar = name;
		GameInfo.Instance.GameType = type;
		EngineHost.Load( "Game" );
		EngineHost.Frame();
		Track track = Track.Instance;
		Car player = Car.PlayerInstance;
		Assert.Equal( index, player.Index );
		Assert.Equal( track.GetLanePosition( 2 ), player.transform.position.x, 0.001f );
		if( type == GameType.OneOnOne )
			Assert.Equal( new[] { track.GetLanePosition( 1 ), 20 }, new[] { track.Opponent.transform.position.x, track.Opponent.transform.position.z } );
		else
			Assert.Null( track.Opponent );
		// Moving the player to z 300 makes the track spawn ahead to a length of at least 500, with
		// every spawned part between z 200 and 450 and each one under PartParent.
		player.transform.position = new Vector3( 20, 0, 300 );
		EngineHost.Frame();
		Assert.True( track.SpawnedLength >= 500 );
		Assert.Equal( track.SpawnedParts.Count, track.PartParent.GetComponentsInChildren<TrackPart>().Length );
		Assert.All( track.SpawnedParts, p => Assert.InRange( p.transform.position.z, 200, 450 ) );
	}

	[Fact]
	public void EngineSoundFollowsSpeed()
	{
		Car car = StartGame();
		AudioSource engine = car.transform.FindChild( "Engine" ).GetComponent<AudioSource>();
		Assert.True( engine.isPlaying && engine.pitch == 0.6f && engine.volume == 0.3f );
		EngineHost.Hold( KeyCode.W );
		EngineHost.Frames( 120 );
		// k is speed as a fraction of 30: at Speed 15, k is 0.5, so pitch should be about 1.1 and
		// volume 0.3 + 0.35 = 0.65.
		float k = car.Speed / 30;
		Assert.Equal( 0.6f + k, engine.pitch, 0.05f );
		Assert.Equal( 0.3f + 0.7f * k, engine.volume, 0.05f );
		// One frame after the sound pref changes is enough, so the engine reads the pref every
		// frame.
		PlayerPrefs.SetInt( "sound", 0 );
		EngineHost.Frame();
		Assert.Equal( 0, engine.volume );
		PlayerPrefs.SetInt( "sound", 1 );
		EngineHost.Frame();
		Assert.True( engine.volume > 0 );
		// Escape pauses the game, which must also mute the engine within two frames.
		EngineHost.Press( KeyCode.Escape );
		EngineHost.Frames( 2 );
		Assert.Equal( 0, engine.volume );
	}

	// Rule: keys ease in at 10/s; tilt has a dead zone, then a squared response that keeps the sign.
	[Theory]
	[InlineData( PlayerControlType.Keyboard, 0f, 0.17f, 1f )]
	[InlineData( PlayerControlType.Tilt, 0.03f, 0f, 0f )]
	[InlineData( PlayerControlType.Tilt, -0.07f, -0.17f, -0.25f )]
	public void SteeringInputIsShaped( PlayerControlType control, float tilt, float first, float settled )
	{
		// D is held in every case and the tilt cases expect it ignored. One frame of keyboard
		// gives about 10/s × 1/60 s ≈ 0.17, settling at 1. Tilt 0.03 stays inside the dead zone,
		// while -0.07 also moves 0.17 in its first frame before settling at -0.25.
		Car car = StartGame( GameType.Highway, control );
		EngineHost.Tilt( tilt );
		EngineHost.Hold( KeyCode.D );
		EngineHost.Frame();
		Assert.Equal( first, car.Steering, 0.01f );
		EngineHost.Frames( 60 );
		Assert.Equal( settled, car.Steering, 0.01f );
	}
}
