// Stand-in for the device's local notification plugin: keeps the scheduled notifications by id.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public static Dictionary<int,string> scheduled = new Dictionary<int,string>();

	/// <summary>
	/// Only recorded here: nothing fires, and the style arguments are ignored.
	/// </summary>
	public static void SendRepeatingNotification( int id, long delay, long interval, string title, string message,
		Color32 color, bool sound, bool vibrate, bool lights, string bigIcon )
	{
		scheduled[id] = title + ": " + message;
		Debug.Log( "Notification " + id + " scheduled in " + delay + " s, every " + interval + " s: " + scheduled[id] );
	}
	public static void CancelNotification( int id )
	{
		if( scheduled.Remove( id ) ) Debug.Log( "Notification " + id + " cancelled" );
	}
}
