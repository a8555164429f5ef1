// The Unity engine stand-in: Unity does not run here, so this plain replacement holds only the
// engine members the game's scripts call, and the frame loop the host runs them with
// (Engine.RunFrame). It draws nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed; // set by Destroy

		public static void Destroy( Object obj )
		{
			GameObject gameObject = obj as GameObject;
			if ( gameObject != null )
			{
				GameObject.m_scene.Remove( gameObject );
				foreach ( Component component in gameObject.m_components )
					component.m_destroyed = true;
			}
			obj.m_destroyed = true;
		}

		// There are no scenes to load, so every object already outlives them.
		public static void DontDestroyOnLoad( Object obj )
		{
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==( Object a, Object b )
		{
			return ReferenceEquals( Live( a ), Live( b ) );
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		public override bool Equals( object other )
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		private static Object Live( Object obj )
		{
			return ReferenceEquals( obj, null ) || obj.m_destroyed ? null : obj;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> m_scene = new List<GameObject>(); // every live object
		internal List<Component> m_components = new List<Component>(); // in the order added

		public GameObject( string name )
		{
			this.name = name;
			m_scene.Add( this );
		}

		public static GameObject Find( string name )
		{
			return m_scene.Find( ( o ) => { return o.name == name; } );
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.name = name;
			component.gameObject = this;
			m_components.Add( component );
			Engine.Call( component, "Awake" );
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return m_components.Find( ( c ) => { return c is T; } ) as T;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_started; // Start has been called

		public Coroutine StartCoroutine( string methodName )
		{
			return StartCoroutine( methodName, null );
		}

		public Coroutine StartCoroutine( string methodName, object value )
		{
			MethodInfo method = GetType().GetMethod( methodName, Engine.Members );
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return Start( new Coroutine( this, methodName, (IEnumerator)method.Invoke( this, args ) ) );
		}

		public Coroutine StartCoroutine( IEnumerator routine )
		{
			return Start( new Coroutine( this, null, routine ) );
		}

		public void StopCoroutine( string methodName )
		{
			foreach ( Coroutine coroutine in Engine.m_coroutines )
				if ( coroutine.m_owner == this && coroutine.m_name == methodName )
					coroutine.m_done = true;
		}

		// As in Unity, a new coroutine runs to its first yield at once.
		private Coroutine Start( Coroutine coroutine )
		{
			Engine.m_coroutines.Add( coroutine );
			coroutine.Step();
			return coroutine;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner; // the behaviour that started it
		internal string m_name; // the method's name, null when started from an IEnumerator
		internal bool m_done; // finished or stopped
		private IEnumerator m_routine; // the coroutine's body
		private float m_resumeTime; // the engine time it goes on at
		private int m_frame = -1; // the frame it last ran in

		internal Coroutine( MonoBehaviour owner, string name, IEnumerator routine )
		{
			m_owner = owner;
			m_name = name;
			m_routine = routine;
		}

		internal bool Due { get { return !m_done && m_frame != Engine.m_frameCount && Time.time >= m_resumeTime; } }

		// runs the body to its next yield: null waits a frame, WaitForSeconds waits engine time
		internal void Step()
		{
			m_frame = Engine.m_frameCount;
			if ( !m_routine.MoveNext() )
			{
				m_done = true;
				return;
			}
			WaitForSeconds wait = m_routine.Current as WaitForSeconds;
			m_resumeTime = Time.time + ( wait == null ? 0 : wait.m_seconds );
		}
	}

	public class WaitForSeconds
	{
		internal float m_seconds; // how long to wait

		public WaitForSeconds( float seconds )
		{
			m_seconds = seconds;
		}
	}

	// The engine's own part: the frame loop the host runs.
	public static class Engine
	{
		internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<Coroutine> m_coroutines = new List<Coroutine>(); // the running coroutines
		internal static int m_frameCount; // frames run so far

		// Start once for each new behaviour, Update on each live one, then the coroutines; then
		// Time advances by the frame's length.
		public static void RunFrame( float seconds )
		{
			Time.deltaTime = seconds;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach ( GameObject obj in GameObject.m_scene )
				foreach ( Component component in obj.m_components )
					if ( component is MonoBehaviour )
						behaviours.Add( (MonoBehaviour)component );
			foreach ( MonoBehaviour behaviour in behaviours )
				if ( !behaviour.m_started && !behaviour.m_destroyed )
				{
					behaviour.m_started = true;
					Call( behaviour, "Start" );
				}
			foreach ( MonoBehaviour behaviour in behaviours )
				if ( !behaviour.m_destroyed )
					Call( behaviour, "Update" );
			foreach ( Coroutine coroutine in m_coroutines.ToArray() )
				if ( !coroutine.m_owner.m_destroyed && coroutine.Due )
					coroutine.Step();
			m_coroutines.RemoveAll( ( c ) => { return c.m_done || c.m_owner.m_destroyed; } );
			Time.time += seconds;
			m_frameCount ++;
		}

		// Awake, Start and Update are private in the scripts: found by reflection, as Unity does.
		internal static void Call( Component component, string method )
		{
			MethodInfo info = component.GetType().GetMethod( method, Members, Type.EmptyTypes );
			if ( info != null )
				info.Invoke( component, BindingFlags.DoNotWrapExceptions, null, null, null );
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip( string name, float length )
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		private float m_playTime = -1; // the engine time Play was called at, -1 before

		public void Play()
		{
			m_playTime = Time.time;
		}

		public bool isPlaying
		{
			get { return m_playTime >= 0 && clip != null && ( loop || Time.time < m_playTime + clip.length ); }
		}
	}

	public static class AudioListener
	{
		public static float volume = 1; // the master volume
	}

	public class Camera : Component
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset( string text )
		{
			this.text = text;
		}
	}

	public static class Resources
	{
		// the text file Resources/<path>.* beside the program, null when there is none
		public static Object Load( string path )
		{
			string folder = Path.Combine( AppContext.BaseDirectory, "Resources" );
			string[] files = Directory.Exists( folder ) ? Directory.GetFiles( folder, path + ".*" ) : new string[0];
			if ( files.Length == 0 )
				return null;
			TextAsset asset = new TextAsset( File.ReadAllText( files[0] ) );
			asset.name = path;
			return asset;
		}

		// Nothing is held beside the asset itself, which the collector frees.
		public static void UnloadAsset( Object asset )
		{
		}
	}

	// Held in memory, read at first use from the file PlayerPrefs in the working folder if there
	// is one, and written there by Save (the host calls it before it ends).
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs"; // one "key<tab>i|f<tab>value" line a key
		private static Dictionary<string, object> m_values; // null until first use

		private static Dictionary<string, object> Values
		{
			get
			{
				if ( m_values == null )
				{
					m_values = new Dictionary<string, object>();
					if ( File.Exists( FileName ) )
						foreach ( string line in File.ReadAllLines( FileName ) )
						{
							string[] parts = line.Split( '\t' );
							if ( parts[1] == "f" )
								m_values[parts[0]] = float.Parse( parts[2], CultureInfo.InvariantCulture );
							else
								m_values[parts[0]] = int.Parse( parts[2], CultureInfo.InvariantCulture );
						}
				}
				return m_values;
			}
		}

		public static bool HasKey( string key )
		{
			return Values.ContainsKey( key );
		}

		public static int GetInt( string key )
		{
			object value;
			return Values.TryGetValue( key, out value ) && value is int ? (int)value : 0;
		}

		public static float GetFloat( string key )
		{
			object value;
			return Values.TryGetValue( key, out value ) && value is float ? (float)value : 0;
		}

		public static void SetInt( string key, int value )
		{
			Values[key] = value;
		}

		public static void SetFloat( string key, float value )
		{
			Values[key] = value;
		}

		public static void DeleteKey( string key )
		{
			Values.Remove( key );
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach ( KeyValuePair<string, object> pair in Values )
				lines.Add( pair.Key + "\t" + ( pair.Value is float ? "f" : "i" ) + "\t"
					+ Convert.ToString( pair.Value, CultureInfo.InvariantCulture ) );
			File.WriteAllLines( FileName, lines );
		}
	}

	public static class Mathf
	{
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		public static float Clamp01( float value ) { return value < 0 ? 0 : ( value > 1 ? 1 : value ); }
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}

		public static void LogException( Exception exception )
		{
			Console.WriteLine( exception );
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b, float a )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color( 1, 0, 0, 1 ); } }
		public static Color yellow { get { return new Color( 1, 0.92f, 0.016f, 1 ); } }
		public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
	}

	[AttributeUsage( AttributeTargets.Method )]
	public class ContextMenuAttribute : Attribute
	{
		public string menuItem; // the entry's text in the editor's menu

		public ContextMenuAttribute( string itemName )
		{
			menuItem = itemName;
		}
	}
}
