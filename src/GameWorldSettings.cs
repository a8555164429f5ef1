using System;

// The side of the world in tiles.
public enum GameWorldSize
{
	Small = 32
}

public class GameWorldSettings
{
	public int Id; 			// seeds the generator: one Id always gives the same world
	public GameWorldSize WorldSize; 	// the world's size
}
