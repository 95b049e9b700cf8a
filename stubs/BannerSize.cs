// Stand-in for the MoreGamers SDK's banner sizes (MG.Enums.BannerSize).
namespace MG.Enums
{
	public enum BannerSize
	{
		Square,			// 250x250
		Platform,		// 728x90
		Mobile300x250,	// 300x250
		Mobile320x50	// 320x50
	}
}
