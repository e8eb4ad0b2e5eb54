/*
 * Wraps a banner ad plugin for one spot key. The constructor builds the plugin, passing this
 * object as its listener, and creates the banner view at the chosen gravity. The start, pause,
 * stop and visibility calls forward to the plugin. Load results come back through the explicit
 * listener methods, which raise the public events.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.Banner {
	public class Banner : IEventCallbackListener {
		private BannerPlugin bannerPlugin;
		private string spotKey ;
		private int gravity;
		/// <summary>
		/// Values for the gravity argument that the constructor passes to createBannerView.
		/// </summary>
		public static int GRAVITY_TOP = 0;
		public static int GRAVITY_BOTTOM = 1;

		/// <summary>
		/// Empty delegates mean raising these events works even with no subscribers.
		/// </summary>
		public event EventHandler<System.EventArgs> OnBannerAdReceiveSuccess = delegate { };
		public event EventHandler<ErrorResult> OnBannerAdReceiveFailed = delegate { };

		public Banner(string spotKey, int gravity) {
			this.spotKey = spotKey;
			this.gravity = gravity;
			// The plugin must exist before createBannerView is called, and it gets this object so
			// its callbacks reach the listener methods below.
			bannerPlugin = new BannerPlugin(this);
			bannerPlugin.createBannerView(spotKey, gravity);
		}

		void IEventCallbackListener.AdLoadSuccess(){
			Debug.Log("BannerView.AdLoadSuccess()");

			if (OnBannerAdReceiveSuccess != null) {
				OnBannerAdReceiveSuccess(this, EventArgs.Empty);
			}
		}
		
		void IEventCallbackListener.AdLoadFailed(int errorCode,string errorMessage){
			Debug.Log("BannerView.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);

			if (OnBannerAdReceiveFailed != null) {
				// Each failure callback builds a new ErrorResult from the plugin's code and
				// message.
				ErrorResult result = new ErrorResult();
				result.errorCode = errorCode;
				result.errorMessage = errorMessage;
				OnBannerAdReceiveFailed(this, result);
			}
		}

		/// <summary>
		/// Close callbacks are ignored for banners.
		/// </summary>
		void IEventCallbackListener.AdClose(){
		}

		public void startBannerAd(){
			bannerPlugin.startBannerAd(spotKey);
		}
		
		public void pauseBannerAd(){
			bannerPlugin.pauseBannerAd(spotKey);
		}
		
		public void stopBannerAd(){
			bannerPlugin.stopBannerAd(spotKey);
		}
		
		public void setVisibility(bool visible){
			Debug.Log("BannerView visible : " + visible);
			bannerPlugin.setVisibility(visible);
		}
		
	}
}
