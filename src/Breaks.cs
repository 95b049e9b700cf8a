using UnityEngine;

public class Breaks : MonoBehaviour 
{
	public GUIStyle Style;
	public Rect Rect;

	public bool Pressed;

	public static Breaks Instance;

	private void Awake ()
	{
		Instance = this;
	}

	private void OnGUI ()
	{
		Menu.SetLeftMatrix ();

		// RepeatButton stays true for as long as it is held.
		Pressed = GUI.RepeatButton (Rect, string.Empty, Style);

		// Account for touches.
		foreach (Touch touch in Input.touches) 
		{
			// Touch y is measured from the bottom while GUI y is measured from the top, so it is
			// flipped.
			Vector3 pos = new Vector3 (touch.position.x, Screen.height - touch.position.y);
			Vector2 guiPoint = GUIUtility.ScreenToGUIPoint (pos);
			
			if (Rect.Contains (guiPoint)) 
			{
				Pressed = true;
				break;
			}
		}
	}
}
