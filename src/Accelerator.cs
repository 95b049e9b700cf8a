/*
 * Records each GUI pass whether the right-anchored accelerator button is held, and publishes it
 * through Instance.
 */
using UnityEngine;

public class Accelerator : HudControl 
{
	public Rect Rect;

	public bool Pressed;

	public static Accelerator Instance;

	private void Awake ()
	{
		Instance = this;
	}

	private void OnGUI ()
	{
		Menu.SetRightMatrix ();

		Pressed = Held (Rect);
	}
}
