using UnityEngine;
using SylaRiaFramework;

/// <summary>
/// Singleton that shows and hides the Noah banner.
/// </summary>
public class AD_NoahManager : SingletonMonoBehaviour<AD_NoahManager> {

	public void ShowBanner()
	{
		Noah.ShowBanner();
	}

	public void HideBanner()
	{
		Noah.HideBanner();
	}
}
