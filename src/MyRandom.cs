using System;

public class MyRandom
{
	private static Random m_random = new Random(); 	// the game's generator

	// a number from min up to, but not including, max
	public static int Range( int min, int max )
	{
		return m_random.Next( min, max );
	}
}
