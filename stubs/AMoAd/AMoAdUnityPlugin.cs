// Stand-in for the AMoAd SDK's Unity plugin: no ad is fetched. It keeps which SIDs are registered and which
// are on screen; an unregistered SID is not shown.
using System.Collections.Generic;
using UnityEngine;

public static class AMoAdUnityPlugin
{
	public enum BannerSize { B320x50 }
	public enum HorizontalAlign { Center }
	public enum VerticalAlign { Bottom }
	public enum AdjustMode { Responsive }
	public enum RotateTransition { FlipFromLeft }
	public enum ClickTransition { Jump }
	public enum AndroidRotateTransition { None }
	public enum AndroidClickTransition { None }

	public static HashSet<string> registered = new HashSet<string>();
	public static HashSet<string> shown = new HashSet<string>();

	/// <summary>
	/// The size, alignment, image, position and transition arguments are ignored in this stub, so
	/// nothing is laid out, unlike the plugin, which places the banner by them.
	/// </summary>
	public static void Register( string sid, BannerSize size, HorizontalAlign horizontal, VerticalAlign vertical,
		AdjustMode adjust, RotateTransition rotate, ClickTransition click, string imageName, int x, int y,
		AndroidRotateTransition androidRotate, AndroidClickTransition androidClick )
	{
		registered.Add( sid );
	}
	public static void RegisterInterstitialAd( string sid ) { registered.Add( sid ); }
	public static void SetInterstitialPanel( string sid, string imageName ) { }
	public static void Show( string sid ) { Display( sid, true ); }
	public static void Hide( string sid ) { Display( sid, false ); }
	public static void ShowInterstitialAd( string sid ) { Display( sid, true ); }
	public static void CloseInterstitialAd( string sid ) { Display( sid, false ); }

	static void Display( string sid, bool on )
	{
		if( !registered.Contains( sid ) ) return;
		if( on ? shown.Add( sid ) : shown.Remove( sid ) )
			Debug.Log( "AMoAd " + sid + ( on ? " shown" : " hidden" ) );
	}
}
