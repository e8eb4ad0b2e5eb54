// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad is fetched. A load with an ad unit id
// succeeds and an empty id fails, answered on a later frame as the SDK does; an interstitial's Show opens
// it and the user closes it on the next frame; a shown or destroyed interstitial is not loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }
	public enum Gender { Male }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		// Targeting is the ad network's business: the stand-in builds a plain request.
		public class Builder
		{
			public Builder AddTestDevice( string deviceId ) { return this; }
			public Builder AddKeyword( string keyword ) { return this; }
			public Builder SetGender( Gender gender ) { return this; }
			public Builder SetBirthday( DateTime birthday ) { return this; }
			public Builder TagForChildDirectedTreatment( bool tag ) { return this; }
			public Builder AddExtra( string key, string value ) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Ad
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected string adUnitId;
		protected bool loaded, destroyed;

		public void LoadAd( AdRequest request )
		{
			Player.Later( () => {
				if( destroyed ) return;
				loaded = !string.IsNullOrEmpty( adUnitId );
				if( loaded )
					AdLoaded?.Invoke( this, EventArgs.Empty );
				else
					AdFailedToLoad?.Invoke( this, new AdFailedToLoadEventArgs{ Message = "no ad unit id" } );
			});
		}

		protected void Open()
		{
			loaded = false;
			Debug.Log( "AdMob interstitial shown: " + adUnitId );
			AdOpened?.Invoke( this, EventArgs.Empty );
			Player.Later( () => {
				AdClosing?.Invoke( this, EventArgs.Empty );
				AdClosed?.Invoke( this, EventArgs.Empty );
			});
		}
	}

	public class BannerView : Ad
	{
		public bool isShown;

		public BannerView( string adUnitId, AdSize adSize, AdPosition position ) { this.adUnitId = adUnitId; }

		public void Show()
		{
			if( !isShown ) Debug.Log( "AdMob banner shown: " + adUnitId );
			isShown = true;
		}
		public void Hide()
		{
			if( isShown ) Debug.Log( "AdMob banner hidden: " + adUnitId );
			isShown = false;
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd( string adUnitId ) { this.adUnitId = adUnitId; }

		public bool IsLoaded() { return loaded; }
		public void Show() { if( loaded ) Open(); }
		public void Destroy() { loaded = false; destroyed = true; }
	}
}
