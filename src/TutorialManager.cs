using System;
using UnityEngine;

public class TutorialManager
{
	// keeps the named tutorial flag in PlayerPrefs
	public static void SetState( string name, bool value )
	{
		PlayerPrefs.SetInt( name, value ? 1 : 0 );
	}
}
