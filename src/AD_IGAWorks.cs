/*
 * Keeps one object across scene loads that drives an analytics and session plugin together with an
 * ad SDK for banner, interstitial, popup and native ads. Awake keeps the first instance and
 * destroys any duplicate. Start initializes the plugin, starts the application and a session,
 * initializes the ad SDK, creates the ad objects and hooks their events in SetHandler, then sets
 * inited and records a first-time experience. OnApplicationPause pauses or restarts the banner and
 * ends or starts the session as the app leaves or returns to the foreground, and OnDestroy unhooks
 * the events and tears the SDK down. Most event handlers only log.
 */
using System;
using UnityEngine;
using DraraVo;
using DraraVo.Banner;
using DraraVo.Interstitial;
using DraraVo.PopupAd;
using DraraVo.NativeAd;
using DraraVo.Common;
using IgaworksUnityAOS;

public class AD_IGAWorks : MonoBehaviour{
	
	/// <summary>
	/// Assigned in Awake, so it is set before any Start runs.
	/// </summary>
	public static AD_IGAWorks instance = null;
	
	private string appkeyIOS = "YOUR_IGAWORKS_APP_KEY";
	private string seckeyIOS = "YOUR_IGAWORKS_HASH_KEY";
	
	private Rect rectangle_1 = new Rect(110.0f, 10.0f, 200.0f, 200.0f);
	private Rect rectangle_2 = new Rect(420.0f, 10.0f, 200.0f, 200.0f);
	private Rect rectangle_3 = new Rect(110.0f, 320.0f, 200.0f, 200.0f);
	private Rect rectangle_4 = new Rect(420.0f, 320.0f, 200.0f, 200.0f);
	private Rect rectangle_5 = new Rect(110.0f, 630.0f, 200.0f, 200.0f);
	private Rect rectangle_6 = new Rect(420.0f, 630.0f, 200.0f, 200.0f);
	
	private String BANNER_SPOTKEY = "YOUR_BANNER_SPOT_KEY";				// バナー広告
	private String INTERSTITIAL_SPOTKEY = "YOUR_INTERSTITIAL_SPOT_KEY";	// インタースティシャル広告
	private String POPUP_SPOTKEY = "YOUR_POPUP_SPOT_KEY";				// ポップアップ広告
	private String ENDING_SPOTKEY = "YOUR_ENDING_SPOT_KEY";				// エンディング広告
	private String NATIVE_SPOTKEY = "YOUR_NATIVE_SPOT_KEY";				// ネイティブ広告

	/// <summary>
	/// The four ad objects stay null until SetHandler builds them; OnApplicationPause and OnDestroy
	/// check for null before using them.
	/// </summary>
	private Banner bannerAd = null;
	private Interstitial interstitialAd = null;
	private PopupAd popupAd = null;
	private NativeAd nativeAd = null;

	/// <summary>
	/// Becomes true only at the end of Start; FirstTimeExperience and OnApplicationPause do nothing
	/// while it is false.
	/// </summary>
	public bool inited = false;

	/// <summary>
	/// Sends the same key to both the first-time-experience and retention calls.
	/// </summary>
	public void FirstTimeExperience(string key)
	{
		if(!inited)
		{
			// Logs in red and returns when called before Start has finished.
			Debug.Log("<color=#FF0000>AD_IGAWorksが初期化される前に呼び出している.</color>");
			return;
		}
		Debug.Log("IGA FirstTimeExperience:" + key);
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(key);
		IgaworksUnityPluginAOS.Adbrix.retention(key);
	}
	
	//=============================================================
	// セッションエンド
	//=============================================================	
	public void EndSession()
	{
		// Unlike FirstTimeExperience, this has no inited check and calls the plugin directly.
		IgaworksUnityPluginAOS.Common.endSession();
	}

	//=============================================================
	// セッションスタート
	//=============================================================	
	public void StartSession()
	{
		IgaworksUnityPluginAOS.Common.startSession();
	}
	
	void Awake () 
	{
		// The first instance claims the slot and survives scene loads.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			// Return so the duplicate does nothing more in Awake.
			return;
		}
	}

	//=============================================================
	// スタートの処理
	//=============================================================
	void Start () 
	{
		// The plugin is initialized before its Common calls, and DraraVoPlugin.init runs before
		// SetHandler builds the ad objects.
		IgaworksUnityPluginAOS.InitPlugin ();
		
		// IGAWorks SDK セッションスタートをコール
		IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityPluginAOS.Common.startSession ();

		// IGAWorks SDK 初期化
		DraraVoPlugin.init();
		
		// コールバックメソッド設定
		SetHandler();
		// Set before the next line so FirstTimeExperience passes its own guard.
		inited = true;
		FirstTimeExperience ("FirstTimeExperience");
	}
	
	//=============================================================
	// 一時停止・復帰の処理
	//=============================================================
	void OnApplicationPause(bool pauseStatus)
	{
		if(!inited)
		{
			return;
		}
		Debug.Log ("OnApplicationPause > pauseStatus : " + pauseStatus);
		// Pausing stops the banner and ends the session; returning restarts both, so each stay in
		// the foreground gets its own session.
		if ( pauseStatus ) { // application paused.
			if (bannerAd != null) {
				bannerAd.pauseBannerAd();
			}
			// IGAWorks SDK セッションエンドをコール
			IgaworksUnityPluginAOS.Common.endSession ();
		}else{ // application returned.
			if (bannerAd != null) {
				bannerAd.startBannerAd();
			}
			// IGAWorks SDK セッションスタートをコール
			IgaworksUnityPluginAOS.Common.startSession ();
		}
	}
	
	
	//=============================================================
	// インスタンスの登録
	//=============================================================
	private void SetHandler()
	{
		// Each ad object is created and hooked only while its field is null, so calling SetHandler
		// again adds no second subscription.
		if (bannerAd == null) {
			bannerAd = new Banner(BANNER_SPOTKEY, Banner.GRAVITY_BOTTOM);
			bannerAd.OnBannerAdReceiveSuccess += OnBannerAdReceiveSuccess;
			bannerAd.OnBannerAdReceiveFailed += OnBannerAdReceiveFailed;
		}
		
		if (interstitialAd == null) {
			interstitialAd = new Interstitial(INTERSTITIAL_SPOTKEY);
			interstitialAd.OnInterstitialReceiveSuccess += OnInterstitialReceiveSuccess;
			interstitialAd.OnInterstitialReceiveFailed += OnInterstitialReceiveFailed;
			interstitialAd.OnInterstitialClosed += OnInterstitialClosed;
		}
		
		if (popupAd == null) {
			popupAd = new PopupAd(POPUP_SPOTKEY);
			popupAd.OnPopupAdReceiveSuccess += OnPopupAdReceiveSuccess;
			popupAd.OnPopupAdReceiveFailed += OnPopupAdReceiveFailed;
			popupAd.OnPopupAdClosed += OnPopupAdClosed;
		}
		
		if (nativeAd == null) {
			nativeAd = new NativeAd(NATIVE_SPOTKEY);
			nativeAd.OnNativeAdRequestSucceeded += OnNativeAdRequestSucceeded;
			nativeAd.OnNativeAdRequestFailed += OnNativeAdRequestFailed;
		}
		
		// The listener is assigned rather than added, replacing any earlier one.
		DraraVoPlugin.OnBtnClickListener = mOnBtnClickListener;
	}
	
	/// <summary>
	/// Handlers are removed before the SDK is destroyed so that no callback reaches a destroyed
	/// object. A duplicate destroyed in Awake leaves the SDK to the surviving instance.
	/// </summary>
	void OnDestroy()
	{
		if (instance != this) return;
		if (bannerAd != null) {
			bannerAd.OnBannerAdReceiveSuccess -= OnBannerAdReceiveSuccess;
			bannerAd.OnBannerAdReceiveFailed -= OnBannerAdReceiveFailed;
			// The banner is stopped after its handlers are removed, so no receive callback reaches
			// this object while it is torn down.
			bannerAd.stopBannerAd();
		}
		
		// The interstitial and popup get their handlers removed but no teardown of their own;
		// DraraVoPlugin.destroy below runs last, after every handler is gone.
		if (interstitialAd != null) {
			interstitialAd.OnInterstitialReceiveSuccess -= OnInterstitialReceiveSuccess;
			interstitialAd.OnInterstitialReceiveFailed -= OnInterstitialReceiveFailed;
			interstitialAd.OnInterstitialClosed -= OnInterstitialClosed;
		}
		
		if (popupAd != null) {
			popupAd.OnPopupAdReceiveSuccess -= OnPopupAdReceiveSuccess;
			popupAd.OnPopupAdReceiveFailed -= OnPopupAdReceiveFailed;
			popupAd.OnPopupAdClosed -= OnPopupAdClosed;
		}
		
		if (nativeAd != null) {
			nativeAd.OnNativeAdRequestSucceeded -= OnNativeAdRequestSucceeded;
			nativeAd.OnNativeAdRequestFailed -= OnNativeAdRequestFailed;
			nativeAd.destroyAd();
		}
		
		DraraVoPlugin.destroy();
	}
	
	//=============================================================
	// バナー広告の受信成功
	//=============================================================
	public void OnBannerAdReceiveSuccess(object sender, EventArgs args)
	{
		Debug.Log("OnBannerAdReceiveSuccess event received.");
	}
	
	//=============================================================
	// バナー広告の受信失敗
	//=============================================================	
	public void OnBannerAdReceiveFailed(object sender, ErrorResult errorResult)
	{
		// Logs the code and message from the SDK's ErrorResult; nothing is retried.
		Debug.Log("OnBannerAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}

	//=============================================================
	// インタースティシャル広告イベント発生
	//=============================================================
	public void OnInterstitialReceiveSuccess(object sender, EventArgs args)
	{
		Debug.Log("OnInterstitialReceiveSuccess event received.");
	}
	
	// インタースティシャル広告イベント発生
	public void OnInterstitialReceiveFailed(object sender, ErrorResult errorResult)
	{
		Debug.Log("OnInterstitialReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}
		
	/**
	 * インタースティシャルが閉じた場合
	 */
	public void OnInterstitialClosed(object sender, EventArgs args)
	{
		Debug.Log("OnInterstitialClosed event received.");
	}

	//=============================================================
	// ポップアップ広告イベント発生
	//=============================================================
	public void OnPopupAdReceiveSuccess(object sender, EventArgs args)
	{
		Debug.Log("OnPopupAdReceiveSuccess event received.");
	}
	
	// ポップアップ広告イベント発生
	public void OnPopupAdReceiveFailed(object sender, ErrorResult errorResult)
	{
		Debug.Log("OnPopupAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}
	
	/**
	 * ポップアップが閉じられた時
	 */
	public void OnPopupAdClosed(object sender, EventArgs args)
	{
		Debug.Log("OnPopupAdClosed event received.");
	}
	
	/**
	 * 広告のボタンがクリックされた場合、呼び出される。
	 */
	public void mOnBtnClickListener(Boolean finish)
	{
		// The finish flag is only logged; nothing acts on it.
		Debug.Log("mOnBtnClickListener event received : " + finish);
	}

	public void mOnEndingAdShowed()
	{
		Debug.Log ("mOnEndingAdShowed");
	}

	public void mOnEndingAdFailedToShow()
	{
		Debug.Log ("mOnEndingAdFailedToShow");
	}

	//=============================================================
	// ネイティヴ広告イベント発生
	//=============================================================
	// ネイティブ広告が取得された場合、成功時に呼出
	public void OnNativeAdRequestSucceeded(object sender, NativeAdModel nativeModel)
	{
		if (nativeAd != null)
		{
			// Reports an impression as soon as a native ad arrives, through the field rather than
			// the sender argument.
			nativeAd.impressionAction(); // 表示 ログ
		}
	}
	
	// ネイティブ広告が取得された場合、失敗時に呼出
	public void OnNativeAdRequestFailed(object sender, ErrorResult errorResult)
	{
		// A failed native request is only logged and is not requested again.
		Debug.Log("OnNativeAdRequestFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : " + errorResult.errorMessage);
	}
	

}
