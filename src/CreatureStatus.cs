/*
 * A creature's life state: Alive or Dead.
 */
using System;

public enum CreatureStatus
{
	Alive,
	Dead
}
