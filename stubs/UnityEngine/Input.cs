// Stand-in for the Unity engine: keys, touches and tilt, as the host sets them each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only these keys, numbered from zero in order, unlike Unity's key codes.
	/// </summary>
	public enum KeyCode
	{
		None,
		A,
		D,
		Q,
		S,
		W,
		Escape,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 acceleration;

		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static bool GetKey( KeyCode key )
		{
			return held.Contains( key );
		}

		public static bool GetKeyDown( KeyCode key )
		{
			return down.Contains( key );
		}

		public static bool GetKeyDown( string name )
		{
			return GetKeyDown( (KeyCode)Enum.Parse( typeof( KeyCode ), name, true ) );
		}
	}
}
