using System;

[Flags]
public enum StatusEffects
{
	None = 0,
	Blessed = 1,
	Cursed = 2
}

public class Buff
{
	public string SkillName; 	// the skill that gave it; a creature holds one buff a skill
	public int Duration; 		// turns left
	public bool CombatOnly; 	// ends when its creature falls in combat
	public StatusEffects StatusEffects; 	// the effects it gives while active

	public bool IsActive { get { return Duration > 0; } }

	public void Apply( Creature creature )
	{
		creature.StatusEffects |= StatusEffects;
	}

	public void Update( BattleManager manager, Creature creature )
	{
		Apply( creature );
		Duration --;
	}

	public void End( Creature creature )
	{
		Duration = 0;
		creature.StatusEffects &= ~StatusEffects;
	}
}
