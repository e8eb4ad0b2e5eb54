using System.Collections.Generic;

namespace SylaRiaFramework
{
	/// <summary>
	/// The server settings ("binds") that ServerManager brought: a list of values under each key.
	/// </summary>
	public static class Server
	{
		// The app server's root: the web view ad pages are files under it.
		public static string APP_ROOT = "http://localhost/app";

		public static Dictionary<string,string[]> binds;

		/// <summary>
		/// string.Empty when the key or the index is missing.
		/// </summary>
		public static string GetBind( string key, int index )
		{
			string[] values;
			if( binds == null || binds.TryGetValue( key, out values ) == false || index >= values.Length )
				return string.Empty;
			return values[index];
		}
	}
}
