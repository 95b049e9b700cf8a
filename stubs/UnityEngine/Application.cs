// Stand-in for the Unity engine: Application (scene loading by name, URLs), Time, PlayerPrefs
// kept in memory and saved to the host's file, Debug and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Fixed at false in this stub, unlike Unity, which gives true while the game runs in the
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }

		/// <summary>
		/// This stub only logs the address, where Unity opens it in the platform's browser.
		/// </summary>
		public static void OpenURL( string url )
		{
			Debug.Log( "OpenURL: " + url );
		}

		// The scene changes at the end of the frame.
		public static void LoadLevel( string name )
		{
			EngineHost.pendingLoad = name;
		}

		// The scene changes at the end of the frame on which progress reaches 1.
		public static AsyncOperation LoadLevelAsync( string name )
		{
			EngineHost.asyncLoad = new AsyncOperation { scene = name };
			return EngineHost.asyncLoad;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress;
		public bool isDone;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		internal static float levelLoadTime;

		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		internal static string file;

		public static int GetInt( string key, int defaultValue )
		{
			return ints.TryGetValue( key, out int value ) ? value : defaultValue;
		}

		public static void SetInt( string key, int value )
		{
			ints[key] = value;
		}

		public static void Save()
		{
			if( file == null )
				return;
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, int> pair in ints )
				lines.Add( pair.Key + "=" + pair.Value );
			File.WriteAllLines( file, lines );
		}

		internal static void Load( string path )
		{
			file = path;
			ints.Clear();
			if( path == null || !File.Exists( path ) )
				return;
			foreach( string line in File.ReadAllLines( path ) )
			{
				int split = line.LastIndexOf( '=' );
				ints[line.Substring( 0, split )] = int.Parse( line.Substring( split + 1 ) );
			}
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute( string header )
		{
		}
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute( string tooltip )
		{
		}
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute( float min, float max )
		{
		}
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute
	{
	}
}
