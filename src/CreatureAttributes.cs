using System;

// The order is the order of the data tables' columns (see CsvParser.ParseAttributes).
public enum Attribute
{
	Strength,
	Endurance,
	Agility,
	Speed,
	Intelligence,
	Will,
	size
}

public class CreatureAttributes
{
	public int Strength; 		// adds to Attack
	public int Endurance; 		// adds to MaxHP and Defense
	public int Agility; 		// adds to Attack, Defense and Dodge
	public int Speed; 			// how soon the creature acts
	public int Intelligence;
	public int Will; 			// adds to MaxMP

	public int GetAttribute( Attribute attribute )
	{
		switch ( attribute )
		{
			case Attribute.Strength: return Strength;
			case Attribute.Endurance: return Endurance;
			case Attribute.Agility: return Agility;
			case Attribute.Speed: return Speed;
			case Attribute.Intelligence: return Intelligence;
			case Attribute.Will: return Will;
		}
		throw new ArgumentOutOfRangeException( "attribute" );
	}

	public void SetAttribute( Attribute attribute, int value )
	{
		switch ( attribute )
		{
			case Attribute.Strength: Strength = value; break;
			case Attribute.Endurance: Endurance = value; break;
			case Attribute.Agility: Agility = value; break;
			case Attribute.Speed: Speed = value; break;
			case Attribute.Intelligence: Intelligence = value; break;
			case Attribute.Will: Will = value; break;
			default: throw new ArgumentOutOfRangeException( "attribute" );
		}
	}

	public CreatureAttributes Clone()
	{
		return (CreatureAttributes)MemberwiseClone();
	}

	public static CreatureAttributes operator +( CreatureAttributes a, CreatureAttributes b )
	{
		CreatureAttributes sum = new CreatureAttributes();
		sum.Strength = a.Strength + b.Strength;
		sum.Endurance = a.Endurance + b.Endurance;
		sum.Agility = a.Agility + b.Agility;
		sum.Speed = a.Speed + b.Speed;
		sum.Intelligence = a.Intelligence + b.Intelligence;
		sum.Will = a.Will + b.Will;
		return sum;
	}
}
