/*
 * Base for menu buttons: Draw shows a GUI button and, on a click, plays the click sound before
 * calling OnClick.
 */
using UnityEngine;

public abstract class MenuButton : MenuControl
{
	//
	// Variables
	//
	public Rect Position;
	public GUIStyle Style;
	public string Text;
	
	//
	// Methods
	//
	public override void Draw()
	{
		if( GUI.Button( Position, Text, Style ) )
		{
			// Play the click!
			SoundManager.Instance.PlayClick();
			OnClick();
		}
	}
	
	public abstract void OnClick();
}
