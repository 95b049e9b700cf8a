/*
 * Draws one store entry on each GUI pass as icon, text and cost labels with a buy button, and
 * draws nothing while the menu is loading. A click plays the coin sound and asks StoreManager to
 * buy the product at ItemIndex.
 */
using UnityEngine;

public class StoreItem : MenuControl
{
	//
	// Variables
	//
	public GUIStyle IconStyle;
	public Rect IconPosition;
	public GUIStyle TextStyle;
	public Rect TextPosition;
	public string Text;
	public GUIStyle CostStyle;
	public Rect CostPosition;
	public string Cost;
	public GUIStyle ButtonStyle;
	public Rect ButtonPosition;
	
	[Tooltip( "See the store manager product identifier index number." )]
	public int ItemIndex;
	
	//
	// Methods
	//
	public override void Draw()
	{
		// Loading?
		if( Menu.Loading )
			return;
		
		// Draw the icon, text, cost and button.
		GUI.Label( IconPosition, string.Empty, IconStyle );
		GUI.Label( TextPosition, Text, TextStyle );
		GUI.Label( CostPosition, Cost, CostStyle );
		
		// GUI.Button returns true only when a click completes, so this runs once per click.
		if( GUI.Button( ButtonPosition, string.Empty, ButtonStyle ) )
		{
			// Play sound!
			SoundManager.Instance.PlayCoin();
			StoreManager.Instance.Buy( ItemIndex );
		}
	}
}
