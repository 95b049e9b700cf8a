using UnityEngine;

public class Siren : MonoBehaviour 
{
	public GUIStyle Style;
	public Rect Rect;

	public bool Pressed;

	private void Start () 
	{
	
	}

	private void Update () 
	{

	}

	private void OnGUI ()
	{
		Menu.SetLeftMatrix ();

		// Pressed is seeded from the current siren state, so only an off-to-on change restarts the
		// siren.
		Pressed = Car.PlayerInstance.SirenEnabled;
		bool lastPressed = Pressed;
		Pressed = GUI.Toggle (Rect, Pressed, string.Empty, Style);
		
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

		// In case we're using a keyboard, Q will act as siren too.
		if (Input.GetKeyDown ("q") && !GameManager.Instance.Paused)
		{
			Pressed = true;
		}

		if (!lastPressed && Pressed)
		{
			// Get 5 seconds of siren.
			Car.PlayerInstance.SirenTimer = 5.0f;
			SoundManager.Instance.PlaySiren();
		}
	}
}
