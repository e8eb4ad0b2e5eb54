// Stand-in for the Tapjoy SDK: a point balance that the offer wall credits (the host sets points), read and
// spent.
using UnityEngine;

public static class Tapjoy
{
	public static int points;

	public static int GetTapPoints() { return points; }
	public static void SpendTapPoints( int amount )
	{
		points -= amount;
		Debug.Log( "Tapjoy spent " + amount + " points, " + points + " left" );
	}
}
