using System;

public class ItemGenerator
{
	// a copy of the template, so each owner has an item of its own
	public static T Instantiate<T>( T template ) where T : Item
	{
		return (T)template.Clone();
	}
}
