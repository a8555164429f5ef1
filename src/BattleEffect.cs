using System;

// Something that happened to a creature during a battle.
public class BattleEffect
{
}
