using UnityEngine;

public class Steering : HudControl 
{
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
}
