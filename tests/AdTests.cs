/*
 * Drives the example scene to check how AdManager spreads banners and interstitials over the ad
 * networks, and how AdMob, AMoAd and the production counters react. Tests use the SceneTest
 * helpers. Only sets one network's weight bind to 1 and all the others to 0. Start plays 11 s, and
 * Output collects what was printed. Binds written before Start go to GameServer.binds, and those
 * written after it go to Server.binds. Between interstitial requests the tests play 1.1 s so the
 * next request is not caught by the 1 s cooldown.
 */
using UnityEngine;
using SylaRiaFramework;
using Xunit;

public class AdTests : SceneTest
{
	/// <summary>
	/// Noah appears only among the banner networks. An Only call over one of these arrays therefore
	/// forces a single network for that slot.
	/// </summary>
	static readonly string[] banners = { "admob", "amoad", "amoad_webview", "noah", "chartboost" };
	static readonly string[] inters = { "admob", "amoad", "amoad_webview", "chartboost" };

	[Theory]
	[InlineData( "1", true )]
	[InlineData( "0", false )]
	public void StartUpBringsTheBindsToTheAdNetworksAndTheStartInterstitial( string isStart, bool shown )
	{
		// Set before Start so that start-up reads it. "1" leads to the AdMob start interstitial
		// being printed, and "0" leads to no start interstitial.
		GameServer.binds["is_start_interstitial"] = new string[]{ isStart };
		string output = Output( Start );
		Assert.Equal( "admob-banner", AD_AdMob.ins.bannerID );
		Assert.Equal( "amoad-banner", AD_AMoAdManager.ins.bannerSID );
		Assert.Equal( shown, output.Contains( "AdMob interstitial shown: admob-start" ) );
	}

	[Fact]
	public void BannerRotatesByWeightEverySwitchingPeriod()
	{
		// Before Start only AdMob has weight, so the first banner shown is AdMob's.
		Only( GameServer.binds, "banner_rate_en", "admob", banners );
		Start();
		Assert.True( AD_AdMob.bannerView.isShown );
		// After the weights move to Noah, 5 s of play is enough for the rotation to switch the
		// banner to Noah and hide AdMob's.
		Only( Server.binds, "banner_rate_en", "noah", banners );
		Player.Run( 5 );
		Assert.True( Noah.isBannerShown );
		Assert.False( AD_AdMob.bannerView.isShown );
	}

	[Fact]
	public void EachBannerSliceShowsItsNetworkAloneAndPausingHidesThemAll()
	{
		Start();
		Only( Server.binds, "banner_rate_en", "amoad", banners );
		AdManager.ins.ShowBanner();
		Assert.Contains( "amoad-banner", AMoAdUnityPlugin.shown );
		Assert.False( AD_AdMob.bannerView.isShown );
		Only( Server.binds, "banner_rate_en", "amoad_webview", banners );
		// The amoad_webview slice loads banner.html from the app root in a WebView and takes the
		// plain AMoAd banner down.
		Assert.Contains( "WebView loads http://localhost/app/banner.html", Output( AdManager.ins.ShowBanner ) );
		Assert.DoesNotContain( "amoad-banner", AMoAdUnityPlugin.shown );
		Only( Server.binds, "banner_rate_en", "noah", banners );
		// Moving from the WebView slice to Noah hides the WebView.
		Assert.Contains( "WebView hidden", Output( AdManager.ins.ShowBanner ) );
		Assert.True( Noah.isBannerShown );
		Only( Server.binds, "banner_rate_en", "chartboost", banners );
		AdManager.ins.ShowBanner();
		Assert.False( Noah.isBannerShown );
		Only( Server.binds, "banner_rate_en", "admob", banners );
		AdManager.ins.ShowBanner();
		Assert.True( AD_AdMob.bannerView.isShown );
		// While paused, ShowBanner hides the AdMob banner instead of showing it, and after
		// ResumeShowingBanner it shows it again.
		AdManager.ins.PauseShowingBanner();
		AdManager.ins.ShowBanner();
		Assert.False( AD_AdMob.bannerView.isShown );
		AdManager.ins.ResumeShowingBanner();
		AdManager.ins.ShowBanner();
		Assert.True( AD_AdMob.bannerView.isShown );
	}

	[Fact]
	public void EachInterstitialSliceCallsItsNetwork()
	{
		Start();
		Only( Server.binds, "inter_rate_en_tap", "amoad", inters );
		AdManager.ins.ShowInterstitial( "tap_inter" );
		Assert.Contains( "amoad-tap", AMoAdUnityPlugin.shown );
		Player.Run( 1.1f );
		Only( Server.binds, "inter_rate_en_tap", "amoad_webview", inters );
		Assert.Contains( "WebView loads http://localhost/app/tap.html", Output( () => AdManager.ins.ShowInterstitial( "tap_inter" ) ) );
		Player.Run( 1.1f );
		Only( Server.binds, "inter_rate_en_tap", "chartboost", inters );
		bool called = false;
		// The Chartboost slice runs the callback at once and leaves AdMob's interstitial unshown.
		AdManager.ins.ShowInterstitial( "tap_inter", () => called = true );
		Assert.True( called );
		Assert.False( AD_AdMob.ins.isInterstitialShow );
		Player.Run( 1.1f );
		Only( Server.binds, "inter_rate_en_tap", "admob", inters );
		AdManager.ins.ShowInterstitial( "tap_inter" );
		Assert.True( AD_AdMob.ins.isInterstitialShow );
	}

	[Fact]
	public void CallbackWaitsForTheAdUnlessInCooldownOrAdsAreOffAndUnknownTypesAreRefused()
	{
		Start();
		int calls = 0;
		// For pause_inter the callback waits for HideInterstitial, and a second Hide does not run
		// it again, so calls ends at 1.
		AdManager.ins.ShowInterstitial( "pause_inter", () => calls++ );
		Assert.Equal( 0, calls );
		AdManager.ins.HideInterstitial();
		AdManager.ins.HideInterstitial();
		Assert.Equal( 1, calls );
		// Within the 1 s cooldown the callback runs at once, and a request without one is dropped.
		AdManager.ins.ShowInterstitial( "tap_inter", () => calls++ );
		Assert.Equal( 2, calls );
		AdManager.ins.HideInterstitial();
		Assert.Equal( 2, calls );
		AdManager.ins.ShowInterstitial( "tap_inter" );
		// The dropped request left interstitial_type at its earlier value.
		Assert.Equal( "pause_inter", AdManager.ins.interstitial_type );
		Player.Run( 1.1f );
		// The message drops the "_inter" ending, so "bogus_inter" is reported as "bogus".
		Assert.Contains( "Not Found InterstitialType : bogus", Output( () => AdManager.ins.ShowInterstitial( "bogus_inter" ) ) );
		AdManager.ins.ShowInterstitial( "autoprod_inter" );
		Assert.Equal( "autoprod_inter", AdManager.ins.interstitial_type );
		Player.Run( 1.1f );
		// With admode_inter at "0" the callback runs at once instead of waiting for an ad.
		Server.binds["admode_inter"] = new string[]{ "0" };
		bool called = false;
		AdManager.ins.ShowInterstitial( "pause_inter", () => called = true );
		Assert.True( called );
	}

	[Fact]
	public void AdMobShowsALoadedInterstitialFrozenUntilClosedThenReloadsItButNotTheStartOne()
	{
		Start();
		AD_AdMob.ins.HideBanner();
		Assert.False( AD_AdMob.bannerView.isShown );
		AD_AdMob.ins.ShowBanner();
		Assert.True( AD_AdMob.bannerView.isShown );
		// The start interstitial shown during start-up is not requested again.
		Assert.False( AD_AdMob.interstitial["start_inter"].IsLoaded() );
		AdManager.ins.ShowInterstitial( "autoprod_inter" );
		// The ad appears on the next frame and sets Time.timeScale to 0. Two frames later it has
		// closed, time runs again and autoprod_inter is loaded once more.
		Assert.Contains( "AdMob interstitial shown: admob-autoprod", Output( () => Player.Run( Player.frameTime ) ) );
		Assert.Equal( 0, Time.timeScale );
		Player.Run( 2 * Player.frameTime );
		Assert.Equal( 1, Time.timeScale );
		Assert.True( AD_AdMob.interstitial["autoprod_inter"].IsLoaded() );
	}

	[Fact]
	public void AdMobGivesUpAnUnloadedInterstitialAtTheTimeoutUnfreezesAndRequestsItAgain()
	{
		GameServer.binds["admob_autoprod_inter"] = new string[]{ "" };
		Start();
		// The network answers from now on, but the ad that failed is not loaded.
		AD_AdMob.ins.interstitialID["autoprod_inter"] = "admob-autoprod";
		AdManager.ins.ShowInterstitial( "autoprod_inter" );
		Player.Run( Player.frameTime );
		// While AdMob waits for an ad that is not loaded, time stays frozen and admobIndicator is
		// shown. 3.5 s is past the timeout, so time resumes, the indicator hides and no
		// interstitial is shown.
		Assert.Equal( 0, Time.timeScale );
		Assert.True( AD_AdMob.ins.admobIndicator.activeSelf );
		Player.Run( 3.5f );
		Assert.Equal( 1, Time.timeScale );
		Assert.False( AD_AdMob.ins.admobIndicator.activeSelf );
		Assert.False( AD_AdMob.ins.isInterstitialShow );
		// The given-up ad was requested again, so the next show has it.
		Player.Run( 1.1f );
		AdManager.ins.ShowInterstitial( "autoprod_inter" );
		Assert.Contains( "AdMob interstitial shown: admob-autoprod", Output( () => Player.Run( Player.frameTime ) ) );
	}

	[Fact]
	public void AMoAdRegistersItsSidsShowsAndClosesThemAndItsWebViewsLoadAppRootFiles()
	{
		Start();
		// Start-up registers the AMoAd SIDs, total_prod among them.
		Assert.Contains( "amoad-total_prod", AMoAdUnityPlugin.registered );
		AD_AMoAdManager.ins.ShowBanner();
		Assert.Contains( "amoad-banner", AMoAdUnityPlugin.shown );
		AD_AMoAdManager.ins.HideBanner();
		Assert.DoesNotContain( "amoad-banner", AMoAdUnityPlugin.shown );
		// AMoAd picks its SID from AdManager.interstitial_type, so the type is set directly:
		// trans_inter maps to amoad-trans.
		AdManager.ins.interstitial_type = "trans_inter";
		AD_AMoAdManager.ins.ShowInterstitial();
		Assert.Contains( "amoad-trans", AMoAdUnityPlugin.shown );
		AD_AMoAdManager.ins.HideInterstitial();
		Assert.Empty( AMoAdUnityPlugin.shown );
		Assert.Contains( "WebView loads " + Server.APP_ROOT + "/banner.html", Output( AD_AMoAdManager.ins.ShowWebviewBanner ) );
		// The WebView file is also named from the type: floor_inter loads floor.html under
		// Server.APP_ROOT and turns the indicator on.
		AdManager.ins.interstitial_type = "floor_inter";
		Assert.Contains( "WebView loads " + Server.APP_ROOT + "/floor.html", Output( AD_AMoAdManager.ins.ShowWebviewInterstitial ) );
		Assert.True( AD_AMoAdManager.ins.indicator.activeSelf );
	}

	[Fact]
	public void AutoProdShowsAnInterstitialAtItsRangesCountAndSavesTheCount()
	{
		Start();
		// The value 2 falls in the first range. The first two calls only raise autoprod_cnt_0 to
		// 2. The third reaches the range's count, shows autoprod_inter and resets the counter to
		// 0. No other range's key is written.
		AdManager.ins.ShowAutoProdInter( 2 );
		AdManager.ins.ShowAutoProdInter( 2 );
		Assert.Equal( 2, PlayerPrefs.GetInt( "autoprod_cnt_0" ) );
		Assert.False( AD_AdMob.ins.isInterstitialShow );
		AdManager.ins.ShowAutoProdInter( 2 );
		Assert.True( AD_AdMob.ins.isInterstitialShow );
		Assert.Equal( "autoprod_inter", AdManager.ins.interstitial_type );
		Assert.Equal( 0, PlayerPrefs.GetInt( "autoprod_cnt_0" ) );
		Assert.False( PlayerPrefs.HasKey( "autoprod_cnt_1" ) );
	}

	[Fact]
	public void AutoProdRangesKeepTheirPlaceAfterAnEmptyEntryAndCountsResumeFromPrefs()
	{
		// "1-5||6-10" has an empty entry at index 1, so 6-10 stays at index 2 and pairs with count
		// 2 in "3||2". autoprod_cnt_2 starts at 1, so a value of 7 brings it to 2 and shows the
		// ad, and autoprod_cnt_0 is never created.
		GameServer.binds["autoprod_interstitial_range"] = new string[]{ "1-5||6-10" };
		GameServer.binds["autoprod_interstitial_cnt"] = new string[]{ "3||2" };
		PlayerPrefs.SetInt( "autoprod_cnt_2", 1 );
		Start();
		AdManager.ins.ShowAutoProdInter( 7 );
		Assert.True( AD_AdMob.ins.isInterstitialShow );
		Assert.False( PlayerPrefs.HasKey( "autoprod_cnt_0" ) );
	}

	[Fact]
	public void TotalProdShowsOncePerTargetInOrderAndSavesTheLevel()
	{
		Start();
		// 500 is below the first target and 2000 reaches it, which saves level 1. A second 2000 is
		// then below the next target, and 200000 reaches it, which saves level 2.
		AdManager.ins.ShowTotalProdInter( 500, null );
		Assert.False( AD_AdMob.ins.isInterstitialShow );
		AdManager.ins.ShowTotalProdInter( 2000, null );
		Assert.True( AD_AdMob.ins.isInterstitialShow );
		Assert.Equal( 1, PlayerPrefs.GetInt( "total_prod_inter_lv" ) );
		AdManager.ins.HideInterstitial();
		// Hiding and waiting past the cooldown means the following 2000 is refused only because of
		// the saved level.
		Player.Run( 1.1f );
		AdManager.ins.ShowTotalProdInter( 2000, null );
		Assert.False( AD_AdMob.ins.isInterstitialShow );
		AdManager.ins.ShowTotalProdInter( 200000, null );
		Assert.True( AD_AdMob.ins.isInterstitialShow );
		Assert.Equal( 2, PlayerPrefs.GetInt( "total_prod_inter_lv" ) );
	}

	[Fact]
	public void ComingBackShowsThePauseInterstitial()
	{
		Start();
		// Being away 60 s and then playing 0.1 s shows AdMob's pause interstitial.
		Assert.Contains( "AdMob interstitial shown: admob-pause", Output( () => { Player.Pause( 60 ); Player.Run( 0.1f ); } ) );
	}
}
