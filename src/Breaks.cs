/*
 * Records each GUI pass whether the left-anchored brake button is held, and publishes it through
 * Instance.
 */
using UnityEngine;

public class Breaks : HudControl 
{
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

		Pressed = Held (Rect);
	}
}
