/*
 * Tests the FlowController's startup, music, game start and save loading, plus GameStats
 * persistence in PlayerPrefs. Each test builds its scene through SceneTest, which deletes the
 * settings file and the PlayerPrefs keys afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
	[Fact]
	public void AwakeReadsUniverseDataAndSettingsAndStartShowsTheVersion()
	{
		// The settings are written before Scene, so the components read them when they wake.
		PlayerPrefs.SetFloat( "Volume", 0.5f );
		PlayerPrefs.SetFloat( "MusicVolume", 0.25f );
		PlayerPrefs.SetFloat( "SoundVolume", 0.75f );
		PlayerPrefs.SetFloat( "MovementSpeed", 2 );
		GameObject version = new GameObject( "Text Version" );
		version.AddComponent<TextMesh>();
		FlowController flow = Scene();
		// One 0.1 s frame is enough for Start to write the version text from the analytics
		// component's AppVersion.
		Run( 0.1f );
		string text = version.GetComponent<TextMesh>().text;
		UnityEngine.Object.Destroy( version );
		Assert.Equal( "Version 9.9", text );
		Assert.Equal( new float[] { 0.5f, 0.25f, 0.75f, 2 }, new float[] { AudioListener.volume,
			FlowController.MusicVolume, FlowController.SoundVolume, FlowController.MovementSpeed } );

		// There is one stats entry per wizard type.
		Assert.Equal( WizardType.GetWizards().Count, FlowController.WizardStats.Count );
		FlowController.WizardStats[1].AdjustValue( "MonsterKilled", 3 );
		flow.SaveUniverseData();
		// Clearing Universe makes LoadUniverseData read the file that SaveUniverseData just wrote.
		flow.Universe = null;
		flow.LoadUniverseData();
		Assert.Equal( 3, FlowController.WizardStats[1].AdjustValue( "MonsterKilled", 0 ) );

		// An unreadable settings file resets the wizard stats to zero.
		File.WriteAllText( "hoblcfg", "unreadable" );
		flow.LoadUniverseData();
		Assert.Equal( 0, FlowController.WizardStats[1].AdjustValue( "MonsterKilled", 0 ) );
	}

	[Fact]
	public void PlayMusicCrossFadesAndThePlaylistMovesOn()
	{
		FlowController flow = Scene();
		AudioClip[] songs = { new AudioClip( "A", 20 ), new AudioClip( "B", 20 ) };
		flow.PlayMusic( songs );
		Run( 1 );
		AudioClip first = flow.CurrentSong();
		Assert.Contains( first, songs );
		Assert.True( flow.IsMusicPlaying() );
		FlowController.MusicVolume = 0.5f;
		// Changing MusicVolume takes effect at once on the source that is playing.
		Assert.Equal( 0.5f, flow.GetComponent<AudioSource>().volume ); // the first song's source
		Run( 25 ); // the song ends at 20 s; the playlist looks each second after 15 s
		Assert.NotSame( first, flow.CurrentSong() );
		Assert.True( flow.IsMusicPlaying() );
	}

	[Fact]
	public void StartGameMakesANewWorldAndCountsPlayTime()
	{
		FlowController flow = Scene();
		flow.StartGame();
		Assert.Equal( GameMode.World, Game.CurrentMode );
		Assert.Same( flow.WorldSettings, Game.World.GenerationSettings );
		GameWorld again = new GameWorld();
		again.Generate( flow.WorldSettings, null );
		// Generating from the same settings gives the same tiles.
		Assert.Equal( again.Tiles, Game.World.Tiles );

		double played = Game.Stats.TimePlayed;
		Run( 1 );
		// Play time grows only in World mode; the comparison allows 3 decimal places of rounding.
		Assert.Equal( played + 1, Game.Stats.TimePlayed, 3 );
		Game.SetMode( GameMode.MainMenu );
		Run( 1 );
		Assert.Equal( played + 1, Game.Stats.TimePlayed, 3 );
	}

	[Fact]
	public void LoadGameRestoresTheSavedGame()
	{
		FlowController flow = Scene();
		flow.StartGame();
		Item torch = new Item();
		torch.Name = "Torch";
		EquippableItem sword = new EquippableItem();
		sword.State.Attack = 3;
		Game.Inventory.AddRange( new Item[] { torch, sword } );
		SaveLoadXml.SaveGame( 7 );
		GameWorld saved = Game.World;
		Assert.Equal( new int[] { 1, 7 }, new int[] { PlayerPrefs.GetInt( "LastSave" ), PlayerPrefs.GetInt( "LastSaveSlot" ) } );

		// A different Id gives a different world, so the later load can show it restores the saved
		// one.
		flow.WorldSettings = new GameWorldSettings();
		flow.WorldSettings.Id = saved.GenerationSettings.Id + 1;
		flow.StartGame();
		flow.LoadGame = true;
		flow.SaveSlot = 7;
		flow.StartGame();
		// The save file is deleted before the asserts, so a failed assert does not leave it
		// behind.
		File.Delete( "SaveGame7.xml" );
		Assert.Equal( GameMode.World, Game.CurrentMode );
		Assert.Equal( saved.GenerationSettings.Id, Game.World.GenerationSettings.Id );
		Assert.Equal( saved.Tiles, Game.World.Tiles );
		Assert.Equal( "Torch", Game.Inventory[0].Name );
		Assert.Equal( 3, Assert.IsType<EquippableItem>( Game.Inventory[1] ).State.Attack );

		flow.EraseSaveGames();
		Assert.False( PlayerPrefs.HasKey( "LastSave" ) || PlayerPrefs.HasKey( "LastSaveSlot" ) );
		FlowController.MovementSpeed = 3;
		flow.DefaultSettings();
		// DefaultSettings writes the default MovementSpeed of 1 back to PlayerPrefs.
		Assert.Equal( 1, PlayerPrefs.GetFloat( "MovementSpeed" ) );
	}

	[Fact]
	public void GameStatsWriteThenRead()
	{
		GameStats stats = new GameStats();
		stats.TimePlayed = 3725;
		stats.MonstersKilled = 4;
		stats.Write();
		// 3725 s is stored as 1 h 2 min 5 s.
		Assert.Equal( new int[] { 1, 2, 5 }, new int[] { PlayerPrefs.GetInt( "HoursPlayed" ),
			PlayerPrefs.GetInt( "MinutesPlayed" ), PlayerPrefs.GetInt( "SecondsPlayed" ) } );
		GameStats read = new GameStats();
		read.Read();
		Assert.Equal( 3725, read.TimePlayed );
		Assert.Equal( 4, read.MonstersKilled );

		// With the Stats key gone, Read leaves MonstersKilled at its default of 0.
		PlayerPrefs.DeleteKey( "Stats" );
		read = new GameStats();
		read.Read();
		Assert.Equal( 0, read.MonstersKilled );
	}
}
