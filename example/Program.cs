using UnityEngine;
using SylaRiaFramework;
using SylaRiaFramework.UI;

/// <summary>
/// The host's part: loads the game's scene as Unity would, then runs the player loop.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Screen.width = 1080;
		Screen.height = 1920;
		LoadScene();
		Player.Run( 30 );
		Player.Pause( 7200 );
		Player.Run( 10 );
	}

	/// <summary>
	/// One object for each manager. The ad networks come before AdManager, which rotates them once the
	/// server is inited.
	/// </summary>
	public static void LoadScene()
	{
		Application.loadedLevelName = "Main";
		new GameObject( "ServerManager" ).AddComponent<ServerManager>();
		new GameObject( "DialogManager" ).AddComponent<DialogManager>();
		new GameObject( "AD_AdMob" ).AddComponent<AD_AdMob>().admobIndicator = new GameObject( "AdmobIndicator" );
		new GameObject( "AD_AMoAdManager" ).AddComponent<AD_AMoAdManager>().indicator = new GameObject( "AMoAdIndicator" );
		new GameObject( "AD_NoahManager" ).AddComponent<AD_NoahManager>();
		new GameObject( "AdManager" ).AddComponent<AdManager>();
		new GameObject( "AD_IGAWorks" ).AddComponent<AD_IGAWorks>();
		new GameObject( "BackGroundManager" ).AddComponent<BackGroundManager>();
		new GameObject( "CARewardManager" ).AddComponent<CARewardManager>().Obj_BackApp = new GameObject( "BackApp" );
		new GameObject( "ReviewManager" ).AddComponent<ReviewManager>();
		new GameObject( "TapjoyLib" ).AddComponent<TapjoyLib>();
		GameObject camera = new GameObject( "Main Camera" );
		camera.AddComponent<Camera>();
		GameObject header = new GameObject( "Header" );
		header.transform.position = new Vector3( 320, -480, -14 );
		camera.AddComponent<CameraUtility>().followObj = new GameObject[]{ header, null };
	}
}
