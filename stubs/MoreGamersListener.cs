// Stand-in for the MoreGamers SDK's listener: holds the last banner answered and the address a
// click on it opens.
using UnityEngine;

public class MoreGamersListener : MG.Utils.Singleton<MoreGamersListener>
{
	public Texture2D m_bannerTexture;
	public string m_URLToOpen;
}
