using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using SylaRiaFramework;

/// <summary>
/// Singleton that shows AdMob banners and interstitials; interstitials load in the background and
/// are shown from IUpdate when a show is requested.
/// </summary>
public class AD_AdMob : MonoBehaviour {

	public static AD_AdMob ins = null;
	
	public string bannerID = string.Empty;
	public Dictionary<string, string> interstitialID;
	
	public GameObject admobIndicator;
	
	/// <summary>
	/// A value of -1 or below means no wait is running; a positive value is the seconds left before
	/// giving up.
	/// </summary>
	public float timeoutTimer = -1f;
	private float timeout;
	public bool isIndicatorCheck = false;
	public string nowInterKey = string.Empty;

	public static BannerView bannerView;
	public static Dictionary<string, InterstitialAd> interstitial;

	private ServerManager SM;

	public bool isInterstitialShow = false;
	
	public void ShowBanner() 
	{
		if(bannerView == null) return;
		bannerView.Show();
	}
	
	public void ShowInterstitial()
	{
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		// Only raises the flag; IUpdate does the actual showing on a later frame.
		isInterstitialShow = true;
	}
	
	public void HideBanner()
	{
		if(bannerView == null) return;
		bannerView.Hide();
	}
	
	public void HideInterstitial()
	{
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		isInterstitialShow = false;
	}

	public void RequestInterStitial()
	{
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		isInterstitialShow = true;
	}
	
	void Start ()
	{
		if(ins==null) {
			ins = this;
		} else {
			Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		this.gameObject.name = "AD_AdMob";
		admobIndicator.SetActive(false);
		StartCoroutine( Init() );
	}

	IEnumerator Init()
	{
		admobIndicator.SetActive(false);

		// サーバーから ADMODE の情報を取得する
		SM = ServerManager.instance;
		while(!SM.isServerInited) yield return null;

		// ADMOB 申請IDを取得
		bannerID = Server.GetBind("admob_banner", 0);
		interstitialID = new Dictionary<string, string>();
		for( int i=0; i<AdManager.ins.interTypes.Length; i++ ) {
			interstitialID.Add(AdManager.ins.interTypes[i] + "_inter", Server.GetBind("admob_" + AdManager.ins.interTypes[i] + "_inter", 0));
		}

		// 何秒経ったらインタースティシャルを破棄するか
		if(!float.TryParse(Server.GetBind("interstitial_timeout", 0), out timeout)) {
			// A missing or non-numeric server value falls back to a 3 second timeout.
			timeout = 3;
		}

		// バナーの即時表示
		RequestBanner();

		if( Server.GetBind("admode_inter", 0) == "0" ) yield break;

		// インタースティシャルの即時表示
		interstitial = new Dictionary<string, InterstitialAd>();
		// start_inter is requested first so it can be shown at once; IUpdate skips it when
		// requesting the other types.
		RequestInterStitial("start_inter");
		yield return StartCoroutine(IUpdate());
	}
	
	IEnumerator IUpdate()
	{
		// 1秒おきにインタースティシャルをリクエストする
		foreach( KeyValuePair<string, string> pair in interstitialID ) {
			// Requests are spaced one second apart instead of all being sent in one frame.
			yield return new WaitForSeconds(1f);
			if(pair.Key != "start_inter") {
				RequestInterStitial(pair.Key);
			}
		}
		while(true) {
			yield return null;
			// Waits until the current type has a loaded entry and a show has been requested.
			if(!interstitial.ContainsKey(AdManager.ins.interstitial_type)) continue;
			if(interstitial[AdManager.ins.interstitial_type] == null) continue;
			if(!isInterstitialShow) continue;
			if(timeoutTimer <= 0) {
				admobIndicator.SetActive(true);
				// The game is frozen while the ad loads. Every exit path must set timeScale back
				// to 1, or the game stays paused.
				Time.timeScale = 0;
				timeoutTimer = timeout;
			} else {
				// Counts down by a fixed step because timeScale is 0 and deltaTime would stay at
				// zero. With a 3 second timeout it runs for about 100 frames, whatever the frame
				// rate.
				timeoutTimer -= 0.03f;
				// Gives up on timeout or when the device is offline, unpauses the game,
				// destroys this ad and requests a new one for the type (start_inter excepted).
				if(timeoutTimer <= 0||Application.internetReachability==NetworkReachability.NotReachable) {
					nowInterKey = string.Empty;
					admobIndicator.SetActive(false);
					timeoutTimer = -1;
					isInterstitialShow = false;
					Time.timeScale = 1;
					interstitial[AdManager.ins.interstitial_type].Destroy();
					if(AdManager.ins.interstitial_type != "start_inter") {
						RequestInterStitial(AdManager.ins.interstitial_type);
					}
					if(!isIndicatorCheck) {
						admobIndicator.SetActive(false);
					}
					AdManager.ins.HideInterstitial();
				}
			}
			// Runs on the same frame as a start or timeout. Clearing the flag and timer first
			// stops the ad from being shown twice.
			if(interstitial[AdManager.ins.interstitial_type].IsLoaded()) {
				// Remembers which key was shown so the close and fail handlers can reload that
				// key.
				nowInterKey = AdManager.ins.interstitial_type;
				timeoutTimer = -1;
				isInterstitialShow = false;
				interstitial[AdManager.ins.interstitial_type].Show();
			}
		}
	}

	///////////////////////
	// Admob広告の取得
	///////////////////////
	public void RequestBanner()
	{	
		// バナー広告の取得
		bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.AdLoaded += HandleAdLoaded;
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		bannerView.AdOpened += HandleAdOpened;
		bannerView.AdClosing += HandleAdClosing;
		bannerView.AdClosed += HandleAdClosed;
		bannerView.AdLeftApplication += HandleAdLeftApplication;
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
		// Loaded hidden; ShowBanner reveals it later.
		bannerView.Hide();
	}
	
	// Returns an ad request with customized ad targeting.
	// 広告のリクエストを作成
	private AdRequest createAdRequest() 
	{
		// 広告のリクエストを作成して戻り値で返す処理
		return new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).AddTestDevice("0123456789ABCDEF0123456789ABCDEF").AddKeyword("game").SetGender(Gender.Male).SetBirthday(new DateTime(1985, 1, 1)).TagForChildDirectedTreatment(false).AddExtra("color_bg", "9B30FF").Build();
	}	

	
	public void RequestInterStitial(string key)
	{
		InterstitialAd newInter = new InterstitialAd(interstitialID[key]);
		// Called when an ad request has successfully loaded.
		newInter.AdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		newInter.AdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is shown.
		newInter.AdOpened += HandleAdOpened;
		// Called when the ad is closing.
		newInter.AdClosing += HandleAdClosing;
		// Called when the ad is closed.
		newInter.AdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		newInter.AdLeftApplication += HandleAdLeftApplication;
		// Load an interstitial ad.
		newInter.LoadAd(createAdRequest());

		// The used ad is destroyed and replaced by the new one.
		if(interstitial.ContainsKey(key)) {
			interstitial[key].Destroy();
			interstitial[key] = newInter;
		} else {
			interstitial.Add(key, newInter);
		}
	}

	#region handle

	//=============================================================
	// 広告のタップでアプリを離れた時の処理
	//=============================================================
	// Called when the ad click caused the user to leave the application.
	void HandleAdLeftApplication (object sender, EventArgs e)
	{
			MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}
	
	//=============================================================
	// 広告の画面終了処理
	//=============================================================
	// Called when the interstitial ad is closed.
	void HandleAdClosed (object sender, EventArgs e)
	{
		AdManager.ins.DeactiveInterstitial();
		admobIndicator.SetActive(false);
		Time.timeScale = 1;
		AdManager.ins.HideInterstitial();
		// start_inter is never reloaded, so it is shown at most once per run. An empty key means
		// no show by this class is in progress.
		if(nowInterKey == "start_inter" || string.IsNullOrEmpty(nowInterKey)) {
			return;
		}
		RequestInterStitial(nowInterKey);
		nowInterKey = string.Empty;
		MonoBehaviour.print("HandleInterstitialClosed event received");
	}
	
	//=============================================================
	// 広告の終了処理中
	//============================================================= 
	// Called when the ad is closing.
	void HandleAdClosing (object sender, EventArgs e)
	{
		MonoBehaviour.print("HandleInterstitialClosing event received");
	}
	
	//=============================================================
	// 広告の表示
	//=============================================================
	// Called when an ad is shown.
	void HandleAdOpened (object sender, EventArgs e)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}
	
	//=============================================================
	// 広告の取得処理に失敗したとき
	//=============================================================
	void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
	{
		// Undoes the pause and indicator from IUpdate, so a failed load never leaves the game
		// frozen.
		admobIndicator.SetActive(false);
		timeoutTimer = -1;
		Time.timeScale = 1;
		AdManager.ins.HideInterstitial();
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + e.Message);
		if(nowInterKey == "start_inter" || string.IsNullOrEmpty(nowInterKey)) {
			return;
		}
		RequestInterStitial(nowInterKey);
		nowInterKey = string.Empty;
	}
	
	//=============================================================
	// 広告の取得
	//=============================================================		
	// Called when an ad request has successfully loaded.
	void HandleAdLoaded (object sender, EventArgs e)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
	}
	#endregion 
}
