// Stand-in for the Unity engine: immediate-mode GUI. Labels are kept for the host to read; a
// button or toggle answers to a host click that falls in its rect after GUI.matrix.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void Label( Rect position, string text, GUIStyle style )
		{
			EngineHost.Labels.Add( ( text, color ) );
		}

		public static bool Button( Rect position, string text, GUIStyle style )
		{
			return EngineHost.TakeClick( position );
		}

		// True while the mouse is down in the rect: a host click holds it for its frame.
		public static bool RepeatButton( Rect position, string text, GUIStyle style )
		{
			return EngineHost.click.HasValue && position.Contains( GUIUtility.ScreenToGUIPoint( EngineHost.click.Value ) );
		}

		public static bool Toggle( Rect position, bool value, string text, GUIStyle style )
		{
			return EngineHost.TakeClick( position ) ? !value : value;
		}
	}

	public static class GUIUtility
	{
		public static Vector2 ScreenToGUIPoint( Vector2 screenPoint )
		{
			return GUI.matrix.inverse.MultiplyPoint( screenPoint );
		}
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}
}
