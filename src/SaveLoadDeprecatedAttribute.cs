using System;

// Marks a member that is no longer saved since the given save version.
public class SaveLoadDeprecatedAttribute : System.Attribute
{
	public int Version; 	// the save version that stopped saving the member

	public SaveLoadDeprecatedAttribute( int version )
	{
		Version = version;
	}
}
