using UnityEngine;

/// <summary>
/// The interstitial flag is set after Quit, so it is shown on the next screen.
/// </summary>
public class PauseMenuButton : MenuButton
{
	//
	// Methods
	//
	public override void OnClick()
	{
		// Quit the game.
		GameManager.Instance.Quit();
		
		// Show the interstitial ad on the next screen.
		AdManager.showInterstitial = true;
	}
}
