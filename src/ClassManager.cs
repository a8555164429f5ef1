using System;
using System.Collections.Generic;

public class ClassManager
{
	private static ClassManager m_instance; 	// made on first use

	public List<CharacterClass> Classes = new List<CharacterClass>(); 	// as the resource "Classes" lists them

	public static ClassManager Instance
	{
		get
		{
			if ( m_instance == null )
				m_instance = new ClassManager();
			return m_instance;
		}
	}

	private ClassManager()
	{
		CsvParser.Parse( "Classes", ParseClass );
	}

	// Name, attack skill name, then the state, attribute and resistance columns.
	private void ParseClass( string[] parts )
	{
		CharacterClass c = new CharacterClass();
		c.Name = parts[0];
		c.BaseAttack = new Skill();
		c.BaseAttack.Name = parts[1];
		int offset = 2;
		c.BaseStats = CsvParser.ParseState( parts, ref offset );
		c.BaseAttributes = CsvParser.ParseAttributes( parts, ref offset );
		c.BaseResistances = CsvParser.ParseResistances( parts, ref offset );
		Classes.Add( c );
	}
}
