using UnityEngine;

namespace SylaRiaFramework.UI
{
	/// <summary>
	/// The submit dialog. One is on screen at a time: a new one takes the place of the last. Its buttons
	/// call OnYes and OnNo.
	/// </summary>
	public class DialogManager : SingletonMonoBehaviour<DialogManager>
	{
		public bool isShow = false;
		public string message = string.Empty;
		private string[] labels = new string[]{ "YES","NO","CLOSE" };
		private System.Action<bool> callback;

		public void SetLabel( string yes, string no, string close )
		{
			labels = new string[]{ yes, no, close };
		}
		public void ShowSubmitDialog( string message, System.Action<bool> callback )
		{
			this.message = message;
			this.callback = callback;
			isShow = true;
			Debug.Log( "Dialog: " + message + " [" + string.Join( "/", labels ) + "]" );
		}
		public void OnYes()
		{
			Answer( true );
		}
		public void OnNo()
		{
			Answer( false );
		}
		void Answer( bool res )
		{
			isShow = false;
			callback( res );
		}
	}
}
