// Stand-in for the Noah ad SDK: only its banner, shown or hidden.
using UnityEngine;

public static class Noah
{
	public static bool isBannerShown;

	public static void ShowBanner()
	{
		if( !isBannerShown ) Debug.Log( "Noah banner shown" );
		isBannerShown = true;
	}
	public static void HideBanner()
	{
		if( isBannerShown ) Debug.Log( "Noah banner hidden" );
		isBannerShown = false;
	}
}
