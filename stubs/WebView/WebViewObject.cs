// Stand-in for the web view plugin: a MonoBehaviour that keeps its URL, margins and visibility. No page is
// fetched.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public int[] margins;
	public bool visibility;

	// No page runs here, so nothing calls back.
	public void Init( Action<string> callback, bool transparent ) { }
	public void SetMargins( int left, int top, int right, int bottom ) { margins = new int[]{ left, top, right, bottom }; }
	public void SetVisibility( bool visibility )
	{
		if( visibility != this.visibility ) Debug.Log( "WebView " + ( visibility ? "shown" : "hidden" ) );
		this.visibility = visibility;
	}
	public void LoadURL( string url, string param )
	{
		this.url = url;
		Debug.Log( "WebView loads " + url );
	}
}
