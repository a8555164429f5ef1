using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game is static state (the scene, FlowController.Instance, Game, PlayerPrefs): one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Builds the scene the scripts look for on demand, and takes down what a test leaves.
public abstract class SceneTest : IDisposable
{
	private static readonly string[] Keys = { "Stats", "HoursPlayed", "MinutesPlayed", "SecondsPlayed",
		"NumHeroesRecruited", "NumHeroDeaths", "NumQuestsCompleted", "NumTreasuresFound", "NumMonstersKilled",
		"LastSave", "LastSaveSlot", "Volume", "MusicVolume", "SoundVolume", "MovementSpeed", "CharacterKilled" };

	private GameObject m_root; 	// the FlowController's object, null until Scene is called

	protected SceneTest()
	{
		File.Delete( "hoblcfg" );
	}

	// a FlowController beside the analytics component, as the main menu's scene holds them
	protected FlowController Scene()
	{
		m_root = new GameObject( "FlowController" );
		m_root.AddComponent<GoogleAnalytics>().AppVersion = "9.9";
		return m_root.AddComponent<FlowController>();
	}

	protected static void Run( float seconds )
	{
		for ( int i = 0; i < seconds * 10; i ++ )
			Engine.RunFrame( 0.1f );
	}

	protected static Character NewHero( string name )
	{
		Character hero = new Character( ClassManager.Instance.Classes[0] ); // Warrior
		hero.Name = name;
		hero.UpdateStats();
		hero.Heal();
		return hero;
	}

	public void Dispose()
	{
		if ( m_root != null )
			UnityEngine.Object.Destroy( m_root );
		File.Delete( "hoblcfg" );
		foreach ( string key in Keys )
			PlayerPrefs.DeleteKey( key );
		AudioListener.volume = 1;
		FlowController.MusicVolume = 1;
		FlowController.SoundVolume = 1;
		FlowController.MovementSpeed = 1;
		MessageLog.Messages.Clear();
		Game.Inventory.Clear();
		Game.SetMode( GameMode.MainMenu );
	}
}
