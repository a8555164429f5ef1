/*
 * Runs the game as one MonoBehaviour that lasts across scene loads. Awake keeps the first instance
 * and destroys later ones, loads the cross-session wizard statistics from an XML file, restores
 * the volume and speed settings from PlayerPrefs and starts a playlist coroutine. Music uses two
 * audio sources that take turns: ChangeSong starts the idle source at zero volume and FadeMusic
 * cross-fades to it. The PlayList coroutine polls once a second and picks a new song when the
 * current one ends, but not while a fade is running. StartGame either loads a save slot or
 * generates a new world from WorldSettings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FlowController : MonoBehaviour
{	
	public static float SoundVolume = 1;
	private static float m_musicVolume = 1;
	public static float MovementSpeed = 1;

	public AnimatedTextureAtlas WorldTextures;
	public Camera MainMenuCamera;
	public Camera AdventureCamera;
	public Camera TownCamera;
	public Camera WorldCamera;
	public GameWorldSettings WorldSettings;
	public bool LoadGame;
	public int SaveSlot = -1;
	public UniverseData Universe;

	private AudioSource[] m_audioSources;
	private int m_currentSource = -1;
	private int m_nextSource = -1;
	private bool m_fading;
	private List<AudioClip> m_songs;
	private int m_lastSong = -1;


	public static FlowController Instance { get; private set; }

	public static float MusicVolume
	{
		get
		{
			return m_musicVolume;
		}
		set
		{
			m_musicVolume = value;
			// Pushes the new volume to the playing source at once; before any song has started
			// only the stored value changes.
			if ( null != Instance && Instance.m_currentSource != -1 )
			{
				Instance.m_audioSources[Instance.m_currentSource].volume = m_musicVolume;
			}
		}
	}
	
	private void Awake()
	{
		if (null != Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			Instance = this;

			LoadUniverseData(); 

			m_audioSources = new AudioSource[2];
			m_audioSources[0] = gameObject.AddComponent<AudioSource>();
			m_audioSources[1] = gameObject.AddComponent<AudioSource>();
			m_currentSource = -1;
			WorldSettings = new GameWorldSettings();
			// A new random world seed each launch, used when a new game is generated.
			WorldSettings.Id = MyRandom.Range(0, int.MaxValue);
			WorldSettings.WorldSize = GameWorldSize.Small;
			
			DontDestroyOnLoad(gameObject);
			
			// A stored "Volume" sets the master listener volume and resets music and sound to 1;
			// the separate keys below then override them if present.
			if (PlayerPrefs.HasKey("Volume"))
	        {
	            AudioListener.volume = PlayerPrefs.GetFloat("Volume");
				SoundVolume = 1; // set volume to default
				MusicVolume = 1;
	        }
			
			if (PlayerPrefs.HasKey("MusicVolume"))
	        {
	            MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
	        }
			
			if (PlayerPrefs.HasKey("SoundVolume"))
	        {
	            SoundVolume = PlayerPrefs.GetFloat("SoundVolume");
	        }
			
			if (PlayerPrefs.HasKey("MovementSpeed"))
			{
				MovementSpeed = PlayerPrefs.GetFloat("MovementSpeed");
			}
			
			StartCoroutine( "PlayList" );
			
		} // if
	} // Awake()

		
	private void Start()
	{
		// Update the version number for display in the main menu
		GameObject version = GameObject.Find("Text Version");
		if (null != version)
		{
			version.GetComponent<TextMesh>().text = "Version " + 
				GetComponent<GoogleAnalytics>().AppVersion;
		}

		GoogleAnalytics.LogEvent("launch");

		// make sure the world object sprite sheet is loaded
		WorldObjectType.BindToTileset( WorldTextures );
	}
	
	private void Update()
	{
		if ( Game.CurrentMode != GameMode.MainMenu )
		{
			// Game time advances only outside the main menu.
			Game.TimeElapsed( Time.deltaTime );
		}
	}

    public static List<StatsDB> WizardStats
    {
        get { return FlowController.Instance.Universe.WizardStats; }
    }

	public void SaveUniverseData()
	{		
		// Written to a relative path, which resolves against the process working directory.
		string fileName = "hoblcfg";
		try
		{
			using( System.IO.MemoryStream ms = new System.IO.MemoryStream() )
			{
				// Serialized into memory first, then decoded as UTF-8 and written as text; any
				// failure is logged and not rethrown.
				XMLSerializer.SerializeObject( ms, Universe );
				using( System.IO.StreamWriter sw = new System.IO.StreamWriter( fileName ) )
				{
					byte[] bytes = ms.ToArray();
					string data = System.Text.Encoding.UTF8.GetString(bytes);
					sw.Write( data );
					sw.Flush();
					sw.Close();
				}
			}
		}
		catch( System.Exception e )
		{
			Debug.LogException( e );
		}
	}
	
	public void LoadUniverseData()
	{
        string fileName = "hoblcfg";
		try
		{
			// With no file yet, counting starts from a fresh set of wizard statistics.
			if( !System.IO.File.Exists( fileName ) )
			{
				Universe = new UniverseData();
				Universe.Create();
				return;
			}			

			using( System.IO.StreamReader sr = new System.IO.StreamReader( fileName ) )
			{
				string data = sr.ReadToEnd();
				Universe = XMLSerializer.DeserializeObject<UniverseData>( data );
			}
		}
		catch( System.Exception e )
		{
			Debug.LogException( e );
			Universe = new UniverseData(); // an unreadable file starts the counts afresh
			Universe.Create();
		}
	}   
		
	
	public class UniverseData
	{
        public List<StatsDB> WizardStats = new List<StatsDB>();
		
		/// <summary>
		/// Adds one StatsDB per wizard returned by WizardType.GetWizards, in that order.
		/// </summary>
		public void Create()
		{			
			WizardStats = new List<StatsDB>();
			foreach( WizardType wt in WizardType.GetWizards() )
			{
				WizardStats.Add( new StatsDB() );	
			}
		}		
	}
	
	
	
	
	private void ChooseNextSong()
	{
		int song = 0;
		do
		{
			// Picks an index from the current clock, e.g. millisecond 537 gives 53 % 4 = 1 with
			// four songs; with more than one song it repeats until the index differs from the last
			// song.
			song = ((System.DateTime.Now.Millisecond/10)%m_songs.Count);
		} while ( m_songs.Count > 1 && m_lastSong == song );
		Debug.Log( "Changing Song: " + m_lastSong + " to " + song );
		m_lastSong = song;		
		ChangeSong( m_songs[song] );
		
	}
	
	public void PlayMusic( AudioClip music )
	{
		m_songs = new List<AudioClip>();
		m_songs.Add( music );
		// Resetting the last song lets any index be chosen, including the one just played.
		m_lastSong = -1;
		ChooseNextSong();
	}
	
	public void PlayMusic( AudioClip[] music )
	{
		m_songs = new List<AudioClip>(music);
		m_lastSong = -1;
		ChooseNextSong();
	}


	
	
	private void ChangeSong( AudioClip music )
	{		
		Debug.Log( "Play Clip " + music );
		Debug.Log( "CUR " + m_currentSource + " NXT " + m_nextSource );
		
		// -1 means no fade is pending, so the idle source is picked; during a fade the incoming
		// source is reused and its clip replaced.
		if ( m_nextSource == -1 ) // this happens when the current song is stopped
		{
			if ( m_currentSource != -1 )
				m_nextSource = ( m_currentSource + 1 ) % 2; // swap sources
			else
				m_nextSource = 0;	
		}
				
		Debug.Log( "CUR " + m_currentSource + " NXT " + m_nextSource );

		
		// setup and start next song
		m_audioSources[m_nextSource].clip = music;
		// Not looping, so the clip ends and PlayList can detect that and move on.
		m_audioSources[m_nextSource].loop = false;
		m_audioSources[m_nextSource].volume = 0;
		m_audioSources[m_nextSource].Play();
   		
		// fade between sources
		StartCoroutine( "FadeMusic", 5.0f );
	}
	
	
	public bool IsMusicPlaying()
	{

		if ( m_currentSource == -1 )
			return false;

		return m_audioSources[m_currentSource].isPlaying;
	}
	
	public AudioClip CurrentSong()
	{
		if ( m_currentSource == -1 )
			return null;
		
		return m_audioSources[m_currentSource].clip;
	}
	

	
	
	private IEnumerator PlayList()
	{
		
		// No song change is checked for the first 15 seconds.
		yield return new WaitForSeconds( 15.0f ); // delay so we don't play straight away
		while( true )
		{				
			yield return new WaitForSeconds( 1 );
			
			// A finished song is only replaced when no fade is running, so a silent incoming
			// source is not mistaken for a finished one.
			if ( !m_fading && m_currentSource != -1 
					&& !m_audioSources[m_currentSource].isPlaying ) // if the current source is finished
			{
				Debug.Log( "SONG " + m_currentSource + " DONE" );
				
			ChooseNextSong();
			}
		} // while( true )
	} // PlayList()
	
	
	private IEnumerator FadeMusic( float fadeRate ) // cross-fade from the current source to the next one
	{	
		Debug.Log( "FADING MUSIC" );
		float timer = 0;
		m_fading = true;
		while ( timer < 1.0f )
		{
			// Advances by the last frame's time scaled by the rate every 0.1 s, e.g. at 60 fps
			// each step adds about 0.083, so the fade takes about 12 steps.
			timer = Mathf.Clamp01( timer + ( Time.deltaTime * fadeRate ) );
			if ( m_currentSource != -1 )
				m_audioSources[m_currentSource].volume = ( 1 - timer ) * MusicVolume;
			m_audioSources[m_nextSource].volume = ( timer ) * MusicVolume;
			
			yield return new WaitForSeconds( 0.1f );
		}
		
		// swap the sources
		m_currentSource = m_nextSource;
		// Setting the next source to -1 lets ChangeSong pick the other source next time.
		m_nextSource = -1; // until the next song is started
		
		m_fading = false;
		Debug.Log( "FADING DONE" );
		StopCoroutine( "FadeMusic" );
	}
	
	[ContextMenu("Erase Save Games")]
	public void EraseSaveGames()
	{
		// Removes only these two keys; the saved game data itself is left alone.
		PlayerPrefs.DeleteKey( "LastSave" );
		PlayerPrefs.DeleteKey( "LastSaveSlot" );
	}
	
	[ContextMenu("Default Settings")]
	public void DefaultSettings()
	{
		// Resets only the movement speed.
		MovementSpeed = 1;
		PlayerPrefs.SetFloat( "MovementSpeed", MovementSpeed );
	}
	
	public void StartGame()
	{
		if ( LoadGame == true )
		{
			SaveLoadXml.LoadGame(SaveSlot); 
		}
		else
		{			
			Game.NewGame();
			
			Game.World.Generate( WorldSettings, WorldTextures );
			Game.SetMode(GameMode.World);
		}
		
		// Logs whether the game was loaded or new, together with the world generation id.
		GoogleAnalytics.LogEvent("game", LoadGame?"load":"new",
                Game.World.GenerationSettings.Id.ToString());
    }

	public static Coroutine RunCoroutine( IEnumerator routine )
	{
		// Lets code outside MonoBehaviours run coroutines on the singleton, so Instance must
		// already exist.
		return Instance.StartCoroutine( routine );
	}

} // class FlowController
