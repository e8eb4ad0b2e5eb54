using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SylaRiaFramework;
using IgaworksUnityAOS;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test starts from the example's scene, with the engine, the server, the stand-ins and the game's
/// statics as a new process has them.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Player.Reset();
		GameServer.Reset();
		App.sceneName = "HomeScene";
		App.prod = 0;
		App.resumeTimer = App.oldResumeTimer = 0;
		AMoAdUnityPlugin.registered.Clear();
		AMoAdUnityPlugin.shown.Clear();
		Noah.isBannerShown = false;
		LocalNotification.scheduled.Clear();
		IgaworksUnityPluginAOS.events.Clear();
		Tapjoy.points = 0;
		Screen.width = 1080;
		Screen.height = 1920;
		Program.LoadScene();
	}

	// Past the server's start-up and AdMob's requests, one a second for each interstitial type, and its start interstitial.
	protected static void Start()
	{
		Player.Run( 11 );
	}

	// Leaves weight only to that network among these, e.g. Only( binds, "banner_rate_en", "noah", ... ).
	protected static void Only( Dictionary<string,string[]> binds, string prefix, string network, params string[] networks )
	{
		foreach( string n in networks )
			binds[prefix + "_" + n] = new string[]{ n == network ? "1" : "0" };
	}

	// What the game printed while it ran.
	protected static string Output( Action run )
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut( output );
		try { run(); }
		finally { Console.SetOut( console ); }
		return output.ToString();
	}
}
