using UnityEngine;

/// <summary>
/// Clicks are ignored while the menu is loading.
/// </summary>
public class StoreBackButton : MenuButton
{
	//
	// Methods
	//
	public override void OnClick()
	{
		// Loading?
		if( Menu.Loading )
			return;
		
		// Switch back to Garage screen.
		Menu.Activate( "Garage" );
	}
}
