using System;
using System.Collections.Generic;

public class SkillList
{
	public List<Skill> Skills = new List<Skill>(); 	// the learned skills, one rank of each
}
