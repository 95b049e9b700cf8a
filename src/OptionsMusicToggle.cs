using UnityEngine;

/// <summary>
/// The click plays only when the toggle differs from the current music state. The state is written
/// back on every draw.
/// </summary>
public class OptionsMusicToggle : MenuControl
{
	//
	// Variables
	//
	public GUIStyle Style;
	public Rect Position;
	public string Text;
	
	//
	// Methods
	//
	public override void Draw()
	{
		// Save the toggle state.
		bool toggle = GUI.Toggle( Position, MusicManager.Instance.On, Text, Style );
		
		// Did the user change the state?
		if( MusicManager.Instance.On != toggle )
		{
			// Play the click!
			SoundManager.Instance.PlayClick();
		}
		
		// Set the toggle state.
		MusicManager.Instance.On = toggle;
	}
}
