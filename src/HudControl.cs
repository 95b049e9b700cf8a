using UnityEngine;

public abstract class HudControl : MonoBehaviour 
{
	public GUIStyle Style;

	// Held by the mouse or by a touch.
	protected bool Held (Rect rect)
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
