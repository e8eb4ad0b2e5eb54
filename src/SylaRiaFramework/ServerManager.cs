using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SylaRiaFramework.UI;

namespace SylaRiaFramework
{
	/// <summary>
	/// Talks to the game's server: the binds at start-up, its time, and the chip reports.
	/// </summary>
	public class ServerManager : SingletonMonoBehaviour<ServerManager>
	{
		public bool isServerInited = false;
		private bool isErrorDialog = false;

		void Start ()
		{
			StartCoroutine( Init() );
		}
		IEnumerator Init()
		{
			// The start-up request goes again every second until the server answers.
			Dictionary<string,string[]> binds = null;
			while( binds == null )
			{
				yield return new WaitForSeconds( 1 );
				binds = GameServer.GetBinds();
			}
			Server.binds = binds;
			yield return StartCoroutine( GetNowTime( (res)=>{} ) );
			isServerInited = true;
		}

		/// <summary>
		/// Keeps the previous server time in App.oldResumeTimer and the new one in App.resumeTimer. A failed
		/// request leaves both and calls back false.
		/// </summary>
		public IEnumerator GetNowTime( System.Action<bool> callback )
		{
			yield return null;
			long now = GameServer.GetTime();
			if( now < 0 )
			{
				callback( false );
				yield break;
			}
			App.oldResumeTimer = App.resumeTimer;
			App.resumeTimer = now;
			callback( true );
		}

		public void ChipAPI( string type, int value, System.Action<bool> callback )
		{
			callback( GameServer.Chip( type, value ) );
		}

		/// <summary>
		/// Shows the dialog unless it is already on screen.
		/// </summary>
		public void ServerErrorDialog()
		{
			if( isErrorDialog )
				return;
			isErrorDialog = true;
			DialogManager.instance.SetLabel( "YES","NO","CLOSE" );
			DialogManager.instance.ShowSubmitDialog( App.GetLang( "server_error_mes" ), (res)=>{
				isErrorDialog = false;
			});
		}
	}
}
