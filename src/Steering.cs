using UnityEngine;

public class Steering : MonoBehaviour 
{
	public GUIStyle Style;
	public Rect LeftRect;
	public Rect RightRect;

	public float Value;

	public static Steering Instance;

	private void Awake ()
	{
		Instance = this;
	}

	private void OnGUI ()
	{
		Menu.SetLeftMatrix ();

		// Both buttons are drawn every time; with both held, left wins.
		bool left = Held (LeftRect);
		bool right = Held (RightRect);

		if (left)
		{
			Value = -1.0f;
		}
		else if (right)
		{
			Value = 1.0f;
		}
		else
		{
			Value = 0.0f;
		}
	}

	private bool Held (Rect rect)
	{
		if (GUI.RepeatButton (rect, string.Empty, Style))
		{
			return true;
		}

		// Account for touches.
		foreach (Touch touch in Input.touches) 
		{
			// Touch y is measured from the bottom while GUI y is measured from the top, so it is
			// flipped.
			Vector3 pos = new Vector3 (touch.position.x, Screen.height - touch.position.y);
			Vector2 guiPoint = GUIUtility.ScreenToGUIPoint (pos);
			
			if (rect.Contains (guiPoint)) 
			{
				return true;
			}
		}

		return false;
	}
}
