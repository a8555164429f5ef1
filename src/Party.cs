using System;

public enum BattleRow
{
	Front,
	Back
}

public enum BattlePosition
{
	Left,
	Middle,
	Right
}

// A group of creatures that fight together.
public class Party
{
}
