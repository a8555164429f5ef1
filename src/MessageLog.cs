using System;
using System.Collections.Generic;
using UnityEngine;

// The messages shown to the player.
public class MessageLog
{
	public static List<string> Messages = new List<string>(); 	// oldest first

	public static void AddMessage( string text )
	{
		AddMessage( text, Color.white );
	}

	public static void AddMessage( string text, Color colour )
	{
		Messages.Add( text );
		Debug.Log( text );
	}
}
