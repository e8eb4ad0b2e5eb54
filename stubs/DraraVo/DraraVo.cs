// Stand-in for the IGAWorks display ad SDK (DraraVo): no ad is fetched. Each ad's request is answered on a
// later frame, as the native side does, since the handlers are attached after the constructor: success once
// DraraVoPlugin.init has run, a failure with a code and message before.
using System;
using UnityEngine;
using DraraVo.Common;

namespace DraraVo
{
	public static class DraraVoPlugin
	{
		public static bool inited;
		public static Action<bool> OnBtnClickListener;

		public static void init() { inited = true; Debug.Log( "DraraVo init" ); }
		public static void destroy() { inited = false; Debug.Log( "DraraVo destroy" ); }

		internal static void Answer( string spotKey, Action success, Action<ErrorResult> failed )
		{
			Player.Later( () => {
				if( inited )
					success();
				else
					failed( new ErrorResult{ errorCode = 1, errorMessage = "DraraVo not initialized: " + spotKey } );
			});
		}
	}
}

namespace DraraVo.Common
{
	public interface IEventCallbackListener
	{
		void AdLoadSuccess();
		void AdLoadFailed( int errorCode, string errorMessage );
		void AdClose();
	}

	public class ErrorResult
	{
		public int errorCode;
		public string errorMessage;
	}
}

namespace DraraVo.Banner
{
	public class BannerPlugin
	{
		private IEventCallbackListener listener;
		public bool running, visible;

		public BannerPlugin( IEventCallbackListener listener ) { this.listener = listener; }

		public void createBannerView( string spotKey, int gravity )
		{
			running = true;
			DraraVoPlugin.Answer( spotKey, listener.AdLoadSuccess, e => listener.AdLoadFailed( e.errorCode, e.errorMessage ) );
		}
		public void startBannerAd( string spotKey ) { Run( spotKey, true ); }
		public void pauseBannerAd( string spotKey ) { Run( spotKey, false ); }
		public void stopBannerAd( string spotKey ) { Run( spotKey, false ); }
		/// <summary>
		/// This stub only keeps the flag, whereas the plugin shows or hides its banner view.
		/// </summary>
		public void setVisibility( bool visible ) { this.visible = visible; }

		void Run( string spotKey, bool running )
		{
			this.running = running;
			Debug.Log( "DraraVo banner " + spotKey + ( running ? " running" : " stopped" ) );
		}
	}
}

namespace DraraVo.Interstitial
{
	public class Interstitial
	{
		/// <summary>
		/// OnInterstitialClosed is never raised in this stub because no ad opens, whereas the SDK
		/// raises it when the user closes the interstitial.
		/// </summary>
		public event EventHandler<EventArgs> OnInterstitialReceiveSuccess, OnInterstitialClosed;
		public event EventHandler<ErrorResult> OnInterstitialReceiveFailed;

		public Interstitial( string spotKey )
		{
			DraraVoPlugin.Answer( spotKey, () => OnInterstitialReceiveSuccess?.Invoke( this, EventArgs.Empty ),
				e => OnInterstitialReceiveFailed?.Invoke( this, e ) );
		}
	}
}

namespace DraraVo.PopupAd
{
	public class PopupAd
	{
		/// <summary>
		/// OnPopupAdClosed is never raised here either.
		/// </summary>
		public event EventHandler<EventArgs> OnPopupAdReceiveSuccess, OnPopupAdClosed;
		public event EventHandler<ErrorResult> OnPopupAdReceiveFailed;

		public PopupAd( string spotKey )
		{
			DraraVoPlugin.Answer( spotKey, () => OnPopupAdReceiveSuccess?.Invoke( this, EventArgs.Empty ),
				e => OnPopupAdReceiveFailed?.Invoke( this, e ) );
		}
	}
}

namespace DraraVo.NativeAd
{
	public class NativeAdModel
	{
		public string spotKey;
	}

	public class NativeAd
	{
		private string spotKey;
		public event EventHandler<NativeAdModel> OnNativeAdRequestSucceeded;
		public event EventHandler<ErrorResult> OnNativeAdRequestFailed;

		public NativeAd( string spotKey )
		{
			this.spotKey = spotKey;
			DraraVoPlugin.Answer( spotKey, () => OnNativeAdRequestSucceeded?.Invoke( this, new NativeAdModel{ spotKey = spotKey } ),
				e => OnNativeAdRequestFailed?.Invoke( this, e ) );
		}
		public void impressionAction() { Debug.Log( "DraraVo native ad impression: " + spotKey ); }
		public void destroyAd() { Debug.Log( "DraraVo native ad destroyed: " + spotKey ); }
	}
}
