/*
 * Picks which ad network shows banners and interstitials by a weighted random draw over rates read
 * from server binds, keyed by language and placement. Start claims a single persistent instance
 * and runs Init, which waits for server data, loads the auto-production and total-production
 * trigger settings and saved counters, then loops redrawing the banner. Interstitial requests
 * share interDeactiveTimer as a cooldown, set on each request that gets past the placement lookup
 * and counted down in Update. A caller's callback waits in delayCallback until it is run on skip,
 * on hide, or by the chosen branch.
 */
using UnityEngine;
using System.Collections;
using SylaRiaFramework;
using SylaRiaFramework.UI;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Start to run; any later copy destroys its own GameObject.
	/// </summary>
	public static AdManager ins = null;

	/// <summary>
	/// When false, ShowBanner returns before any draw; PauseShowingBanner also hides whatever is
	/// showing.
	/// </summary>
	public bool isShowBanner = true;
	public string interstitial_type = "start_inter";
	
	
	public string language;

	/// <summary>
	/// Wait in seconds between banner redraws in IUpdate; a bind that fails to parse leaves it 0.
	/// </summary>
	public int bannerAdSwitchingSeconds;
	/// <summary>
	/// Cooldown in seconds: while positive, interstitial requests are skipped.
	/// </summary>
	protected float interDeactiveTimer;
	/// <summary>
	/// Callback held until the interstitial ends; HideInterstitial runs and clears it.
	/// </summary>
	public System.Action delayCallback;

	[System.NonSerialized]
	public string[] interTypes = new string[]{ "start","tap","trans","pause","floor","destroy","autoprod","total_prod" };


	/// <summary>
	/// Flattened [min, max] pairs: range i sits at 2i and 2i+1.
	/// </summary>
	protected int[] autoProdRange;
	/// <summary>
	/// Per range, how many in-range calls trigger one interstitial; autoProdCnt holds the progress,
	/// saved as "autoprod_cnt_" plus the index.
	/// </summary>
	protected int[] autoProdCntMAX;
	protected int[] autoProdCnt;

	/// <summary>
	/// Production thresholds; totalProdLv indexes the next one to check and is saved between
	/// sessions.
	/// </summary>
	protected double[] totalProdTarget;
	protected int totalProdLv;
	protected float interDeactiveTime = 1;
	

	/// <summary>
	/// Starts a cooldown of interDeactiveTime, 1 second by default, so a second request inside that
	/// second is skipped.
	/// </summary>
	public void DeactiveInterstitial()
	{
		interDeactiveTimer = interDeactiveTime;
	}
	public void PauseShowingBanner()
	{
		isShowBanner = false;
		HideBanner();
	}
	public void ResumeShowingBanner()
	{
		isShowBanner = true;
	}

	protected ServerManager SM;

	// Use this for initialization
	void Start ()
	{
		if( ins == null )
			ins = this;
		else
		{
			Destroy( this.gameObject );
			return;
		}
		// Keeps the instance, its coroutines and its counters across scene loads.
		DontDestroyOnLoad( this.gameObject );
		this.gameObject.name = "AdManager";
		StartCoroutine( Init() );
	}
	protected IEnumerator Init()
	{
		// Any User.language other than the two cases keeps "en"; this code is part of every rate
		// key.
		language = "en";
		switch( User.language )
		{
			case "Japanese":
				language = "jp";
				break;
			case "English":
				language = "en";
				break;
		}

		SM = ServerManager.instance;
		// Polls every 0.1 s; every Server.GetBind below needs the server data to be ready.
		while( SM.isServerInited == false )
			yield return new WaitForSeconds( 0.1f );
		if(Server.GetBind("is_start_interstitial",0) == "1")
			ShowInterstitial( "start_inter" );
		int.TryParse( Server.GetBind("banner_ad_switching_seconds",0),out bannerAdSwitchingSeconds );
		
		string[] parse;
		
		
		// Format "a-b|c-d": "1-10|20-30" gives {1,10,20,30}. An empty segment is skipped and
		// leaves its pair at 0.
		parse = Server.GetBind("autoprod_interstitial_range",0).Split( "|"[0] );
		autoProdRange = new int[parse.Length*2];
		for( int i=0;i<parse.Length;i++)
		{
			if( parse[i] == string.Empty )
				continue;
			string[] parse2 = parse[i].Split("-"[0]);
			autoProdRange[i*2] = int.Parse(parse2[0]);
			autoProdRange[i*2+1] = int.Parse(parse2[1]);
		}
		// "3|5" gives limits {3,5}; saved progress is restored, otherwise it starts at 0.
		parse = Server.GetBind("autoprod_interstitial_cnt",0).Split( "|"[0] );
		autoProdCnt = new int[parse.Length];
		autoProdCntMAX = new int[parse.Length];
		for( int i=0;i<parse.Length;i++)
		{
			if( parse[i] == string.Empty )
				continue;
			autoProdCntMAX[i] = int.Parse( parse[i] );
			if( PlayerPrefs.HasKey( "autoprod_cnt_"+i ) == true )
			{
				autoProdCnt[i] = PlayerPrefs.GetInt( "autoprod_cnt_"+i );
			}else
			{
				autoProdCnt[i] = 0;
			}
		}
		parse = Server.GetBind("total_prod_interstitial_timing",0).Split( "|"[0] );
		totalProdTarget = new double[parse.Length];
		for( int i=0;i<parse.Length;i++)
		{
			// A segment that is not a number becomes a 0 threshold.
			double.TryParse( parse[i], out totalProdTarget[i] );
		}
		
		if( PlayerPrefs.HasKey( "total_prod_inter_lv" ) == true )
		{
			totalProdLv = PlayerPrefs.GetInt( "total_prod_inter_lv" );
		}else
		{
			totalProdLv = 0;
		}
		// IUpdate never ends, so Init never completes.
		yield return StartCoroutine( IUpdate() );
	}
	protected IEnumerator IUpdate()
	{
		while( true )
		{
			ShowBanner();
			yield return new WaitForSeconds( bannerAdSwitchingSeconds );
		}
	}
		
	/// <summary>
	/// Draws r in [0, sum of rates) and walks cumulative bands. With rates 2,1,0,1,0 the total is
	/// 4: r in (0,2) picks the first network, [2,3) the second, [3,4) the fourth, and the empty
	/// band is never hit. Each branch shows one banner and hides the others. If every rate is 0, r
	/// is 0, no branch matches, and the current banner stays.
	/// </summary>
	public void ShowBanner()
	{
		if( isShowBanner == false )
			return;
		string strAdmob = "banner_rate_" + language + "_admob";
		string strAMoAd = "banner_rate_" + language + "_amoad";
		string strAMoAdWeb = "banner_rate_" + language + "_amoad_webview";
		string strNoah = "banner_rate_" + language + "_noah";
		string strChart = "banner_rate_" + language + "_chartboost";
		float rateAdmob = 0;
		float rateAMoAd = 0;
		float rateAMoAdWeb = 0;
		float rateNoah = 0;
		float rateChart = 0;
		float.TryParse( Server.GetBind(strAdmob,0),out rateAdmob);
		float.TryParse( Server.GetBind(strAMoAd,0),out rateAMoAd);
		float.TryParse( Server.GetBind(strAMoAdWeb,0),out rateAMoAdWeb);
		float.TryParse( Server.GetBind(strNoah,0),out rateNoah);
		float.TryParse( Server.GetBind(strChart,0),out rateChart);
		float r= UnityEngine.Random.Range( 0f, rateAdmob+rateAMoAd+rateNoah+rateAMoAdWeb+rateChart );
		if( 0 < r &&  r < rateAdmob )
		{
			AD_NoahManager.instance.HideBanner();
			AD_AMoAdManager.ins.HideBanner();
			AD_AMoAdManager.ins.HideWebviewBanner();
			AD_AdMob.ins.ShowBanner();
		}else if( rateAdmob <= r &&  r < rateAdmob+rateAMoAd )
		{
			AD_NoahManager.instance.HideBanner();
			AD_AdMob.ins.HideBanner();
			AD_AMoAdManager.ins.HideWebviewBanner();
			AD_AMoAdManager.ins.ShowBanner();
		}else if( rateAdmob+rateAMoAd <= r && r < rateAdmob+rateAMoAd+rateAMoAdWeb )
		{
			AD_NoahManager.instance.HideBanner();
			AD_AdMob.ins.HideBanner();
			AD_AMoAdManager.ins.ShowWebviewBanner();
			AD_AMoAdManager.ins.HideBanner();
		}else if( rateAdmob+rateAMoAd+rateAMoAdWeb <= r &&  r < rateAdmob+rateAMoAd+rateAMoAdWeb+rateNoah )
		{
			AD_NoahManager.instance.ShowBanner();
			AD_AMoAdManager.ins.HideBanner();
			AD_AMoAdManager.ins.HideWebviewBanner();
			AD_AdMob.ins.HideBanner();
		}
		else if( rateAdmob+rateAMoAd+rateAMoAdWeb+rateNoah <= r && r < rateAdmob+rateAMoAd+rateAMoAdWeb+rateNoah+rateChart )
		{
			AD_NoahManager.instance.HideBanner();
			AD_AMoAdManager.ins.HideBanner();
			AD_AMoAdManager.ins.HideWebviewBanner();
			AD_AdMob.ins.HideBanner();
		}
		
	}
	/// <summary>
	/// With a callback, it is stored and then run at once when the cooldown is active or
	/// "admode_inter" is not "1". Without one, only the cooldown is checked.
	/// </summary>
	public void ShowInterstitial( string interstitialType , System.Action callback = null )
	{
		if( callback != null )
		{
			delayCallback = callback;
			if( interDeactiveTimer > 0 )
			{
				delayCallback();
				delayCallback = null;
				return;
			}
			else if( Server.GetBind( "admode_inter" ,0 )  != "1" )
			{
				delayCallback();
				delayCallback = null;
				return;
			}
			
		}else
		{
			if( interDeactiveTimer > 0 )
				return;
		}
		int i;
		for(  i=0;i<interTypes.Length;i++)
		{
			if( interTypes[i] == interstitialType.Replace("_inter",string.Empty) )
			{
				break;
			}
		}
		// The loop reached the end, so no placement matched.
		if( i == interTypes.Length )
		{
			Debug.LogError( "Not Found InterstitialType : " + interstitialType.Replace("_inter",string.Empty) );
			return;
		}	
		interstitial_type = interstitialType;
		// E.g. language "jp" and "pause_inter" give "inter_rate_jp_pause_admob".
		string strAdmob = "inter_rate_" + language + "_" + interstitial_type.Replace("_inter",string.Empty)  + "_admob";
		string strAMoAdNative = "inter_rate_" + language + "_" + interstitial_type.Replace("_inter",string.Empty) + "_amoad";
		string strAMoAdWeb = "inter_rate_" + language + "_" + interstitial_type.Replace("_inter",string.Empty) + "_amoad_webview";
		string strChartBoost = "inter_rate_" + language + "_" + interstitial_type.Replace("_inter",string.Empty) + "_chartboost";
		float rateAdmob = 0;
		float rateAMoAdNative = 0;
		float rateAMoAdWeb = 0;
		float rateChartBoost = 0;
		float.TryParse( Server.GetBind(strAdmob ,0) ,out rateAdmob);
		float.TryParse( Server.GetBind(strAMoAdNative ,0) ,out rateAMoAdNative);
		float.TryParse( Server.GetBind(strAMoAdWeb,0) ,out rateAMoAdWeb);
		float.TryParse( Server.GetBind(strChartBoost ,0) ,out rateChartBoost);
		float r= UnityEngine.Random.Range( 0f, rateAdmob+rateAMoAdNative+rateAMoAdWeb+rateChartBoost );
		// The cooldown starts whichever band r falls in, even when no ad is shown.
		DeactiveInterstitial();
		// The first and third bands leave delayCallback for HideInterstitial. The second runs the
		// callback before showing. The fourth runs the stored callback without showing an ad.
		if( 0 < r &&  r < rateAdmob )
		{
			Debug.Log( "Show Interstitial AdMob");
			AD_AdMob.ins.ShowInterstitial();
		}else if( rateAdmob <= r &&  r < rateAdmob+rateAMoAdNative )
		{
			Debug.Log( "Show Interstitial AMoAd");
			if( callback != null )
			{
				callback();
				delayCallback = null;
			}
			AD_AMoAdManager.ins.ShowInterstitial();
		}else if( rateAdmob+rateAMoAdNative <= r && r < rateAdmob+rateAMoAdNative+rateAMoAdWeb )
		{
			Debug.Log( "Show Interstitial AMoAdWebview");
			AD_AMoAdManager.ins.ShowWebviewInterstitial();
		}
		else if( rateAdmob+rateAMoAdNative+rateAMoAdWeb <= r &&  r < rateAdmob+rateAMoAdNative+rateAMoAdWeb+rateChartBoost )
		{
			Debug.Log( "Show Interstitial ChartBoost");
			if( delayCallback != null )
				delayCallback();
			delayCallback = null;
		}
	}
	public void HideBanner()
	{
		AD_NoahManager.instance.HideBanner();
		AD_AdMob.ins.HideBanner();
		AD_AMoAdManager.ins.HideBanner();
		AD_AMoAdManager.ins.HideWebviewBanner();	
	}
	/// <summary>
	/// Runs the pending callback before hiding every interstitial kind.
	/// </summary>
	public void HideInterstitial()
	{
		if( delayCallback != null )
		{
			delayCallback();
			delayCallback = null;
		}
		AD_AdMob.ins.HideInterstitial();
		AD_AMoAdManager.ins.HideWebviewInterstitial();
		AD_AMoAdManager.ins.HideInterstitial();
	}
	
	/// <summary>
	/// Each range containing n counts one call; reaching its limit resets the count and requests an
	/// interstitial. With a limit of 3, every third in-range call triggers. The loop bound keeps
	/// mismatched array lengths from indexing past the pairs.
	/// </summary>
	public void ShowAutoProdInter( int n )
	{
		int total = Mathf.Min( autoProdRange.Length / 2, autoProdCnt.Length );
		for( int i=0;i<total;i++)
		{
			if( autoProdRange[i*2] <= n && n <= autoProdRange[i*2+1] )
			{
				autoProdCnt[i]++;
				if( autoProdCnt[i] >= autoProdCntMAX[i] )
				{
					autoProdCnt[i] = 0;


					ShowInterstitial( "autoprod_inter" );
				}
				PlayerPrefs.SetInt( "autoprod_cnt_"+i,autoProdCnt[i]);
			}
		}
	}
	public void ShowTotalProdInter( double totalProd ,System.Action<string> callback )
	{
		if( totalProdTarget == null )
			return ;
		// All thresholds have been passed, so nothing more is shown.
		if( totalProdTarget.Length <= totalProdLv )
			return ;
		// The level is advanced and saved before the request, so the threshold is used up even if
		// the cooldown skips the ad. The empty callback routes the request through the
		// "admode_inter" check.
		if( totalProd >= totalProdTarget[totalProdLv] )
		{
			// Moves on to the next target, so each target shows one interstitial.
			totalProdLv++;
			PlayerPrefs.SetInt( "total_prod_inter_lv", totalProdLv );
			ShowInterstitial( "total_prod_inter",()=>{
			});
		}
	}
	void Update(){
		if (!ServerManager.instance.isServerInited) {
			return;
		}
		// Runs each frame while the device is offline.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			ServerManager.instance.ServerErrorDialog();
		}
		if( interDeactiveTimer > 0 )
		{
			interDeactiveTimer -= Time.deltaTime;
		}
	}
	void OnApplicationPause( bool pauseStatus ) {
		if (!ServerManager.instance.isServerInited) {
						return;
				}
		// Requests the pause interstitial only on resume, subject to the cooldown.
		if( pauseStatus == false)
		{
			ShowInterstitial("pause_inter");
		}
	}
}
