using UnityEngine;

public class TurnManager : MonoBehaviour
{
	public enum TurnModes
	{
		Explore,
		Battle
	}

	public TurnModes Mode; 	// whether the party explores or fights
}
