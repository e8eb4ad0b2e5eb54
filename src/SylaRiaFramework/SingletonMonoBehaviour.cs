using UnityEngine;

namespace SylaRiaFramework
{
	/// <summary>
	/// The first instance is kept across scene loads under instance; later copies destroy themselves in
	/// Awake, before their Start runs.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
	{
		public static T instance = null;

		protected void Awake()
		{
			if( instance == null )
			{
				instance = (T)this;
				DontDestroyOnLoad( this.gameObject );
			}
			else
				Destroy( this.gameObject );
		}
	}
}
