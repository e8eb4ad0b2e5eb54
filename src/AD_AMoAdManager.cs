/*
 * Manages a native ad plugin's banner and interstitials, plus two web views that load ad pages
 * from the app server, as one object kept across scene loads. Start keeps only the first instance
 * and runs Init. Init waits for ServerManager to finish, reads slot IDs and web-view file names
 * from server binds, builds the banner web view and registers the banner if its ID is non-empty.
 * Unless the "admode_inter" bind is "0", Init then builds the interstitial web view and registers
 * each non-empty interstitial ID. The Show and Hide methods read the fields Init fills, so they
 * depend on Init having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SylaRiaFramework;

public class AD_AMoAdManager : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to reach Start; any later instance destroys its own game object.
	/// </summary>
	public static AD_AMoAdManager ins;

	public GameObject indicator;

	public string bannerSID = string.Empty;
	/// <summary>
	/// Keyed by an interstitial type from AdManager.ins.interTypes plus "_inter", the same keys as
	/// isRegistInterstitial and webview_interstitial_file, so a type "x" becomes key "x_inter".
	/// </summary>
	public Dictionary<string, string> interstitialSID;

	public string webview_banner_file = string.Empty;
	public Dictionary<string, string> webview_interstitial_file;

	public bool isRegistBanner;
	/// <summary>
	/// A key is true only if Init registered a non-empty ID for it.
	/// </summary>
	public Dictionary<string, bool> isRegistInterstitial;

	private WebViewObject webview_banner;
	private WebViewObject webview_interstitial;

	private ServerManager SM;

	public void ShowBanner()
	{
		// The flag stays false when the banner ID from the server is empty, so nothing is shown.
		if(!isRegistBanner) return;
		AMoAdUnityPlugin.Show(bannerSID);
	}

	public void ShowWebviewBanner()
	{
		webview_banner.SetVisibility(true);
		webview_banner.LoadURL(Server.APP_ROOT + "/" + webview_banner_file, string.Empty);
	}

	public void ShowInterstitial()
	{
		// With the bind at "0", Init stops before creating the interstitial web view or
		// registering any interstitial, so this return also keeps the next lines away from those
		// unset fields.
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		// AdManager.ins.interstitial_type must be one of the keys built in Init; any other value
		// makes the indexer throw KeyNotFoundException.
		if(!isRegistInterstitial[AdManager.ins.interstitial_type]) return;
		AMoAdUnityPlugin.ShowInterstitialAd(interstitialSID[AdManager.ins.interstitial_type]);
	}

	public void ShowWebviewInterstitial()
	{
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		// The indicator stays on until HideWebviewInterstitial turns it off.
		indicator.SetActive(true);
		webview_interstitial.SetVisibility(true);
		webview_interstitial.LoadURL(Server.APP_ROOT + "/" + webview_interstitial_file[AdManager.ins.interstitial_type], string.Empty);
	}

	public void HideBanner()
	{
		if(!isRegistBanner) return;
		AMoAdUnityPlugin.Hide(bannerSID);
	}

	public void HideWebviewBanner()
	{
		webview_banner.SetVisibility(false);
	}

	public void HideInterstitial()
	{
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		// Closes the ID of every type, not just the current interstitial_type.
		foreach( KeyValuePair<string, string> pair in interstitialSID ) {
			AMoAdUnityPlugin.CloseInterstitialAd(pair.Value);
		}
	}

	public void HideWebviewInterstitial()
	{
		if( Server.GetBind("admode_inter", 0) == "0" ) return;
		webview_interstitial.SetVisibility(false);
		indicator.SetActive(false);
	}

	void Start ()
	{
		if(ins==null) {
			ins = this;
		} else {
			Destroy( this.gameObject );
			// Returning here keeps the duplicate from starting a second Init.
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		indicator.SetActive(false);
		// Keeps ShowBanner and HideBanner inert until Init registers the banner.
		isRegistBanner = false;
		StartCoroutine( Init() );
	}

	IEnumerator Init()
	{
		// サーバーの初期化を待つ
		SM = ServerManager.instance;
		while(!SM.isServerInited) yield return null;

		// AMoAd のSIDとWebViewのファイルを取得
		bannerSID = Server.GetBind("amoad_banner_sid", 0);
		interstitialSID = new Dictionary<string, string>();
		isRegistInterstitial = new Dictionary<string, bool>();
		webview_interstitial_file = new Dictionary<string, string>();
		// Add throws if interTypes holds the same type twice.
		for( int i=0; i<AdManager.ins.interTypes.Length; i++ ) {
			string type = AdManager.ins.interTypes[i];
			interstitialSID.Add(type + "_inter", Server.GetBind("amoad_" + type + "_interstitial_sid", 0));
			isRegistInterstitial.Add(type + "_inter", false);
			webview_interstitial_file.Add(type + "_inter", Server.GetBind("amoad_" + type + "_webview_interstitial_file", 0));
		}
		webview_banner_file = Server.GetBind("amoad_webview_banner_file", 0);

		// バナー用WebViewの作成
		webview_banner = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		DontDestroyOnLoad(webview_banner);
		webview_banner.Init(msg => Debug.Log(string.Format("CallFromJS[{0}]", msg)), false);
		Debug.Log("Screen.height:" + Screen.height);
		// Top margin is 90% of the screen height in integer math; with a height of 1920 it is
		// 1728, leaving the bottom 192 pixels for the banner page.
		webview_banner.SetMargins(0, 90 * Screen.height / 100, 0, 0);
		webview_banner.SetVisibility(false);

		// バナーの登録
		if(bannerSID != string.Empty) {
			AMoAdUnityPlugin.Register(bannerSID,
				AMoAdUnityPlugin.BannerSize.B320x50,
				AMoAdUnityPlugin.HorizontalAlign.Center,
				AMoAdUnityPlugin.VerticalAlign.Bottom,
				AMoAdUnityPlugin.AdjustMode.Responsive,
				AMoAdUnityPlugin.RotateTransition.FlipFromLeft,
				AMoAdUnityPlugin.ClickTransition.Jump,
				"amoad_panel.png", 0, 0,
				AMoAdUnityPlugin.AndroidRotateTransition.None,
				AMoAdUnityPlugin.AndroidClickTransition.None);
			isRegistBanner = true;
		}

		// The coroutine ends here, so webview_interstitial stays null and every
		// isRegistInterstitial entry stays false.
		if( Server.GetBind("admode_inter", 0) == "0" ) yield break;

		// インタースティシャル用WebViewの作成
		webview_interstitial = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		DontDestroyOnLoad(webview_interstitial);
		webview_interstitial.Init(msg => Debug.Log(string.Format("CallFromJS[{0}]", msg)), false);
		Debug.Log("Screen.width:" + Screen.width);
		// Top and bottom margins are each 30% of the height; at 1920 both are 576, leaving a
		// 768-pixel band in the middle.
		webview_interstitial.SetMargins(0, 30 * Screen.height / 100, 0, 30 * Screen.height / 100);
		webview_interstitial.SetVisibility(false);

		// インタースティシャルの登録
		foreach( KeyValuePair<string, string> pair in interstitialSID ) {
			// An empty ID is skipped, so its flag stays false and ShowInterstitial ignores that
			// type.
			if(pair.Value == string.Empty) continue;
			AMoAdUnityPlugin.RegisterInterstitialAd(pair.Value);
			AMoAdUnityPlugin.SetInterstitialPanel(pair.Value, "amoad_panel.png");
			isRegistInterstitial[pair.Key] = true;
			Debug.Log("isRegistInterstitial[pair.Key]:" + isRegistInterstitial[pair.Key]);
		}
	}
}
