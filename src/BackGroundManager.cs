/*
 * Once the "Start" scene is left, gathers localized notification texts. On pause it schedules a
 * repeating local notification. On resume it cancels that notification and, after a successful
 * server time fetch, grants production for the time away. It also runs the review and point
 * checks.
 */
using UnityEngine;
using System.Collections;
using SylaRiaFramework;
using SylaRiaFramework.UI;
using System.Text;



public class BackGroundManager : MonoBehaviour
{
	private bool isInit;
	
	private int intervalCalc;
	
	private double backgroundSpeed = 0;
	
	private static int notifyCnt = 0;
	
	public bool isCalced = false;
	/// <summary>
	/// Static so the resume handler cancels the same id the pause handler scheduled.
	/// </summary>
	static int rndNotifyID;
	
	private string param = string.Empty;
	void Start ()
	{
		
		isInit = false;
		StartCoroutine( Init() );
	}
	IEnumerator Init()
	{
		while( Application.loadedLevelName == "Start" )
		{
			yield return new WaitForSeconds(0.1f);
		}
		DontDestroyOnLoad( this.gameObject );
		int i = 0;
		
		StringBuilder sb = new StringBuilder();
		string[] mes = new string[]{ "mes_statusbar_","mes_title_","mes_subtitle_" };
		for( int j=0;j<mes.Length;j++)
		{
			i = 0;
			// Reads suffixes 0, 1, 2… until a key is empty, appending "key:text," for each.
			while( App.GetLang( mes[j] + i ) != string.Empty )
			{
				sb.Append( mes[j] + i + ":" + App.GetLang( mes[j] + i ) + "," );
				i++;
			}
		}
		param = sb.ToString();
		isInit = true;
		
	}
	
	
	
	void OnApplicationPause( bool pauseStatus ) {
		
		// Pauses before Init finishes are ignored.
		if( isInit == false )
			return;
		long timerStart = 0;
		long.TryParse( App.GetLang("notification_start_time"),out timerStart );
		
		long timerRepeat = 0;
		long.TryParse( App.GetLang("repeating_interval"),out timerRepeat );
		if(pauseStatus == true){
			
			rndNotifyID = Random.Range(0,65535);
			
			Color32 color = new Color32(255,68,68,255);
			Debug.Log( "Send LocalNotification:"+rndNotifyID );
			LocalNotification.SendRepeatingNotification(rndNotifyID, timerStart,timerRepeat ,App.GetLang("mes_title_0"),App.GetLang("mes_subtitle_0"), color, true, true, true, string.Empty );
			
		}else{
			LocalNotification.CancelNotification(rndNotifyID);
			
			
			
			// Offline reward and the checks run only when the time fetch succeeds.
			StartCoroutine( ServerManager.instance.GetNowTime( (res)=>{
				if( res == true )			
				{
					OnBackGroundCalc();
					
					ReviewManager.instance.CheckPoint_Pause();
		
					TapjoyLib.instance.GetTapPoints();
				}
				
				
			}));
			
			
		}
		
	}

	private void OnBackGroundCalc( )
	{
		// No earlier resume time is recorded, so there is nothing to reward.
		if( App.oldResumeTimer <= 0 )
			return ;
		if( App.oldResumeTimer > 0 )
		{
			long timerStart = 0;
			long.TryParse( App.GetLang("notification_start_time"),out timerStart );
			
			long timerRepeat = 0;
			long.TryParse( App.GetLang("repeating_interval"),out timerRepeat );
			Debug.Log( "now:" + App.resumeTimer + "/old:" + App.oldResumeTimer +"/notifyStart:" + timerStart + "/repeat:" + timerRepeat);
			if( Mathf.Abs( App.resumeTimer-App.oldResumeTimer ) >= timerStart )
			{
				// Elapsed 7200 with repeat 3600: 7200/3600 − 1 = 1, so the reward is 2× enemy gold
				// for the current floor. Elapsed below one repeat is floored to 1×.
				long rate =  ( (long)Mathf.Abs( App.resumeTimer-App.oldResumeTimer ) / timerRepeat)-1;
				if( rate < 0 )
				{
					rate = 0;
				}
				double getProd = Calc.GetEnemyGold( App.floor ) * ( rate+1 );
				if( getProd > 0 ){
					App.AddProd( getProd );
					DialogManager.instance.SetLabel( "YES","NO","CLOSE" );
					DialogManager.instance.ShowSubmitDialog( string.Format( App.GetLang("get_prod_mes") ,App.doubleRep( getProd,10,0 )), (res)=>{
							
					});
				}
			}
		}
	}
}
