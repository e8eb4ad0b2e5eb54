/*
 * Plays the scene through server reachability, time away, the IGAWorks SDK and the offer wall, and
 * checks the results in dialogs, gold, chips and printed output. CameraTests reload the scene at
 * other screen sizes to check the letterbox and the camera moves between scenes. Base64Tests do
 * not load the scene and only check text, bytes and files.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using SylaRiaFramework;
using SylaRiaFramework.UI;
using IgaworksUnityAOS;
using DraraVo;
using DraraVo.Common;
using Xunit;

public class GameTests : SceneTest
{
	[Fact]
	public void OfflineShowsTheServerErrorDialogOnceWhileItIsOnScreen()
	{
		Start();
		Application.internetReachability = NetworkReachability.NotReachable;
		// Splitting on the message gives two parts when it was printed exactly once during 1 s
		// offline.
		Assert.Equal( 2, Output( () => Player.Run( 1 ) ).Split( "Could not reach the server" ).Length );
		// After No the dialog is back on the next frame, because the server still cannot be
		// reached.
		DialogManager.instance.OnNo();
		Player.Run( Player.frameTime );
		Assert.True( DialogManager.instance.isShow );
	}

	[Fact]
	public void ServerStartUpRetriesUntilTheServerAnswers()
	{
		// Start is not called, so the game is offline from its first frame. 3 s of retries leave
		// the server uninitialised, and 1.1 s after reconnecting a retry succeeds.
		Application.internetReachability = NetworkReachability.NotReachable;
		Player.Run( 3 );
		Assert.False( ServerManager.instance.isServerInited );
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Player.Run( 1.1f );
		Assert.True( ServerManager.instance.isServerInited );
	}

	[Fact]
	public void IgaWorksOpensASessionPerForegroundHandlesItsAdsAndCleansUpOnDestroy()
	{
		// Without Start, 0.1 s is enough to open the session, record the first-time event and
		// print the banner and native-ad callbacks.
		string output = Output( () => Player.Run( 0.1f ) );
		Assert.True( IgaworksUnityPluginAOS.sessionOpen );
		Assert.Contains( "firstTimeExperience:FirstTimeExperience", IgaworksUnityPluginAOS.events );
		Assert.Contains( "OnBannerAdReceiveSuccess event received.", output );
		Assert.Contains( "DraraVo native ad impression", output );
		output = Output( () => Player.Pause( 60 ) );
		Assert.Contains( "endSession", IgaworksUnityPluginAOS.events );
		Assert.True( IgaworksUnityPluginAOS.sessionOpen );
		// A second scene's copy is destroyed at once and leaves the SDK running.
		new GameObject( "AD_IGAWorks" ).AddComponent<AD_IGAWorks>();
		// The second copy has gone, and DraraVo stays initialised until the first instance's
		// object is destroyed.
		Assert.True( DraraVoPlugin.inited );
		UnityEngine.Object.Destroy( AD_IGAWorks.instance.gameObject );
		Assert.False( DraraVoPlugin.inited );
		ErrorResult error = null;
		// After that, a new banner reports failure with errorCode 1 on the next frame.
		new DraraVo.Banner.Banner( "spot", DraraVo.Banner.Banner.GRAVITY_TOP ).OnBannerAdReceiveFailed += ( sender, e ) => error = e;
		Player.Run( Player.frameTime );
		Assert.Equal( 1, error.errorCode );
	}

	[Fact]
	public void TwoHoursAwayGiveGoldForWholeIntervalsAndTheReviewAndTapjoyCheckpoints()
	{
		Start();
		Tapjoy.points = 7;
		// The notification scheduled on pause is cancelled on return. 7200 s away gives 200 gold,
		// moves the 7 Tapjoy points into the tapjoy chip, and opens the review dialog, whose Yes
		// opens the store URL.
		string output = Output( () => { Player.Pause( 7200 ); Player.Run( 0.1f ); } );
		Assert.Matches( @"Notification (\d+) scheduled[\s\S]*Notification \1 cancelled", output );
		Assert.Empty( LocalNotification.scheduled );
		Assert.Equal( 200, App.prod );
		Assert.Contains( "You got 200 gold while you were away!", output );
		Assert.Equal( 0, Tapjoy.points );
		Assert.Equal( 7, GameServer.chips["tapjoy"] );
		Assert.Equal( App.GetLang( "review_mes" ), DialogManager.instance.message );
		Assert.Contains( "OpenURL: http://localhost/store", Output( DialogManager.instance.OnYes ) );
	}

	[Fact]
	public void NoGoldUnderTheNotificationStartOrWhenTheServerCannotBeReached()
	{
		Start();
		// 600 s away gives no gold, and 7200 s away while offline gives none either. Across both
		// returns review_cnt ends at 1.
		Player.Pause( 600 );
		Player.Run( 0.1f );
		Assert.Equal( 0, App.prod );
		Application.internetReachability = NetworkReachability.NotReachable;
		Player.Pause( 7200 );
		Player.Run( 0.1f );
		Assert.Equal( 0, App.prod );
		Assert.Equal( 1, PlayerPrefs.GetInt( "review_cnt" ) );
	}

	[Fact]
	public void OfferWallOpensWithTheHashedIdAndReportsOnCloseAndAfterResume()
	{
		Start();
		string id = SystemInfo.deviceUniqueIdentifier;
		// crypt is the lowercase hex SHA-1 of the UTF-8 device ID followed by "apikey".
		string crypt = Convert.ToHexString( SHA1.HashData( Encoding.UTF8.GetBytes( id + "apikey" ) ) ).ToLowerInvariant();
		Assert.Contains( "/1001/index.php?user_id=" + id + "&crypt=" + crypt, Output( CARewardManager.instance.OnOpen ) );
		GameObject back = CARewardManager.instance.Obj_BackApp;
		Assert.True( back.activeSelf );
		// Closing hides the back button and reports a "car" chip. Reopening loads the WebView
		// again.
		CARewardManager.instance.OnClose();
		Assert.False( back.activeSelf );
		Assert.True( GameServer.chips.ContainsKey( "car" ) );
		Assert.Contains( "WebView loads", Output( CARewardManager.instance.OnOpen ) );
		GameServer.chips.Clear();
		Player.Pause( 60 );
		Assert.False( back.activeSelf );
		// After the return the report is not sent by 0.5 s but has been sent by 1.5 s.
		Player.Run( 0.5f );
		Assert.False( GameServer.chips.ContainsKey( "car" ) );
		Player.Run( 1 );
		Assert.True( GameServer.chips.ContainsKey( "car" ) );
	}
}

public class CameraTests : SceneTest
{
	[Theory]
	[InlineData( 720, 1600, 0, 0.1006, 1, 0.7988, 1.125 )]
	[InlineData( 768, 1024, 0.1244, 0, 0.7512, 1, 0.9014 )]
	public void LetterboxKeepsTheDesignAspectWithBarsOnTheLongSide( int width, int height, double x, double y, double w, double h, double scale )
	{
		// The base constructor already loaded the scene at 1080x1920, so it is reset and reloaded
		// at the new size.
		Player.Reset();
		Screen.width = width;
		Screen.height = height;
		Program.LoadScene();
		Rect rect = Camera.main.rect;
		// The first case is taller than the design aspect, so bars go top and bottom: y = (1 -
		// 0.7988) / 2 = 0.1006. The second is wider, so x = (1 - 0.7512) / 2 = 0.1244.
		Assert.Equal( x, rect.x, 3 );
		Assert.Equal( y, rect.y, 3 );
		Assert.Equal( w, rect.width, 3 );
		Assert.Equal( h, rect.height, 3 );
		Assert.Equal( scale, CameraUtility.resolutionScale, 3 );
	}

	[Fact]
	public void SceneTransMovesTheCameraAndItsFollowersAndBackTransReturns()
	{
		Player.Run( Player.frameTime );
		// The header follows the camera and keeps a z of -14 against the camera's -15.
		GameObject header = CameraUtility.instance.followObj[0];
		CameraUtility.instance.SceneTrans( "ShopScene" );
		Assert.Equal( new Vector3( 1620, -2508, -15 ), Camera.main.transform.position );
		Assert.Equal( new Vector3( 1620, -2508, -14 ), header.transform.position );
		CameraUtility.instance.BackTrans();
		Assert.Equal( "HomeScene", App.sceneName );
		Assert.Equal( new Vector3( 320, -568, -15 ), Camera.main.transform.position );
	}
}

public class Base64Tests
{
	[Fact]
	public void TextAndBytesRoundTripAndFilesHoldTheBase64Text()
	{
		// Multi-byte UTF-8 characters and the bytes 0, 255 and 128 both have to survive a round
		// trip.
		string text = "ゴールド 100 €";
		Assert.Equal( text, Base64.DecodeToString( Base64.Encode( text ) ) );
		byte[] bytes = { 0, 255, 128 };
		Assert.Equal( bytes, Base64.DecodeToByte( Base64.Encode( bytes ) ) );
		string path = Path.GetTempFileName();
		Base64.WriteAllText( path, text );
		// The file holds the Base64 text, not the raw text.
		Assert.Equal( Base64.Encode( text ), File.ReadAllText( path ) );
		Assert.Equal( text, Base64.ReadAllText( path ) );
		File.Delete( path );
	}

	[Fact]
	public void AMissingFileReadsEmptyAndOneNotInBase64Throws()
	{
		string path = Path.GetTempFileName();
		File.WriteAllText( path, "not base64!" );
		// Content that is not Base64 throws FormatException, while a missing file reads as empty.
		Assert.Throws<FormatException>( () => Base64.ReadAllText( path ) );
		File.Delete( path );
		Assert.Equal( string.Empty, Base64.ReadAllText( path ) );
	}
}
