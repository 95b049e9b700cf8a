// The host's part: starts in Splash and reads commands from standard input, one a line.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Printed after any line the loop rejects.
	/// </summary>
	public const string Help = "commands: load SCENE | type Highway|TwoWay|OneOnOne | time Day|Night | car NAME | control Keyboard|Touch|Tilt"
		+ " | hold KEY | release KEY | press KEY | click X Y | touch X Y | untouch | tilt X | menu SCREEN | run N | quit";

	public static void Main()
	{
		// Scenes must be registered before the first Load, so that "Splash" resolves.
		Scenes.Register();
		EngineHost.PrefsFile = "playerprefs.txt";
		EngineHost.Seed( 1 );
		EngineHost.Load( "Splash" );
		// Reads until end of input. Blank lines and lines starting with "#" are skipped. "quit"
		// leaves the loop, so EngineHost.Quit still runs.
		for( string line; ( line = Console.ReadLine() ) != null; )
		{
			string[] word = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			if( word.Length == 0 || word[0].StartsWith( "#" ) )
				continue;
			if( word[0] == "quit" )
				break;
			try
			{
				Command( word );
			}
			catch( Exception e ) when( e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException || e is System.Collections.Generic.KeyNotFoundException )
			{
				Console.WriteLine( "? " + line + " (" + Help + ")" );
			}
		}
		EngineHost.Quit();
	}

	static void Command( string[] word )
	{
		switch( word[0] )
		{
			case "load": EngineHost.Load( word[1] ); break;
			// Writes to the current scene's GameInfo. Names match ignoring case, so "type twoway"
			// works.
			case "type": GameInfo.Instance.GameType = Enum.Parse<GameType>( word[1], true ); break;
			case "time": GameInfo.Instance.TimeOfDay = Enum.Parse<TimeOfDay>( word[1], true ); break;
			case "car":
				GameInfo.Instance.SelectedCar = word[1];
				// An unknown name gives IndexOf -1, which Max turns into 0. So "car Foo" keeps
				// "Foo" as SelectedCar with index 0.
				GameInfo.Instance.SelectedCarIndex = Math.Max( 0, Array.IndexOf( Scenes.CarNames, word[1] ) );
				break;
			case "control": GameInfo.Instance.ControlType = Enum.Parse<PlayerControlType>( word[1], true ); break;
			case "hold": EngineHost.Hold( Key( word[1] ) ); break;
			case "release": EngineHost.Release( Key( word[1] ) ); break;
			case "press": EngineHost.Press( Key( word[1] ) ); break;
			case "click": EngineHost.Click( float.Parse( word[1] ), float.Parse( word[2] ) ); break;
			case "touch": EngineHost.Touch( float.Parse( word[1] ), float.Parse( word[2] ) ); break;
			case "untouch": EngineHost.Untouch(); break;
			case "tilt": EngineHost.Tilt( float.Parse( word[1] ) ); break;
			// Activates the named screen on the first Menu found.
			case "menu": UnityEngine.Object.FindObjectOfType<Menu>().Activate( word[1] ); break;
			case "run":
				// Advances N frames, then reports one status line.
				EngineHost.Frames( int.Parse( word[1] ) );
				Console.WriteLine( Status() );
				break;
			default: throw new ArgumentException( word[0] );
		}
	}

	static KeyCode Key( string name )
	{
		return Enum.Parse<KeyCode>( name, true );
	}

	// One line: frame, scene, player, durability, cash, siren, robber, game over, paused, labels.
	public static string Status()
	{
		string status = "frame " + Time.frameCount + " | " + EngineHost.Scene;
		Car player = Car.PlayerInstance;
		// A destroyed or absent player tests false, so the player details only appear in Game with
		// a live player. Cash and labels are always shown.
		if( player && EngineHost.Scene == "Game" )
		{
			status += string.Format( " | player x {0:0.0} z {1:0.0} speed {2:0.0} | durability {3:0}", player.transform.position.x, player.transform.position.z, player.Speed, player.Durability );
			status += " | siren " + ( player.SirenEnabled ? "on" : "off" );
			status += " | robber " + ( Car.RobberInstance ? string.Format( "x {0:0.0} z {1:0.0}", Car.RobberInstance.transform.position.x, Car.RobberInstance.transform.position.z ) : "none" );
			status += " | game over " + ( GameManager.Instance.GameOver ? "yes" : "no" ) + " | paused " + ( GameManager.Instance.Paused ? "yes" : "no" );
		}
		status += " | cash " + PlayerPrefs.GetInt( PlayerPrefsKeys.Cash, 0 );
		// Labels with empty text are dropped; with none left, the "labels:" part is omitted.
		string[] labels = EngineHost.Labels.Select( l => l.Text ).Where( t => t != "" ).ToArray();
		return status + ( labels.Length > 0 ? " | labels: " + string.Join( ", ", labels ) : "" );
	}
}
