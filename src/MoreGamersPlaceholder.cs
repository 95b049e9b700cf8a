using UnityEngine;
using MG;

public class MoreGamersPlaceholder : MenuControl
{
	//
	// Variables
	//
	public Rect Position;
	public GUIStyle Style;
	
	//
	// Methods
	//
	public override void Show()
	{
		// A banner is requested only when banners are enabled. The square size takes priority over
		// the wide one.
		if( AdManager.Instance.MoreGamersBanners )
		{
			if( AdManager.Instance.MoreGamersSquare )
			{
				// Square banner!
				MoreGamers.Instance.banner( MG.Enums.BannerSize.Mobile300x250 );
			}
			else
			{
				// Wide banner!
				MoreGamers.Instance.banner( MG.Enums.BannerSize.Mobile320x50 );
			}
		}
	}

	/// <summary>
	/// Nothing is drawn until the listener holds a texture. Clicks are ignored while the menu is
	/// loading.
	/// </summary>
	public override void Draw()
	{
		// Are we rendering anything yet?
		if( MoreGamersListener.Instance.m_bannerTexture == null )
			return;
		
		// Update the button style to use the MoreGamers banner texture.
		Style.normal.background = MoreGamersListener.Instance.m_bannerTexture;
		Style.active.background = MoreGamersListener.Instance.m_bannerTexture;
		
		// Draw the MoreGamers banner.
		if( GUI.Button( Position, string.Empty, Style ) && !Menu.Loading )
		{
			AnalyticsManager.Instance.MoreGamersClick( string.Empty );
			SoundManager.Instance.PlayClick();

			Application.OpenURL( MoreGamersListener.Instance.m_URLToOpen );
		}
	}
}
