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

		// Width and height of each size, in BannerSize's order.
		int[,] sizes = { { 250, 250 }, { 728, 90 }, { 300, 250 }, { 320, 50 } };

		MoreGamersListener.Instance.m_bannerTexture = new Texture2D(sizes[(int)size, 0], sizes[(int)size, 1]);
		MoreGamersListener.Instance.m_URLToOpen = Link;
	}
}
