using System;
using System.Collections.Generic;

// Named counts, kept as two lists so that XML can hold them.
public class StatsDB
{
	public List<string> Names = new List<string>(); 	// the name of each count
	public List<int> Values = new List<int>(); 		// each count, in the order of Names

	// adds amount to the named count, which starts at 0, and returns the new count
	public int AdjustValue( string name, int amount )
	{
		int index = Names.IndexOf( name );
		if ( index == -1 )
		{
			Names.Add( name );
			Values.Add( 0 );
			index = Names.Count - 1;
		}
		Values[index] += amount;
		return Values[index];
	}
}
