using System;

// The counts of the running game, such as the kills of each monster.
public class WorldDB
{
	private static StatsDB m_stats = new StatsDB(); 	// the counts

	public static int AdjustValue( string name, int amount )
	{
		return m_stats.AdjustValue( name, amount );
	}
}
