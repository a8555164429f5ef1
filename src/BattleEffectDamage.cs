using System;

public class BattleEffectDamage : BattleEffect
{
	public int Damage; 			// the damage applied, negative when it healed
	public DamageTypes DamageType; 	// the kind of damage

	public BattleEffectDamage( int damage, DamageTypes damageType )
	{
		Damage = damage;
		DamageType = damageType;
	}
}
