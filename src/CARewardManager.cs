/*
 * Single persistent instance that opens a reward offer page in a web view and reports to ChipAPI.
 * The page address carries the device id and a hex SHA-1 of that id plus the API key. Closing the
 * page, or resuming the app, triggers a ChipAPI call.
 */
using UnityEngine;
using System.Collections;
using SylaRiaFramework;

public class CARewardManager : MonoBehaviour
{
	public static CARewardManager instance = null;
	private WebViewObject webview;
	public GameObject Obj_BackApp;

	void Start()
	{
		if (instance != null) {
						Destroy(gameObject);
						return;
				}

		instance = this;
		DontDestroyOnLoad(gameObject);
		Obj_BackApp.SetActive(false);
	}

	public void OnOpen()
	{
		// The flag is set on every call, before the single-view check.
		PlayerPrefs.SetInt("car",1);
		// Only one web view is open at a time.
		if (webview != null ) return;
		string protocol = "https://";
		string domain = "car.mobadme.jp";
		string path = "/spg/spnew/";
		string ads_id = Server.GetBind("careward_mediaid",0);
		string media_id = "YOUR_CA_REWARD_MEDIA_ID";
		string api_key = Server.GetBind("careward_api_key",0);
		string uniqueId = SystemInfo.deviceUniqueIdentifier;
		System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
		System.Text.UTF8Encoding objUTF8 = new System.Text.UTF8Encoding();
		byte[] sha1Bytes = sha1.ComputeHash(objUTF8.GetBytes(uniqueId + api_key));
		System.Text.StringBuilder crypt = new System.Text.StringBuilder();
		for (int i = 0; i < sha1Bytes.Length; i++)
		{
			// Two lowercase hex digits per byte, giving 40 characters for SHA-1.
			crypt.Append(string.Format("{0,0:x2}", sha1Bytes[i]));
		}
		string sha1str = crypt.ToString();

		Obj_BackApp.SetActive(true);
		webview = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		DontDestroyOnLoad(webview);
		webview.Init((string msg) => {
		}, false);
		
		webview.SetVisibility(true);
		// Leaves the top 80 pixels uncovered while Obj_BackApp is shown.
		webview.SetMargins(0,80,0,0);
		webview.LoadURL(protocol + domain + path + media_id + "/" + ads_id + "/index.php?user_id=" + uniqueId + "&crypt=" + sha1str ,"ca");
	}
	public void OnClose()
	{
		ServerManager.instance.ChipAPI( "car" ,0,(res)=>{
				});
		Obj_BackApp.SetActive(false);
		// In Unity, a destroyed component compares equal to null, so the next OnOpen passes its
		// check.
		Destroy( webview.gameObject );
	}
	void OnApplicationPause( bool pauseStatus ) {
		if( pauseStatus )
		{
			Obj_BackApp.SetActive(false);
			if( webview != null )
				Destroy( webview.gameObject );

		}else
		{
			StartCoroutine( LateConnectChip() );
		}
	}
	IEnumerator LateConnectChip()
	{
		yield return new WaitForSeconds(1);
		ServerManager.instance.ChipAPI( "car" ,0,(res)=>{
			});
	}
}
