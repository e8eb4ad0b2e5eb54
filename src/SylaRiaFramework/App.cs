using UnityEngine;
using System.Collections.Generic;

namespace SylaRiaFramework
{
	/// <summary>
	/// The game's shared state, and its texts in the user's language from Resources/Lang.
	/// </summary>
	public static class App
	{
		public static string sceneName = "HomeScene";
		public static int floor = 1;
		public static double prod = 0;
		// Server times in seconds: the latest and the one before it.
		public static long resumeTimer = 0;
		public static long oldResumeTimer = 0;

		private static Dictionary<string,string> lang;

		/// <summary>
		/// string.Empty when the key is missing.
		/// </summary>
		public static string GetLang( string key )
		{
			if( lang == null )
			{
				lang = new Dictionary<string,string>();
				foreach( string line in Resources.Load<TextAsset>( "Lang/" + User.language ).text.Split( '\n' ) )
				{
					string[] pair = line.TrimEnd( '\r' ).Split( '\t' );
					if( pair.Length == 2 )
						lang[pair[0]] = pair[1];
				}
			}
			string text;
			return lang.TryGetValue( key, out text ) ? text : string.Empty;
		}

		public static void AddProd( double value )
		{
			prod += value;
		}

		/// <summary>
		/// Up to digits digits the value is written out with decimals places, above in exponent form.
		/// </summary>
		public static string doubleRep( double value, int digits, int decimals )
		{
			if( value < System.Math.Pow( 10, digits ) )
				return value.ToString( "F" + decimals );
			return value.ToString( "E" + decimals );
		}
	}

	public static class User
	{
		// The device's language as Unity names it; any other than Japanese counts as English.
		public static string language
		{
			get { return Application.systemLanguage == SystemLanguage.Japanese ? "Japanese" : "English"; }
		}
	}

	public static class Calc
	{
		/// <summary>
		/// The bind enemy_gold holds the first floor's gold and its growth per floor.
		/// </summary>
		public static double GetEnemyGold( int floor )
		{
			double gold, growth;
			double.TryParse( Server.GetBind( "enemy_gold", 0 ), out gold );
			double.TryParse( Server.GetBind( "enemy_gold", 1 ), out growth );
			return gold * System.Math.Pow( growth, floor - 1 );
		}
	}
}
