using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlInclude(typeof(PassiveSkill))]
public class Skill
{
	public string Name; 		// the skill's name
	public Skill Previous; 		// the rank this one replaces, null for a first rank
	public List<Skill> Requirements = new List<Skill>(); 	// skills that must be known first
}
