/*
 * Reads a comma-separated text asset from Unity Resources, skips its header row and passes the
 * fields of each later line to a callback. The static helpers turn fixed runs of those fields into
 * attribute, stat and resistance blocks, advancing a shared offset so that calls can follow one
 * another along a row.
 */
using System;
using System.IO;
using UnityEngine;

public class CsvParser
{
	public delegate void Parser( string[] parts );
	
	public CsvParser()
	{
	}
	
	public static void Parse( string resourceName, Parser parser )
	{
		TextAsset textAsset = Resources.Load( resourceName ) as TextAsset;
		using( StringReader inputStream = new StringReader( textAsset.text ) )
		{
			// The first line is always treated as a header and never reaches the parser.
			inputStream.ReadLine(); // skip header line
			string line = null;
			do
			{	
				line = inputStream.ReadLine();
				if ( line != null )
				{
					// A plain split on commas with no quote handling, so a field cannot itself
					// contain a comma.
					string[] tokens = line.Split( new char[]{','}  );
					parser( tokens );
				}
			} while ( line != null );
		}
		
		Resources.UnloadAsset( textAsset );
	}
	
	public static int ReadInt( string s )
	{
		int i;
		// A failed parse leaves i at 0, so blank or non-numeric fields read as 0.
		int.TryParse( s, out i );
		return i;
	}
	
	/// <summary>
	/// Reads six fields and advances offset by six, e.g. offset 1 ends at 7, ready for the next
	/// block.
	/// </summary>
	public static CreatureAttributes ParseAttributes( string[] parts, ref int offset )
	{
		CreatureAttributes baseAttributes = new CreatureAttributes();
		baseAttributes.Strength = ReadInt( parts[offset++] );
		baseAttributes.Endurance = ReadInt( parts[offset++] );
		baseAttributes.Agility = ReadInt( parts[offset++] );
		baseAttributes.Speed = ReadInt( parts[offset++] );
		baseAttributes.Intelligence = ReadInt( parts[offset++] );	
		baseAttributes.Will = ReadInt( parts[offset++] );
		return baseAttributes;
	}

	public static CreatureState ParseState( string[] parts, ref int offset )
	{
		CreatureState baseState = new CreatureState();
		        baseState.Attack = ReadInt( parts[offset++] );
		        baseState.Defense = ReadInt( parts[offset++] );
		        baseState.Dodge = ReadInt( parts[offset++] );
		        baseState.Critical = ReadInt( parts[offset++] );
		        baseState.HP = ReadInt( parts[offset++] );
		        baseState.MP = ReadInt( parts[offset++] );
		// base HP/MP is also its max
		        baseState.MaxHP = baseState.HP;
		        baseState.MaxMP = baseState.MP;
		return baseState;
	}

	public static CreatureResistances ParseResistances( string[] parts, ref int offset )
	{
		CreatureResistances baseResistances = new CreatureResistances();
		baseResistances.Neutral = ReadInt( parts[offset++] );
		baseResistances.Air = ReadInt( parts[offset++] );
		baseResistances.Earth = ReadInt( parts[offset++] );
		baseResistances.Fire = ReadInt( parts[offset++] );
		baseResistances.Water = ReadInt( parts[offset++] );
		baseResistances.Light= ReadInt( parts[offset++] );
		baseResistances.Dark = ReadInt( parts[offset++] );
		return baseResistances;
	}
}
