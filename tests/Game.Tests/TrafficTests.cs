/*
 * Tests drive the running game one frame at a time through EngineHost and then check the state it
 * leaves on cars, the track, the robber marker, PlayerPrefs and the log. Road is the shared
 * helper: it places or spawns cars, and NextBatch pushes the player forward until the track
 * appends new traffic. Each test starts a game with the inherited StartGame. Tests that change
 * Time.timeScale, Track spawn settings or car velocities rely on those changes lasting into later
 * frames of the same game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Places cars on the track; the game's own code then acts on them.
static class Road
{
	public static float Lane( int i )
	{
		return Track.Instance.GetLanePosition( i );
	}

	public static void Put( Car car, float x, float z )
	{
		car.transform.position = new Vector3( x, 0, z );
	}

	/// <summary>
	/// Instantiates the first traffic prefab. It adds the car to SpawnedTraffic by hand, so the
	/// same list checks and batch detection that see the track's own traffic also see this car.
	/// </summary>
	public static Car Spawn( float x, float z )
	{
		Car car = Object.Instantiate( Track.Instance.TrafficCarPrefabs[0], new Vector3( x, 0, z ), Quaternion.identity ).GetComponent<Car>();
		car.Control = CarControlType.Traffic;
		Track.Instance.SpawnedTraffic.Add( car.gameObject );
		return car;
	}

	// Moves the player on a metre a frame until a new batch of traffic comes; returns where it was.
	public static float NextBatch( Car player )
	{
		List<GameObject> traffic = Track.Instance.SpawnedTraffic;
		GameObject last = traffic[^1];
		// The object cast compares references and skips Unity's overloaded ==. Any change of the
		// last element ends the loop: an appended car, or the old last car being removed. The list
		// must not be empty, or traffic[^1] throws. At most 300 frames, so at most 300 m.
		for( int i = 0; i < 300 && (object)traffic[^1] == last; i++ )
		{
			player.transform.position += Vector3.forward;
			EngineHost.Frame();
		}
		// If no batch appears within 300 frames, this still returns the player's z at that point.
		return player.transform.position.z;
	}
}

// Traffic, the opponent, the siren and robbers, crashes, and their rules.
public class TrafficTests : GameTest
{
	[Theory]
	[InlineData( GameType.Highway )]
	[InlineData( GameType.TwoWay )]
	public void TrafficComesInBatches( GameType type )
	{
		Car player = StartGame( type );
		// With the player at z=0, the first batch must show up once the player has moved 59 to 101
		// m.
		Road.Put( player, 20, 0 );
		Assert.InRange( Road.NextBatch( player ), 59, 101 );
		// Two minutes in one frame: the gaps tighten to their ending values.
		Time.timeScale = 7200;
		EngineHost.Frame();
		// Restoring the scale keeps later frames at one metre per frame of player movement.
		Time.timeScale = 1;
		float late = Road.NextBatch( player );
		// Compares two consecutive batches, so it measures the late gap of 30 to 51 m rather than
		// the distance from the start.
		Assert.InRange( Road.NextBatch( player ) - late, 30, 51 );
		EngineHost.Frame();
		List<Car> cars = Track.Instance.SpawnedTraffic.ConvertAll( t => t.GetComponent<Car>() );
		// Exactly one car matches by either the flag or the name, and it must be the registered
		// robber.
		Assert.Same( Car.RobberInstance, Assert.Single( cars, c => c.IsRobber || c.Name == "Robber" ) );
		Assert.Same( Car.RobberInstance, RobberMark.Instance.Target );
		Assert.Equal( Car.RobberInstance.transform.position.x, RobberMark.Instance.transform.position.x );
		// Only in TwoWay, and only on the negative-x side, are cars reversed; in Highway no car
		// is.
		Assert.All( cars, c => Assert.Equal( type == GameType.TwoWay && c.transform.position.x < 0, c.ReverseDirection ) );
		Assert.All( cars, c => Assert.Equal( c.Direction, Mathf.Sign( c.Speed ) ) );
		// Reversed cars face back but stay on their wheels.
		EngineHost.Frames( 30 );
		Assert.All( cars, c => Assert.True( c.Model.transform.up.y > 0.9f ) );
	}

	[Fact]
	public void TrafficCruisesBrakesTurnsAndCrashes()
	{
		StartGame();
		// a is 15 m behind b in lane 0; c is alone in lane 3 as a control.
		Car a = Road.Spawn( Road.Lane( 0 ), 200 ), b = Road.Spawn( Road.Lane( 0 ), 215 ), c = Road.Spawn( Road.Lane( 3 ), 200 );
		EngineHost.Frames( 10 );
		Assert.True( a.Brakes > 0.5f && a.Accelerator == 0 && c.Brakes == 0 );
		// Placing a 3 m behind b for two frames forces a collision, which wrecks a.
		Road.Put( a, Road.Lane( 0 ), b.transform.position.z - 3 );
		EngineHost.Frames( 2 );
		Road.Put( a, Road.Lane( 0 ), 300 );
		a.rigidbody.velocity = c.rigidbody.velocity = Vector3.forward * 5;
		EngineHost.Frames( 60 );
		// Both a and c start at 5 m/s. The wrecked a stays below 5 while the undamaged c passes
		// 10.
		Assert.True( a.Durability == 0 && a.Speed < 5 && c.Speed > 10 );
		Car d = Road.Spawn( Road.Lane( 1 ), 200 );
		// Moving d 10 m back every other frame continues until it starts steering, for at most 120
		// frames.
		for( int i = 0; i < 60 && d.Steering == 0; i++ )
		{
			Road.Put( d, Road.Lane( 1 ), 60 );
			EngineHost.Frame();
			Road.Put( d, Road.Lane( 1 ), 50 );
			EngineHost.Frame();
		}
		EngineHost.Frames( 180 );
		// After 180 frames d has settled within 0.3 of lane 0's x.
		Assert.Equal( Road.Lane( 0 ), d.transform.position.x, 0.3f );
		Road.Put( a, 0, -130 );
		EngineHost.Frame();
		// The overloaded == reports a destroyed object as null, so this checks that a far-behind
		// car gets removed.
		Assert.True( a == null );
		Assert.DoesNotContain( a.gameObject, Track.Instance.SpawnedTraffic );
	}

	[Fact]
	public void OpponentCatchesUpAndAvoidsClogs()
	{
		StartGame( GameType.OneOnOne );
		Car rival = Car.OpponentInstance;
		Road.Put( rival, Road.Lane( 1 ), -100 );
		EngineHost.Frame();
		// A rival 100 m behind is snapped to z=-40 in one frame.
		Assert.Equal( -40, rival.transform.position.z, 0.01f );
		Assert.Equal( 60, rival.MaximumSpeed );
		Road.Put( rival, Road.Lane( 2 ), 200 );
		Road.Spawn( Road.Lane( 2 ), 215 );
		Road.Spawn( Road.Lane( 1 ), 215 );
		EngineHost.Frames( 2 );
		// With cars 15 m ahead in lanes 2 and 1, the rival brakes fully and steers fully.
		Assert.Equal( 1, rival.Brakes );
		Assert.Equal( 1, rival.Steering );
	}

	[Theory]
	[InlineData( 0 )] // Q
	[InlineData( 1 )] // a click on the siren button
	[InlineData( 2 )] // a touch on it
	public void SirenRunsFiveSeconds( int way )
	{
		Car player = StartGame();
		if( way == 0 )
			EngineHost.Press( KeyCode.Q );
		else if( way == 1 )
			EngineHost.Click( 70, 70 );
		else
			EngineHost.Touch( 70, 70 );
		EngineHost.Frames( 2 );
		// Releases any touch so it does not keep pressing the button in later frames.
		EngineHost.Untouch();
		Assert.Contains( "Sound: Siren on Sound", Log.ToString() );
		// The siren is still on at 290 frames and off by 310, which brackets the 300-frame mark.
		EngineHost.Frames( 288 );
		Assert.True( player.SirenEnabled );
		Assert.All( player.Siren, s => Assert.True( s.renderer.material.color.a > 0 ) );
		EngineHost.Frames( 20 );
		Assert.False( player.SirenEnabled );
		Assert.Equal( Color.clear, player.Siren[0].renderer.material.color );
	}

	[Fact]
	public void RammingTheRobberWithTheSirenCatchesIt()
	{
		Car player = StartGame();
		Car robber = Car.RobberInstance;
		EngineHost.Press( KeyCode.Q );
		EngineHost.Frames( 2 );
		// Puts the robber 3 m ahead in the player's x while the siren is on, so they collide.
		Road.Put( robber, player.transform.position.x, 3 );
		EngineHost.Frames( 2 );
		Assert.True( Car.RobberInstance == null );
		Assert.Equal( 100, PlayerPrefs.GetInt( "cash", 0 ) );
		// Catching the robber pays 100 cash and costs the player no durability.
		Assert.Equal( 100, player.Durability );
		int flips = 0;
		for( int i = 0; i < 60; i++ )
		{
			bool shown = robber.Model.renderer.enabled;
			EngineHost.Frame();
			flips += shown != robber.Model.renderer.enabled ? 1 : 0;
		}
		// The caught robber's model blinks, toggling 8 to 11 times in 60 frames.
		Assert.InRange( flips, 8, 11 );
		TextMesh score = robber.GetComponentsInChildren<TextMesh>()[0];
		Assert.Equal( "+100!", score.text );
		Assert.Equal( 2, score.transform.localPosition.y, 0.1f );
		// A frame sample taken mid-animation: the score text has risen about 2 units and is
		// roughly half faded.
		Assert.InRange( score.color.a, 0.3f, 0.7f );
		EngineHost.Frames( 70 );
		Assert.True( robber == null );
		Assert.DoesNotContain( robber.gameObject, Track.Instance.SpawnedTraffic );
	}

	[Fact]
	public void RobberLeftBehindEscapes()
	{
		Car player = StartGame();
		Car robber = Car.RobberInstance;
		Road.Put( player, 20, robber.transform.position.z + 98 );
		EngineHost.Frame();
		Assert.True( Car.RobberInstance == robber );
		// The robber is kept at 98 m behind and lost at 102, so the escape distance lies between
		// them.
		Road.Put( player, 20, robber.transform.position.z + 102 );
		EngineHost.Frame();
		Assert.True( robber == null && Car.RobberInstance == null );
		Assert.Equal( 0, PlayerPrefs.GetInt( "cash", 0 ) );
		Road.NextBatch( player );
		Assert.True( Car.RobberInstance != null );
	}

	[Fact]
	public void CrashesCostDurabilityUntilTheGameIsOver()
	{
		Car player = StartGame( GameType.OneOnOne );
		Car rival = Car.OpponentInstance;
		Road.Spawn( player.transform.position.x, 3 );
		EngineHost.Frames( 2 );
		// This first hit costs 25 durability and leaves a DelayedDestroy, which is gone within 40
		// frames.
		Assert.Equal( 75, player.Durability );
		Assert.Contains( "Sound: Crash", Log.ToString() );
		Assert.NotNull( Object.FindObjectOfType<DelayedDestroy>() );
		EngineHost.Frames( 40 );
		Assert.Null( Object.FindObjectOfType<DelayedDestroy>() );
		Road.Put( rival, player.transform.position.x, 3 );
		// Ramming at 40 m/s falls in the top damage tier, so the remaining 75 drops to 0 and ends
		// the game.
		rival.rigidbody.velocity = Vector3.forward * -40;
		EngineHost.Frames( 2 );
		Assert.True( player.Durability == 0 && GameManager.Instance.GameOver );
		EngineHost.Frame();
		List<Car> cars = Track.Instance.SpawnedTraffic.ConvertAll( t => t.GetComponent<Car>() );
		// After game over, traffic, player and rival all brake fully with no throttle.
		Assert.All( cars.Append( player ).Append( rival ), c => Assert.True( c.Brakes == 1 && c.Accelerator == 0 ) );
	}

	// Rule: the damage tiers of Car.OnCollisionEnter by the speed of the hit.
	[Theory]
	[InlineData( 1f, 0 )]
	[InlineData( 4f, 5 )]
	[InlineData( 8f, 10 )]
	[InlineData( 15f, 25 )]
	[InlineData( 25f, 50 )]
	[InlineData( 35f, 100 )]
	public void DamageDependsOnSpeed( float speed, int damage )
	{
		Car player = StartGame();
		Car car = Road.Spawn( 0, 200 );
		// One frame first, so the spawned car is initialised before it is moved and launched.
		EngineHost.Frame();
		Road.Put( car, player.transform.position.x, 3 );
		car.rigidbody.velocity = Vector3.forward * -speed;
		EngineHost.Frames( 2 );
		Assert.Equal( 100 - damage, player.Durability );
	}

	// Rule: a batch takes distinct lanes up to the maximum and skips a lane with a car at the spot.
	[Fact]
	public void BatchesFillFreeLanesUpToTheMaximum()
	{
		Car player = StartGame();
		Track track = Track.Instance;
		// A spawn chance of 1 and a fixed 60 m gap make every batch predictable.
		track.StartingTrafficCarSpawnChance = track.EndingTrafficCarSpawnChance = 1;
		track.StartingMinTrafficSpawnDistance = track.StartingMaxTrafficSpawnDistance = 60;
		track.EndingMinTrafficSpawnDistance = track.EndingMaxTrafficSpawnDistance = 60;
		Road.Put( player, 20, 0 );
		float z = 0;
		List<GameObject> old;
		for( int i = 0; i < 3; i++ )
		{
			old = new List<GameObject>( track.SpawnedTraffic );
			z = Road.NextBatch( player );
			// Each new batch fills exactly 3 distinct lanes.
			Assert.Equal( 3, track.SpawnedTraffic.Except( old ).Select( t => t.transform.position.x ).Distinct().Count() );
		}
		for( int i = 0; i < 4; i++ )
			Road.Spawn( Road.Lane( i ), z + 210 );
		old = new List<GameObject>( track.SpawnedTraffic );
		Road.Put( player, 20, z + 61 );
		EngineHost.Frame();
		// Moving 61 m past the last batch would trigger a batch, but with no lane free nothing is
		// added.
		Assert.Empty( track.SpawnedTraffic.Except( old ) );
	}

	// Rule: the opponent's top speed by its distance to the player (30 m/s top speed).
	[Theory]
	[InlineData( 150f, 15f )]
	[InlineData( 60f, 18f )]
	[InlineData( 0f, 36f )]
	[InlineData( -30f, 60f )]
	public void OpponentSpeedFollowsDistance( float distance, float speed )
	{
		StartGame( GameType.OneOnOne );
		Car rival = Car.OpponentInstance;
		for( int i = 0; i < 600; i++ )
		{
			// Re-placing the rival each frame holds its distance fixed for 600 frames, so
			// MaximumSpeed reflects only that distance.
			Road.Put( rival, Road.Lane( 1 ), distance );
			EngineHost.Frame();
		}
		Assert.Equal( speed, rival.MaximumSpeed, 0.2f );
	}
}
