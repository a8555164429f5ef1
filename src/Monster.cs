/*
 * A creature built from a class, with its own copies of the class's base values.
 */
using System;

public class Monster : Creature
{
	public Monster()
	{
	}

	public Monster( CharacterClass classType ) : base( classType )
	{
		BaseStats = classType.BaseStats.Clone();
		BaseAttributes = classType.BaseAttributes.Clone();
		BaseResistances = classType.BaseResistances.Clone();
	}
}
