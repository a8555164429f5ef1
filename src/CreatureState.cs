using System;

public class CreatureState
{
	public int Attack; 		// chance and strength of hits
	public int Defense; 	// protection from hits
	public int Dodge; 		// chance to avoid hits
	public int Critical; 	// chance of critical hits
	public int HP; 			// current health
	public int MP; 			// current mana
	public int MaxHP; 		// the most health
	public int MaxMP; 		// the most mana

	public CreatureState Clone()
	{
		return (CreatureState)MemberwiseClone();
	}

	public static CreatureState operator +( CreatureState a, CreatureState b )
	{
		CreatureState sum = new CreatureState();
		sum.Attack = a.Attack + b.Attack;
		sum.Defense = a.Defense + b.Defense;
		sum.Dodge = a.Dodge + b.Dodge;
		sum.Critical = a.Critical + b.Critical;
		sum.HP = a.HP + b.HP;
		sum.MP = a.MP + b.MP;
		sum.MaxHP = a.MaxHP + b.MaxHP;
		sum.MaxMP = a.MaxMP + b.MaxMP;
		return sum;
	}
}
