using System;
using System.Collections.Generic;

public enum GameMode
{
	MainMenu,
	World,
	Adventure
}

// The running game.
public static class Game
{
	private static WizardType m_wizard; 	// the chosen wizard, null until one is chosen

	public static List<Item> Inventory = new List<Item>(); 	// the items no creature wears
	public static GameWorld World; 		// the world being played
	public static GameStats Stats = new GameStats(); 	// the player's totals

	public static GameMode CurrentMode { get; private set; }

	public static WizardType CurrentWizard
	{
		get { return m_wizard ?? WizardType.GetWizards()[0]; }
		set { m_wizard = value; }
	}

	public static void SetMode( GameMode mode )
	{
		CurrentMode = mode;
	}

	public static void NewGame()
	{
		World = new GameWorld();
		Inventory = new List<Item>();
		Stats = new GameStats();
		Stats.Read();
	}

	public static void TimeElapsed( double seconds )
	{
		Stats.TimePlayed += seconds;
	}

	public static void MonsterKilled()
	{
		Stats.MonstersKilled ++;
	}

	public static void HeroKilled()
	{
		Stats.HeroesKilled ++;
	}

	// adjusts the named count of the current wizard in the universe data
	public static void AdjustWizardStat( string name, int amount )
	{
		int index = WizardType.GetWizards().IndexOf( CurrentWizard );
		FlowController.WizardStats[index].AdjustValue( name, amount );
	}
}
