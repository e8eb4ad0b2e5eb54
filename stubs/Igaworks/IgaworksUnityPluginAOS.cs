// Stand-in for the IGAWorks Unity plugin (Android): nothing is sent. It keeps whether a session is open and
// the events sent; a call before InitPlugin is refused.
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static bool inited, sessionOpen;
		public static List<string> events = new List<string>();

		public static void InitPlugin() { inited = true; }

		static bool Send( string call )
		{
			if( !inited ) Debug.LogError( "IGAWorks " + call + " refused before InitPlugin" );
			else events.Add( call );
			return inited;
		}

		public static class Common
		{
			public static void startApplication() { Send( "startApplication" ); }
			public static void startSession() { if( Send( "startSession" ) ) sessionOpen = true; }
			public static void endSession() { if( Send( "endSession" ) ) sessionOpen = false; }
		}

		public static class Adbrix
		{
			public static void firstTimeExperience( string name ) { Send( "firstTimeExperience:" + name ); }
			public static void retention( string name ) { Send( "retention:" + name ); }
		}
	}
}
