// Stand-in for the MoreGamers cross-promotion SDK: a banner request is logged and answered at
// once, through MoreGamersListener, with a blank texture of the asked size and the Link address.
using UnityEngine;
using MG.Enums;

public class MoreGamers : MG.Utils.Singleton<MoreGamers>
{
	public string Link;

	public void banner(BannerSize size)
	{
		Debug.Log("MoreGamers: banner asked for (" + size + ")");

		int width = 250;
		int height = 250;
		switch (size)
		{
		case BannerSize.Square:
			width = 250;
			height = 250;
			break;
		case BannerSize.Platform:
			width = 728;
			height = 90;
			break;
		case BannerSize.Mobile300x250:
			width = 300;
			height = 250;
			break;
		case BannerSize.Mobile320x50:
			width = 320;
			height = 50;
			break;
		}

		MoreGamersListener.Instance.m_bannerTexture = new Texture2D(width, height);
		MoreGamersListener.Instance.m_URLToOpen = Link;
	}
}
