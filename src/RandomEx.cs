using System;

public class RandomEx
{
	// the sum of dice rolls of 1 to sides
	public static int RollDie( int dice, int sides )
	{
		int sum = 0;
		for ( int i = 0; i < dice; i ++ )
			sum += MyRandom.Range( 1, sides + 1 );
		return sum;
	}
}
