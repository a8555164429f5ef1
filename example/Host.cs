// The host's part, which Unity and the game's scenes play in the real game: builds the scene the
// scripts look for, runs the engine's frames, and acts as the main menu would.
// Usage: new SLOT (start a new game and save it in SLOT) | load SLOT (load the game in SLOT).
using System;
using UnityEngine;

public static class Host
{
	private const float FrameLength = 1.0f / 30; 	// seconds of engine time a frame
	private const int PlaySeconds = 5; 		// engine time played before the game is left

	public static int Main( string[] args )
	{
		int slot;
		if ( args.Length != 2 || ( args[0] != "new" && args[0] != "load" ) || !int.TryParse( args[1], out slot ) )
		{
			Console.WriteLine( "usage: new SLOT | load SLOT" );
			return 1;
		}

		GameObject root = new GameObject( "FlowController" );
		root.AddComponent<GoogleAnalytics>().AppVersion = "1.0";
		TextMesh version = new GameObject( "Text Version" ).AddComponent<TextMesh>();
		FlowController flow = root.AddComponent<FlowController>();
		flow.WorldTextures = root.AddComponent<AnimatedTextureAtlas>();
		RunFrames( 1 );
		Console.WriteLine( version.text );

		flow.LoadGame = args[0] == "load";
		flow.SaveSlot = slot;
		flow.StartGame();
		RunFrames( PlaySeconds );
		if ( !flow.LoadGame )
			SaveLoadXml.SaveGame( slot );

		Console.WriteLine( "Mode: " + Game.CurrentMode );
		Console.WriteLine( "World Id: " + Game.World.GenerationSettings.Id );
		Console.WriteLine( "Time played: " + Game.Stats.TimePlayed.ToString( "F1" ) + " s" );
		PlayerPrefs.Save();
		return 0;
	}

	private static void RunFrames( float seconds )
	{
		for ( int i = 0; i < seconds / FrameLength; i ++ )
			Engine.RunFrame( FrameLength );
	}
}
