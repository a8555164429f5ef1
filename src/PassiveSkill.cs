using System;

// A skill that is always in effect while it is known.
public class PassiveSkill : Skill
{
	public CreatureState State = new CreatureState(); 	// added to the creature's stats
	public CreatureAttributes Attributes = new CreatureAttributes(); 	// added to the creature's attributes
	public CreatureResistances Resistances = new CreatureResistances(); 	// added to the creature's resistances
	public StatusEffects StatusEffects; 	// set on the creature every turn

	public CreatureState ApplyToStats( CreatureState state )
	{
		return state + State;
	}

	public CreatureAttributes ApplyToAttributes( CreatureAttributes attributes )
	{
		return attributes + Attributes;
	}

	public CreatureResistances ApplyToResistances( CreatureResistances resistances )
	{
		return resistances + Resistances;
	}

	public void UpdateTurn( BattleManager manager, Creature creature )
	{
		creature.StatusEffects |= StatusEffects;
	}
}
