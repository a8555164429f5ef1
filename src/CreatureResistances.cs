/*
 * Holds a creature's resistance to each damage type as one int field, with accessors that pick a
 * field by DamageTypes, a copy and a field-by-field sum.
 */
using System;

// The order is the order of the data tables' columns (see CsvParser.ParseResistances).
public enum DamageTypes
{
	Neutral,
	Air,
	Earth,
	Fire,
	Water,
	Light,
	Dark,
	/// <summary>
	/// Counts the seven real types and is no type itself; both accessors throw on it.
	/// </summary>
	size
}

// Each resistance is the percentage of that damage type taken off; above 100 the damage heals.
public class CreatureResistances
{
	public int Neutral;
	public int Air;
	public int Earth;
	public int Fire;
	public int Water;
	public int Light;
	public int Dark;

	public int GetResistance( DamageTypes type )
	{
		switch ( type )
		{
			case DamageTypes.Neutral: return Neutral;
			case DamageTypes.Air: return Air;
			case DamageTypes.Earth: return Earth;
			case DamageTypes.Fire: return Fire;
			case DamageTypes.Water: return Water;
			case DamageTypes.Light: return Light;
			case DamageTypes.Dark: return Dark;
		}
		// Reached by size or any int cast outside 0 to 6.
		throw new ArgumentOutOfRangeException( "type" );
	}

	public void SetResistance( DamageTypes type, int value )
	{
		switch ( type )
		{
			case DamageTypes.Neutral: Neutral = value; break;
			case DamageTypes.Air: Air = value; break;
			case DamageTypes.Earth: Earth = value; break;
			case DamageTypes.Fire: Fire = value; break;
			case DamageTypes.Water: Water = value; break;
			case DamageTypes.Light: Light = value; break;
			case DamageTypes.Dark: Dark = value; break;
			default: throw new ArgumentOutOfRangeException( "type" );
		}
	}

	/// <summary>
	/// Every field is an int, so the shallow copy shares nothing; Monster copies a class's base
	/// resistances this way.
	/// </summary>
	public CreatureResistances Clone()
	{
		return (CreatureResistances)MemberwiseClone();
	}

	/// <summary>
	/// Returns a new object and leaves both operands unchanged; Fire 20 plus Fire 30 gives Fire 50.
	/// </summary>
	public static CreatureResistances operator +( CreatureResistances a, CreatureResistances b )
	{
		CreatureResistances sum = new CreatureResistances();
		sum.Neutral = a.Neutral + b.Neutral;
		sum.Air = a.Air + b.Air;
		sum.Earth = a.Earth + b.Earth;
		sum.Fire = a.Fire + b.Fire;
		sum.Water = a.Water + b.Water;
		sum.Light = a.Light + b.Light;
		sum.Dark = a.Dark + b.Dark;
		return sum;
	}
}
