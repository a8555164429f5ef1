// The analytics stand-in: the real component sends the game's events to an analytics service.
// This one only logs each event to the console and sends nothing over the network.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public string AppVersion; // the game's version, sent with each event

	public static void LogEvent( string category )
	{
		Debug.Log( "Analytics event: " + category );
	}

	public static void LogEvent( string category, string action, string label )
	{
		Debug.Log( "Analytics event: " + category + " " + action + " " + label );
	}
}
