using System;

public class WorldObjectType
{
	// the atlas the world objects are drawn from
	public static AnimatedTextureAtlas Tileset { get; private set; }

	public static void BindToTileset( AnimatedTextureAtlas atlas )
	{
		Tileset = atlas;
	}
}
