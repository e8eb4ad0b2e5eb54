// Stand-in for the game's server: answers the server settings ("binds") from binds.tsv beside this file, its
// time from the engine stand-in's clock, and chip reports, of which it keeps a total per type. Every request
// fails while the device is offline. Reset is the host's: a fresh server, as the example starts it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameServer
{
	public static Dictionary<string,string[]> binds;
	public static Dictionary<string,int> chips;
	static readonly long startTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	static GameServer() { Reset(); }

	public static void Reset()
	{
		binds = new Dictionary<string,string[]>();
		using( StreamReader reader = new StreamReader( typeof( GameServer ).Assembly.GetManifestResourceStream( "binds.tsv" ) ) )
			foreach( string line in reader.ReadToEnd().Split( '\n' ) )
			{
				string[] values = line.TrimEnd( '\r' ).Split( '\t' );
				if( values.Length > 1 ) binds[values[0]] = values[1..];
			}
		chips = new Dictionary<string,int>();
	}

	static bool Answers( string request )
	{
		bool online = Application.internetReachability != NetworkReachability.NotReachable;
		Debug.Log( "GameServer " + request + ( online ? string.Empty : ": failed, offline" ) );
		return online;
	}

	public static Dictionary<string,string[]> GetBinds()
	{
		return Answers( "binds" ) ? new Dictionary<string,string[]>( binds ) : null;
	}

	// Seconds since 1970.
	public static long GetTime()
	{
		return Answers( "time" ) ? startTime + (long)Time.realtimeSinceStartup : -1;
	}

	public static bool Chip( string type, int value )
	{
		if( !Answers( "chip " + type + " " + value ) ) return false;
		int total;
		chips.TryGetValue( type, out total );
		chips[type] = total + value;
		return true;
	}
}
