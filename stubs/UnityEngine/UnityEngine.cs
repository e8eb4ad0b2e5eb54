// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, and a small
// player loop on a simulated clock with a fixed frame step, so a run of minutes or a two-hour pause takes no
// real time. Player is the host's part, called by the example and the tests alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Like Unity's, a destroyed object compares equal to null.
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }

		public static void Destroy( Object obj )
		{
			if( obj == null ) return;
			obj.destroyed = true;
			if( obj is GameObject go )
				foreach( Component c in go.components )
				{
					c.destroyed = true;
					Player.Send( c, "OnDestroy" );
				}
		}
		// No other level is ever loaded here, so every object already stays.
		public static void DontDestroyOnLoad( Object obj ) { }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform = new Transform();
		public bool activeSelf = true;

		public GameObject( string name ) { this.name = name; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add( c );
			if( c is MonoBehaviour b ) Player.Add( b );
			return c;
		}
		public T GetComponent<T>() where T : Component
		{
			foreach( Component c in components )
				if( c is T t ) return t;
			return null;
		}
		public void SetActive( bool value ) { activeSelf = value; }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform { public Vector3 position; }

	public class Camera : Component
	{
		public static Camera main;
		public Rect rect = new Rect( 0, 0, 1, 1 );
		public Camera() { if( main == null ) main = this; }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public Coroutine StartCoroutine( IEnumerator routine ) { return Player.StartCoroutine( this, routine ); }
		public static void print( object message ) { Debug.Log( message ); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal float resumeAt;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		// Reads what the game ships under Resources/, embedded in its assembly.
		public static T Load<T>( string path ) where T : Object
		{
			Stream stream = typeof( Resources ).Assembly.GetManifestResourceStream( "Resources/" + path );
			if( stream == null ) return null;
			using( StreamReader reader = new StreamReader( stream ) )
				return new TextAsset{ name = path, text = reader.ReadToEnd() } as T;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32( byte r, byte g, byte b, byte a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Debug
	{
		// Each line starts with the seconds since start-up.
		public static void Log( object message ) { Console.WriteLine( "[{0,7:F1}] {1}", Time.realtimeSinceStartup, message ); }
		public static void LogError( object message ) { Log( "Error: " + message ); }
	}

	public static class Mathf
	{
		public static int Min( int a, int b ) { return Math.Min( a, b ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static float Range( float min, float max ) { return min + (float)random.NextDouble() * ( max - min ); }
		public static int Range( int min, int max ) { return random.Next( min, max ); }
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, Japanese }

	// The fields are the device's state, set by the host.
	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName = string.Empty;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static void OpenURL( string url ) { Debug.Log( "OpenURL: " + url ); }
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = Guid.NewGuid().ToString( "N" );
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string,int> prefs = new Dictionary<string,int>();
		public static bool HasKey( string key ) { return prefs.ContainsKey( key ); }
		public static int GetInt( string key ) { int value; prefs.TryGetValue( key, out value ); return value; }
		public static void SetInt( string key, int value ) { prefs[key] = value; }
	}

	/// <summary>
	/// The host: the player loop. Each frame runs Start for new behaviours, the plugins' answers, Update, then
	/// the coroutines that are due, as Unity orders them.
	/// </summary>
	public static class Player
	{
		public const float frameTime = 1f / 30;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Action> answers = new List<Action>();

		public static void Run( float seconds )
		{
			for( int i = (int)Math.Round( seconds / frameTime ); i > 0; i-- )
				Frame();
		}

		// The app goes to the background for that long, then comes back.
		public static void Pause( float seconds )
		{
			foreach( MonoBehaviour b in Live() ) Send( b, "OnApplicationPause", true );
			Time.realtimeSinceStartup += seconds;
			foreach( MonoBehaviour b in Live() ) Send( b, "OnApplicationPause", false );
		}

		// A native plugin's answer, delivered on the next frame.
		public static void Later( Action answer ) { answers.Add( answer ); }

		// A fresh start: no objects, no saved prefs, the clock at zero, online.
		public static void Reset()
		{
			foreach( MonoBehaviour b in Live() ) Object.Destroy( b.gameObject );
			behaviours.Clear();
			coroutines.Clear();
			answers.Clear();
			PlayerPrefs.prefs.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		static void Frame()
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameTime;
			foreach( MonoBehaviour b in Live() )
				if( !b.started ) { b.started = true; Send( b, "Start" ); }
			List<Action> due = answers;
			answers = new List<Action>();
			foreach( Action answer in due ) answer();
			foreach( MonoBehaviour b in Live() )
				if( b.started ) Send( b, "Update" );
			foreach( Coroutine c in coroutines.ToArray() )
				if( !c.done && ( c.waitFor == null || c.waitFor.done ) && Time.time >= c.resumeAt ) Step( c );
			coroutines.RemoveAll( c => c.done );
		}

		static MonoBehaviour[] Live()
		{
			behaviours.RemoveAll( b => b == null );
			return behaviours.ToArray();
		}

		internal static void Add( MonoBehaviour b )
		{
			behaviours.Add( b );
			Send( b, "Awake" );
		}

		internal static void Send( Component c, string message, params object[] args )
		{
			MethodInfo m = c.GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( m != null ) m.Invoke( c, BindingFlags.DoNotWrapExceptions, null, args, null );
		}

		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine )
		{
			Coroutine c = new Coroutine{ owner = owner, routine = routine };
			coroutines.Add( c );
			Step( c );
			return c;
		}

		// Runs a coroutine to its next yield; it stops with its behaviour.
		static void Step( Coroutine c )
		{
			if( c.owner == null || !c.routine.MoveNext() ) { c.done = true; return; }
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			c.waitFor = c.routine.Current as Coroutine;
		}
	}
}
