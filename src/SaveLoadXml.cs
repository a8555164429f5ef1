/*
 * Saves a slot as XML holding the world's generation settings and loose inventory, then records
 * the slot in PlayerPrefs; loading reads the file, starts a fresh game and regenerates the world
 * from the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveLoadXml
{
	// what a save slot's file holds
	public class SaveData
	{
		public GameWorldSettings World; 	// the world is generated again from these
		public List<Item> Inventory; 		// the items no creature wears
	}

	private static string FileName( int slot )
	{
		return "SaveGame" + slot + ".xml";
	}

	public static void SaveGame( int slot )
	{
		SaveData data = new SaveData();
		data.World = Game.World.GenerationSettings;
		data.Inventory = Game.Inventory;
		using ( FileStream stream = File.Create( FileName( slot ) ) )
			XMLSerializer.SerializeObject( stream, data );
		PlayerPrefs.SetInt( "LastSave", 1 );
		PlayerPrefs.SetInt( "LastSaveSlot", slot );
		Game.Stats.Write();
		FlowController.Instance.SaveUniverseData();
	}

	public static void LoadGame( int slot )
	{
		SaveData data = XMLSerializer.DeserializeObject<SaveData>( File.ReadAllText( FileName( slot ) ) );
		// Runs after the file is read, so a missing or bad file throws before the running game is
		// replaced.
		Game.NewGame();
		Game.Inventory.AddRange( data.Inventory );
		Game.World.Generate( data.World, FlowController.Instance.WorldTextures );
		Game.SetMode( GameMode.World );
	}
}
