using System;
using System.Collections.Generic;

public class CharacterClass
{
	public string Name; 		// the class's name, which saved creatures refer to it by
	public Skill BaseAttack; 	// the class's plain attack
	public CreatureState BaseStats; 	// a new creature's stats
	public CreatureAttributes BaseAttributes; 	// a new creature's attributes
	public CreatureResistances BaseResistances; 	// a new creature's resistances
	public List<EquippableItem> StartingEquipment = new List<EquippableItem>(); 	// copied to each new creature
}
