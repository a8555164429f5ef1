using System;

// A hero the wizard hires.
public class Character : Creature
{
	public StatsDB Info = new StatsDB(); 	// the hero's own counts, such as Deaths

	public Character()
	{
	}

	public Character( CharacterClass classType ) : base( classType )
	{
		BaseStats = classType.BaseStats.Clone();
		BaseAttributes = classType.BaseAttributes.Clone();
		BaseResistances = classType.BaseResistances.Clone();
	}
}
