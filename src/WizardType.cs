using System;
using System.Collections.Generic;

public class WizardType
{
	private static List<WizardType> m_wizards; 	// read once from the resource "Wizards"

	public string Name; 			// the wizard's name
	public CreatureState Power; 	// added to the stats of the wizard's creatures

	public static List<WizardType> GetWizards()
	{
		if ( m_wizards == null )
		{
			m_wizards = new List<WizardType>();
			CsvParser.Parse( "Wizards", ( parts ) =>
			{
				int offset = 1;
				WizardType wizard = new WizardType();
				wizard.Name = parts[0];
				wizard.Power = CsvParser.ParseState( parts, ref offset );
				m_wizards.Add( wizard );
			} );
		}
		return m_wizards;
	}

	public CreatureState ApplyPower( CreatureState state )
	{
		return state + Power;
	}
}
