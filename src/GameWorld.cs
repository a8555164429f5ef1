using System;

public class GameWorld
{
	private const int TerrainTypes = 4; 	// the kinds of tile the generator lays

	public GameWorldSettings GenerationSettings; 	// what the world was generated from
	public AnimatedTextureAtlas Textures; 	// the tiles are drawn from it
	public int[] Tiles; 	// the terrain of each tile, row by row

	public void Generate( GameWorldSettings settings, AnimatedTextureAtlas textures )
	{
		GenerationSettings = settings;
		Textures = textures;
		int side = (int)settings.WorldSize;
		Random random = new Random( settings.Id );
		Tiles = new int[side * side];
		for ( int i = 0; i < Tiles.Length; i ++ )
			Tiles[i] = random.Next( TerrainTypes );
	}
}
