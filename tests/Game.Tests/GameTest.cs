using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Each test starts the engine afresh, registers play/'s scene builders and reads what is logged.
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	protected readonly StringWriter Log = new StringWriter();

	protected GameTest()
	{
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.Seed( 1 );
		Console.SetOut( Log );
	}

	public void Dispose()
	{
		Console.SetOut( console );
		Assert.Empty( EngineHost.Errors );
		EngineHost.Reset();
	}

	// Splash first, so GameInfo (kept across scenes) holds the settings before the track wakes.
	protected static Car StartGame( GameType type = GameType.Highway, PlayerControlType control = PlayerControlType.Keyboard )
	{
		EngineHost.Load( "Splash" );
		GameInfo.Instance.GameType = type;
		GameInfo.Instance.ControlType = control;
		EngineHost.Load( "Game" );
		EngineHost.Frame();
		return Car.PlayerInstance;
	}
}
