using UnityEngine;

public class Menu : MonoBehaviour
{
	//
	// Variables
	//
	public Color Accent;
	public bool Loading;
	
	// Every menu and HUD layout is designed at this size.
	const float DesignWidth = 800.0f;
	const float DesignHeight = 480.0f;
	
	//
	// Methods
	//
	public void Activate( string name )
	{
		// Show the screen of that name, hide the others.
		foreach( MenuScreen screen in GetComponentsInChildren<MenuScreen>() )
		{
			if( screen.name == name )
				screen.Show();
			else
				screen.Hide();
		}
	}
	
	public void SetMatrix( MenuAlignment alignment )
	{
		if( alignment == MenuAlignment.Left )
			SetLeftMatrix();
		else if( alignment == MenuAlignment.Center )
			SetCenterMatrix();
		else
			SetRightMatrix();
	}
	
	public static void SetLeftMatrix()
	{
		SetScaledMatrix( 0.0f );
	}
	
	public static void SetCenterMatrix()
	{
		SetScaledMatrix( ( Screen.width - DesignWidth * Scale() ) / 2.0f );
	}
	
	public static void SetRightMatrix()
	{
		SetScaledMatrix( Screen.width - DesignWidth * Scale() );
	}
	
	static float Scale()
	{
		// The design height fills the screen height.
		return Screen.height / DesignHeight;
	}
	
	static void SetScaledMatrix( float x )
	{
		float scale = Scale();
		GUI.matrix = Matrix4x4.TRS( new Vector3( x, 0.0f, 0.0f ), Quaternion.identity, new Vector3( scale, scale, 1.0f ) );
	}
}
