// Stand-in only, not Unity API: the host's side of the engine stand-in, used by play/ and the
// tests. It registers scene builders, builds prefabs, sets input and runs frames in Unity's order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static string pendingLoad;
		internal static AsyncOperation asyncLoad;
		internal static bool building;
		internal static Vector2? click;
		private static Vector2? nextClick;
		private static bool clickTaken;
		private static double fixedTime;
		private static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> releaseAfter = new HashSet<KeyCode>();
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static float FrameTime = 1 / 60f;
		public static string Scene { get; private set; }
		// What GUI.Label drew in the last frame, with the GUI colour of the moment.
		public static readonly List<(string Text, Color Color)> Labels = new List<(string, Color)>();
		// Exceptions thrown by the game's scripts, which Unity logs and goes on.
		public static readonly List<Exception> Errors = new List<Exception>();

		public static void Register( string scene, Action build )
		{
			builders[scene] = build;
		}

		// A prefab: an object kept out of the scene until Instantiate clones it.
		public static GameObject Prefab( string name )
		{
			return new GameObject( name ) { prefab = true };
		}

		// Every object not kept by DontDestroyOnLoad goes; Awake runs once the whole scene exists.
		public static void Load( string scene )
		{
			foreach( GameObject go in objects.ToArray() )
				if( !go.destroyed && !go.Root.kept )
					DestroyNow( go );
			Scene = scene;
			Time.levelLoadTime = Time.time;
			building = true;
			try
			{
				builders[scene]();
			}
			finally
			{
				building = false;
			}
			foreach( GameObject go in objects.ToArray() )
				if( go.InScene )
					Wake( go );
		}

		public static void Seed( int seed )
		{
			Random.generator = new System.Random( seed );
		}

		public static string PrefsFile
		{
			get { return PlayerPrefs.file; }
			set { PlayerPrefs.Load( value ); }
		}

		public static void ClearPrefs()
		{
			if( PlayerPrefs.file != null && System.IO.File.Exists( PlayerPrefs.file ) )
				System.IO.File.Delete( PlayerPrefs.file );
			PlayerPrefs.Load( PlayerPrefs.file );
		}

		public static void Hold( KeyCode key )
		{
			if( Input.held.Add( key ) )
				nextDown.Add( key );
		}

		public static void Release( KeyCode key )
		{
			Input.held.Remove( key );
		}

		// Down and held for the next frame only.
		public static void Press( KeyCode key )
		{
			Hold( key );
			releaseAfter.Add( key );
		}

		// A click on the next frame, in screen pixels from the top left (GUI coordinates).
		public static void Click( float x, float y )
		{
			nextClick = new Vector2( x, y );
		}

		// A touch held until Untouch, given from the top left; Unity's touches count from the bottom.
		public static void Touch( float x, float y )
		{
			Input.touchList.Add( new Touch { position = new Vector2( x, Screen.height - y ) } );
		}

		public static void Untouch()
		{
			Input.touchList.Clear();
		}

		public static void Tilt( float x )
		{
			Input.acceleration.x = x;
		}

		public static void Frames( int count )
		{
			for( int i = 0; i < count; i++ )
				Frame();
		}

		// One frame: Start, FixedUpdate with physics every 0.02 s of scaled time, Update,
		// coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then destroys and scene loads.
		public static void Frame()
		{
			Time.frameCount++;
			float delta = FrameTime * Time.timeScale;
			Time.deltaTime = delta;
			Time.time += delta;
			Input.down = new HashSet<KeyCode>( nextDown );
			nextDown.Clear();
			click = nextClick;
			nextClick = null;
			clickTaken = false;

			RunStarts();
			for( fixedTime += delta; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime )
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast( "FixedUpdate" );
				Physics.Step( Time.fixedDeltaTime );
			}
			Time.deltaTime = delta;
			Broadcast( "Update" );
			RunCoroutines( false );
			Broadcast( "LateUpdate" );
			Labels.Clear();
			foreach( MonoBehaviour b in Live( true ) )
			{
				GUI.matrix = Matrix4x4.identity;
				GUI.color = Color.white;
				Send( b, "OnGUI", null );
			}
			RunCoroutines( true );

			foreach( KeyCode key in releaseAfter )
				Input.held.Remove( key );
			releaseAfter.Clear();
			click = null;
			EndOfFrame();
		}

		public static void Quit()
		{
			foreach( MonoBehaviour b in Live( false ) )
				Send( b, "OnApplicationQuit", null );
		}

		// Empties the engine for a new run: every object goes, time and input start again.
		public static void Reset()
		{
			foreach( GameObject go in objects.ToArray() )
				if( !go.destroyed )
					DestroyNow( go );
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingLoad = null;
			asyncLoad = null;
			Scene = null;
			Time.time = Time.levelLoadTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			fixedTime = 0;
			Input.held.Clear();
			Input.down.Clear();
			nextDown.Clear();
			releaseAfter.Clear();
			Input.touchList.Clear();
			Input.acceleration = Vector3.zero;
			click = nextClick = null;
			Screen.width = 800;
			Screen.height = 480;
			Labels.Clear();
			Errors.Clear();
			Physics.Clear();
			PlayerPrefs.Load( null );
		}

		internal static bool TakeClick( Rect position )
		{
			if( clickTaken || !click.HasValue || !position.Contains( GUIUtility.ScreenToGUIPoint( click.Value ) ) )
				return false;
			clickTaken = true;
			return true;
		}

		internal static void Wake( GameObject go )
		{
			foreach( Component c in go.components.ToArray() )
				if( c is MonoBehaviour b && !b.awoken )
					Wake( b );
			foreach( Transform child in go.transform.children.ToArray() )
				Wake( child.gameObject );
		}

		internal static void Wake( Component c )
		{
			if( !( c is MonoBehaviour b ) )
				return;
			b.awoken = true;
			Send( b, "Awake", null );
			if( b.enabled )
				Send( b, "OnEnable", null );
		}

		// Runs a script's code as Unity does: an exception is logged and the frame goes on.
		internal static bool Run( Action action )
		{
			try
			{
				action();
				return true;
			}
			catch( Exception e )
			{
				Exception error = e is TargetInvocationException t ? t.InnerException : e;
				Errors.Add( error );
				Console.Error.WriteLine( error );
				return false;
			}
		}

		// A message by name, found in base classes too, private ones included.
		internal static void Send( MonoBehaviour b, string message, object argument )
		{
			Type type = b.GetType();
			if( !messages.TryGetValue( ( type, message ), out MethodInfo method ) )
			{
				for( Type t = type; method == null && t != typeof( MonoBehaviour ); t = t.BaseType )
					method = Array.Find( t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ),
						m => m.Name == message && m.GetParameters().Length == ( argument == null ? 0 : 1 ) );
				messages[( type, message )] = method;
			}
			if( method != null )
				Run( () => method.Invoke( b, argument == null ? null : new[] { argument } ) );
		}

		internal static void Send( GameObject go, string message, object argument )
		{
			foreach( Component c in go.components.ToArray() )
				if( c is MonoBehaviour b && b && b.started && b.enabled )
					Send( b, message, argument );
		}

		private static List<MonoBehaviour> Live( bool started )
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach( GameObject go in objects )
				if( go.InScene )
					foreach( Component c in go.components )
						if( c is MonoBehaviour b && b && b.awoken && ( !started || ( b.started && b.enabled ) ) )
							live.Add( b );
			return live;
		}

		private static void Broadcast( string message )
		{
			foreach( MonoBehaviour b in Live( true ) )
				Send( b, message, null );
		}

		// Start comes before the first Update of each behaviour.
		private static void RunStarts()
		{
			for( bool any = true; any; )
			{
				any = false;
				foreach( MonoBehaviour b in Live( false ) )
				{
					if( b.started || !b.enabled )
						continue;
					b.started = any = true;
					Send( b, "Start", null );
				}
			}
		}

		private static void RunCoroutines( bool endOfFrame )
		{
			foreach( Coroutine c in coroutines.ToArray() )
			{
				if( c.done || !c.owner )
					c.done = true;
				else if( c.endOfFrame == endOfFrame && ( endOfFrame || c.frame != Time.frameCount ) && Time.time >= c.resumeAt )
					c.Advance();
			}
			coroutines.RemoveAll( c => c.done );
		}

		private static void EndOfFrame()
		{
			foreach( Object o in pendingDestroy.ToArray() )
			{
				if( !o )
					continue;
				if( o is GameObject go )
					DestroyNow( go );
				else if( o is Component c )
				{
					Disable( c );
					c.destroyed = true;
					c.gameObject.components.Remove( c );
				}
				else
					o.destroyed = true;
			}
			pendingDestroy.Clear();

			if( asyncLoad != null )
			{
				asyncLoad.progress = Math.Min( 1, asyncLoad.progress + 0.1f );
				if( asyncLoad.progress > 0.999f )
				{
					asyncLoad.isDone = true;
					pendingLoad = asyncLoad.scene;
					asyncLoad = null;
				}
			}
			if( pendingLoad != null )
			{
				string scene = pendingLoad;
				pendingLoad = null;
				Load( scene );
			}
		}

		private static void DestroyNow( GameObject go )
		{
			foreach( Transform child in go.transform.children.ToArray() )
				DestroyNow( child.gameObject );
			foreach( Component c in go.components )
			{
				Disable( c );
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParent( null );
			objects.Remove( go );
		}

		private static void Disable( Component c )
		{
			if( c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.InScene )
				Send( b, "OnDisable", null );
		}
	}
}
