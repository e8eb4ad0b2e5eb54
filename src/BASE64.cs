/*
 * Converts between strings and Base64 of their UTF-8 bytes, and stores text files in that encoded
 * form. WriteAllText encodes before writing and ReadAllText decodes after reading, so the pair
 * round-trips. A missing file reads back as an empty string.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;

public static class Base64{
	private static readonly Encoding encoding = Encoding.UTF8;
	
	public static string Encode(string s){
		return Convert.ToBase64String( encoding.GetBytes( s ) );
	}
	
	public static string DecodeToString(string s){
		return encoding.GetString( Convert.FromBase64String( s ) );
	}
	
	public static string Encode(byte[] bytes){
		return Convert.ToBase64String( bytes );
	}
	
	public static byte[] DecodeToByte(string s){
		return Convert.FromBase64String( s );
	}
	
	public static void WriteAllText( string path , string s ){
		if( File.Exists( path ) == true )
			Debug.Log( "Updata " + path );
		File.WriteAllText( path , Encode( s ) );
	}
	
	public static string ReadAllText( string path )
	{
		if( File.Exists( path ) == false )
		{
			Debug.Log( "Not Found " + path );
			return string.Empty;
		}
		// Content that is not valid Base64 makes Convert.FromBase64String throw FormatException.
		return DecodeToString( File.ReadAllText( path ) );
	}
}
