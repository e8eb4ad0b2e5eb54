using UnityEngine;
using SylaRiaFramework;

/// <summary>
/// Turns the Tapjoy point balance into chips on the game's server.
/// </summary>
public class TapjoyLib : SingletonMonoBehaviour<TapjoyLib>
{
	// Points are spent once the server has taken them, so none are lost offline.
	public void GetTapPoints()
	{
		int points = Tapjoy.GetTapPoints();
		if( points <= 0 )
			return;
		ServerManager.instance.ChipAPI( "tapjoy", points, (res)=>{
			if( res == true )
				Tapjoy.SpendTapPoints( points );
		});
	}
}
