using UnityEngine;
using SylaRiaFramework;
using SylaRiaFramework.UI;

/// <summary>
/// Asks for a review once the app has been resumed as often as the bind "review" says (index 0); YES opens
/// its store address (index 1).
/// </summary>
public class ReviewManager : SingletonMonoBehaviour<ReviewManager>
{
	public void CheckPoint_Pause()
	{
		int cnt = PlayerPrefs.GetInt( "review_cnt" ) + 1;
		PlayerPrefs.SetInt( "review_cnt", cnt );
		if( Server.GetBind( "review", 0 ) != cnt.ToString() )
			return;
		DialogManager.instance.SetLabel( "YES","NO","CLOSE" );
		DialogManager.instance.ShowSubmitDialog( App.GetLang( "review_mes" ), (res)=>{
			if( res == true )
				Application.OpenURL( Server.GetBind( "review", 1 ) );
		});
	}
}
