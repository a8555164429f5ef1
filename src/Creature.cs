/*
 * Models a combatant, either a Character or a Monster, that keeps base, modifier and total blocks
 * of stats, attributes and resistances. UpdateStats rebuilds the totals from the base values,
 * equipped items, the current wizard's power, passive skills, the modifiers and, for monsters,
 * level scaling. Damage and the per-turn buff and passive-skill updates work on those totals.
 * Equipping an item or teaching a skill calls UpdateStats again so the totals stay current. Saving
 * and loading go through IXmlSerializable into the Serialize helper, and the XmlInclude attributes
 * let the serializer handle both subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

[XmlInclude(typeof(Character))]
[XmlInclude(typeof(Monster))]
public class Creature : IXmlSerializable
{
	public string Name; 		// The creatures name
	
	[XmlIgnore]
	public CharacterClass Class;// the creatures class
	public int Level;			// the creatures level
	/// <summary>
	/// Added to Level to form TotalLevel, which drives NextLevelXP; the difficulty scaling below
	/// reads Level alone.
	/// </summary>
	public int BaseLevel;
	public long XP;				// the creatures experience
	public CreatureState BaseStats; 	// the creatures base stats, not including equipment
	public CreatureAttributes BaseAttributes;
	public CreatureResistances BaseResistances;
	/// <summary>
	/// Modifier blocks that UpdateStats adds after equipment, wizard power and passive skills; the
	/// stat and attribute sums are clamped afterwards, the resistance sum is not.
	/// </summary>
	public CreatureState ModStats;
	public CreatureAttributes ModAttributes;
	public CreatureResistances ModResistances;
	/// <summary>
	/// Rebuilt by UpdateStats, except that current HP and MP carry over from the previous Stats,
	/// capped at the new maximums.
	/// </summary>
	public CreatureState Stats;		// the creatures stats, include equipment
	public CreatureAttributes Attributes;	// the total attributes of the creature
	public CreatureResistances Resistances; // the total resistances of the creature
	public EquipmentSet Equipment; 	// the equipment the creature has equipped
	
	private BattleRow m_battleRow; 
	private BattlePosition m_battlePos;
	public SkillList SkillList; 	// the creatures learned skill
	public List<Buff> Buffs = new List<Buff>();
	public StatusEffects StatusEffects;

    /// <summary>
    /// Used by XML loading, which needs a parameterless constructor; everything but Effects is left
    /// unset here, which is why UpdateStats checks Stats for null.
    /// </summary>
    public Creature()
    {
        Effects = new List<BattleEffect>();
    }
	
	/// <summary>
	/// Subclass constructor: gives every stat, attribute and resistance block, the skill list and
	/// the equipment set an empty starting value.
	/// </summary>
	protected Creature( CharacterClass classType )
	{
		Class = classType;
		Effects = new List<BattleEffect>();
		SkillList = new SkillList( );
		BaseStats = new CreatureState();
		BaseResistances = new CreatureResistances();
		BaseAttributes = new CreatureAttributes();
		Stats = new CreatureState();
		Resistances = new CreatureResistances();
		Attributes = new CreatureAttributes();
		ModStats = new CreatureState();
		ModResistances = new CreatureResistances();
		ModAttributes = new CreatureAttributes();
		Equipment = new EquipmentSet();
	}
		
	public bool Active { get; set; }	// whether this creature is participating in an encounter
	[XmlIgnore]
	public GameObject Object { get; set; }
	[XmlIgnore]
	public Party Party { get; set; }

	/// <summary>
	/// Damage adds one BattleEffectDamage per hit, and WriteXml empties the list before saving.
	/// </summary>
	[SaveLoadDeprecated( 17 )]
	public List<BattleEffect> Effects { get; private set; }
	
	public override string ToString()
	{
		return string.Format("[Creature: Name={0}]", Name );
	}

    /// <summary>
    /// Gets or sets the class name used in conjunction with XML serialization.
    /// </summary>
    /// <value>
    /// The name of the class.
    /// </value>
    public string ClassName
    {
        get { return Class.Name; }
        set { 
            // Resolves the class by name; List.Find returns null when no class has that name,
            // which leaves Class null.
            Class = ClassManager.Instance.Classes
                .Find(( cc ) => { return cc.Name == value; });
        }
    }

	[XmlIgnore]
	public int TotalLevel { get { return BaseLevel + Level; } }
	    	
	public long NextLevelXP	
	{
		get {  
			// Grows with the square of the total level, e.g. TotalLevel 5 gives 5 * 5 * 100 =
			// 2500.
			return TotalLevel * TotalLevel * 100;  
		}
	}

	[XmlIgnore]
	public BattleRow BattleRow
	{
		get { return m_battleRow; }
		set { m_battleRow = value; }
	}
	
	[XmlIgnore]
	public BattlePosition BattlePosition
	{
		get { return m_battlePos; }
		set { m_battlePos = value; }
	}	

	[XmlIgnore]
	public Skill AttackSkill
	{
		get { return Class.BaseAttack; }
	}
	
	[XmlIgnore]
	public List<Skill> Skills
	{
		get { return SkillList.Skills; }
	}
	
	public int Damage( int damage, DamageTypes damageType )
	{		
		// Resistances are percentages taken off the incoming damage.
		int resist = Resistances.GetResistance( damageType );
		
		// Integer maths truncates, e.g. damage 50 with resist 20 gives 50 * 80 / 100 = 40; a
		// resistance above 100 makes the result negative.
		int resDamage = ( damage * ( 100- resist ) / 100 );		
		
		int prevHP = Stats.HP;		
		
		// The MaxHP cap only matters when resDamage is negative, so healing cannot overshoot;
		// nothing stops HP from going below zero.
		Stats.HP = Mathf.Min( Stats.HP - resDamage, Stats.MaxHP );
								
		// Recomputed from the real HP change so the effect and the return value match what
		// happened, e.g. HP 95/100 hit for -20 ends at 100 and reports -5.
		resDamage = ( prevHP - Stats.HP );

		Debug.Log( string.Format( "Damaged {0} - {1}/{2} - {3}", 
			resDamage, Stats.HP, Stats.MaxHP, Status ) );
		
		Effects.Add( new BattleEffectDamage(  resDamage, damageType )  );	

		// The hero statistic records the raw damage, before resistance is taken off.
		if ( damage > 0 && this is Character )
			((Character)this).Info.AdjustValue( "DamageTaken", damage ); 
		
		// Checked after every hit, so a hit on a creature already at 0 HP or below runs this block
		// again.
		if ( Status != CreatureStatus.Alive )
		{
			// Combat-only buffs are ended but left in the list; UpdateTurn clears the list once
			// the creature is dead.
			foreach( Buff b in Buffs )
				if ( b.CombatOnly == true )
					b.End( this );
			
			if ( this is Monster )
			{
				Game.MonsterKilled();
			
				string stat = "# " + Name + " Killed";
				Game.AdjustWizardStat(stat, 1 );
				Game.AdjustWizardStat("MonsterKilled", 1 );
				// The per-name counter returns its new value, so 1 marks the first kill of this
				// monster type and adds a new entry message.
				int num = WorldDB.AdjustValue(stat, 1);
				if ( num == 1 )
					MessageLog.AddMessage( "New monster entry: " + Name, Color.yellow );
			}
			else
			{
                Game.HeroKilled();
                ((Character)this).Info.AdjustValue("Deaths", 1);
				Game.AdjustWizardStat( "HeroDeaths", 1 );
                bool show = true;
                // During an adventure battle the death message is not logged; in every other case
                // it is.
                if (Game.CurrentMode == GameMode.Adventure)
                {
                    TurnManager tm = GameObject.Find("AdventureManager").GetComponent<TurnManager>();
                    if (tm.Mode == TurnManager.TurnModes.Battle)
                        show = false;
                }
                if (show )
                {
					MessageLog.AddMessage( Name + " was killed!", Color.red);
                }

				TutorialManager.SetState( "CharacterKilled", true );
			}
		}
		return resDamage;
	}

	public int GetAttackTime()
	{
		// Faster creatures get earlier attack times, e.g. Speed 20 gives init floor(sqrt(100)) * 2
		// = 20, so the base is 100 - 20 = 80 before the roll is added.
		int init = Mathf.FloorToInt( Mathf.Sqrt(Attributes.Speed * 5) *2 );
		// Keeps the base at least 1 for very fast creatures, e.g. Speed 2000 gives init 200 and a
		// base of 1 rather than -100.
		int minInit = Mathf.Max( 1, 100  - init );
		int start = minInit + RandomEx.RollDie( 4, 10 );
		int min = RandomEx.RollDie( 2, 6 );
		// The larger of the two rolls wins, so the second roll sets a small lower bound on the
		// result.
		return Mathf.Max( min, start );
	}
	
	public void SetStartingEquipment()
	{

		// Each template item goes through ItemGenerator.Instantiate before it is equipped; items
		// that CanEquip rejects are skipped.
		foreach ( EquippableItem item in Class.StartingEquipment )
		{
			EquippableItem equip = ItemGenerator.Instantiate<EquippableItem>( item );
			EquipItem( equip );
		}
							
		UpdateStats();
		// UpdateStats never raises current HP or MP, so a fresh creature needs Heal to start full.
		Heal();
	}
	
	// put the item in the creatures equipment, moving any replaced item to the inventory.
	private void EquipItem( EquippableItem item )
	{
		// An item that fails CanEquip is dropped without any message.
		if ( item.CanEquip( this, item.GetSlot() ) )
		{		
			EquipmentSlots slot = item.GetSlot();
			Item old = Equipment.GetItem( slot );
			if ( old != null )
				Game.Inventory.Add( old );
			Equipment.SetItem( slot, item );
		
			UpdateStats();
		}
	}
	
	public CreatureStatus Status
	{
		get
		{
			// Any HP of 0 or below counts as Dead; only positive HP is Alive.
			if ( Stats.HP < -10000 )
				return CreatureStatus.Dead;
			else if ( Stats.HP < -100 )
				return CreatureStatus.Dead;
			else if ( Stats.HP <= 0 )
				return CreatureStatus.Dead;
			return CreatureStatus.Alive;
		}
	}
	
	public void UpdateStats()
	{
		// Keeps the current HP and MP so they can be restored after the rebuild; it falls back to
		// BaseStats when Stats is still null after XML construction.
		CreatureState prevState = BaseStats.Clone();
		if ( Stats != null )
			prevState = Stats.Clone();

		// setup total stats based on other things
		Stats = ApplyEquipmentToStats( BaseStats, Equipment);
		// Needs Game.CurrentWizard to be set, so this cannot run before a game exists.
		Stats = Game.CurrentWizard.ApplyPower( Stats ); // wizard effects stats
		Stats = ApplySkillsToStats( Stats );
		Stats = Stats + ModStats; // things like blessings, curses, and potions
		Stats = ClampStats( Stats );
		
		// Attributes are finished and clamped before they feed into the stats, because
		// ApplyAttributesToStats needs the final values.
		Attributes = ApplyEquipmentToAttributes( BaseAttributes, Equipment);
		Attributes = ApplySkillsToAttributes( Attributes );
		Attributes = Attributes + ModAttributes;
		if ( this is Monster )
			Attributes = ApplyDifficultyToAttributes( Attributes );
		Attributes = ClampAttributes(Attributes);
		
		Resistances = ApplyEquipmentToResistances( BaseResistances, Equipment );
		Resistances = ApplySkillsToResistances( Resistances );
		Resistances = Resistances + ModResistances;
		
		// Attribute bonuses come after ClampStats, and monster difficulty scaling comes after
		// them, so the scaling also multiplies the attribute contributions.
		Stats = ApplyAttributesToStats( Stats, Attributes );
		if ( this is Monster )
			Stats = ApplyDifficultyToStats( Stats );

		// Current values never rise here; they only drop when the new maximum is lower, e.g. HP 80
		// with MaxHP reduced to 60 becomes 60.
		Stats.HP = Mathf.Min( prevState.HP,  Stats.MaxHP );
		Stats.MP = Mathf.Min( prevState.MP,  Stats.MaxMP );				
	}
	
	
	/// <summary>
	/// Floors Attack, Defense and MaxHP at 1 and Dodge, Critical and MaxMP at 0; current HP and MP
	/// are left as they are.
	/// </summary>
	public static CreatureState ClampStats( CreatureState baseState )
	{
		CreatureState newState = baseState.Clone();
		newState.Attack = Mathf.Max ( 1, newState.Attack );
		newState.Defense = Mathf.Max ( 1, newState.Defense );
		newState.Dodge = Mathf.Max ( 0, newState.Dodge );
		newState.Critical = Mathf.Max ( 0, newState.Critical );
		newState.MaxHP = Mathf.Max( 1, newState.MaxHP );
		newState.MaxMP = Mathf.Max( 0, newState.MaxMP );
		return newState;
	}
	public static CreatureAttributes ClampAttributes( CreatureAttributes baseAttributes )
	{
		CreatureAttributes newAttributes = baseAttributes.Clone();
		
		// Every attribute is floored at 1, so no attribute can be zero or negative after clamping.
		for ( int i = 0; i < (int)Attribute.size; i ++ )
		{
			int attr = newAttributes.GetAttribute( (Attribute)i );
			attr = Mathf.Max( 1, attr );
			newAttributes.SetAttribute( (Attribute)i, attr );
		}
		return newAttributes;
	}
	
	public static CreatureAttributes ApplyEquipmentToAttributes( CreatureAttributes baseAttributes, EquipmentSet equipment )
	{
		CreatureAttributes newAttributes = baseAttributes.Clone();
		
		// Walks every slot index and adds each equipped item's attribute values; empty slots
		// contribute nothing.
		for ( int i = 0; i < (int)EquipmentSlots.size; i ++ )
		{	
			EquippableItem item = equipment.GetItem( (EquipmentSlots)i );
			
			if ( null != item )
			{
				for ( int j = 0; j < (int)Attribute.size; j ++ )
				{
					newAttributes.SetAttribute( (Attribute)j, item.Attributes.GetAttribute( (Attribute)j )
						+ newAttributes.GetAttribute( (Attribute)j) ); 
				}
			}
		}
		
		return newAttributes;
	}
	
	
	public static CreatureResistances ApplyEquipmentToResistances( CreatureResistances baseResistances, EquipmentSet equipment )
	{
		CreatureResistances newResistances = baseResistances.Clone();
		
		// Same slot walk as for attributes, summing each damage type's resistance.
		for ( int i = 0; i < (int)EquipmentSlots.size; i ++ )
		{	
			EquippableItem item = equipment.GetItem( (EquipmentSlots) i );
			
			if ( null != item )
			{
				for ( int j = 0; j < (int)DamageTypes.size; j ++ )
				{
					newResistances.SetResistance( (DamageTypes)j, item.Resistances.GetResistance( (DamageTypes)j )
						+ newResistances.GetResistance( (DamageTypes)j) ); 
				}
			}
		}
		
		
		return newResistances;
		
	}
	
	public static CreatureState ApplyEquipmentToStats( CreatureState baseState, EquipmentSet equipment )
	{
		CreatureState newState = baseState.Clone();
		
		// Only the six combat and maximum fields are summed; items never change current HP or MP.
		for ( int i = 0; i < (int)EquipmentSlots.size; i ++ )
		{	
			EquippableItem item = equipment.GetItem( (EquipmentSlots) i );
			
			if ( null != item )
			{
				newState.Attack += item.State.Attack;
				newState.Defense += item.State.Defense;
				newState.Dodge += item.State.Dodge;
				newState.Critical += item.State.Critical;
				newState.MaxHP += item.State.MaxHP;
				newState.MaxMP += item.State.MaxMP;
			}
		}
		
		return newState;
	}
	
	public static CreatureState ApplyAttributesToStats( CreatureState baseState, CreatureAttributes attr )
	{
		CreatureState newState = baseState;
		
		// E.g. Endurance 10, Will 5, Strength 8, Agility 6, Speed 10 give MaxHP +20, MaxMP +10,
		// Attack +8+3, Defense +6+5 and Dodge +floor(sqrt(16)) = +4.
		newState.MaxHP += 2 * attr.Endurance;
		newState.MaxMP += 2 * attr.Will;		
		newState.Attack += attr.Strength + attr.Agility/2;
		newState.Defense += attr.Agility + attr.Endurance/2;
		newState.Dodge += Mathf.FloorToInt( Mathf.Sqrt(attr.Speed + attr.Agility) );

		return newState;
		
	}

	/// <summary>
	/// Applies the level based difficulty scaling to stats.
	/// </summary>
	public CreatureState ApplyDifficultyToStats( CreatureState baseState )
	{
		CreatureState newState = baseState;
		
		int minLevel = 8;
		float difficultyStep = 0.030f; // 3% every level
		// No scaling up to level 8, e.g. Level 18 gives (18 - 8) * 0.03 = 0.3, so MaxHP 100
		// becomes 130.
		float incr = Mathf.Max( 0, this.Level - minLevel ) * difficultyStep;

		newState.MaxHP += Mathf.FloorToInt( newState.MaxHP * incr );
		newState.MaxMP += Mathf.FloorToInt( newState.MaxMP * incr );
		newState.Attack += Mathf.FloorToInt( newState.Attack * incr ); 
		newState.Defense += Mathf.FloorToInt( newState.Defense * incr ); 

		return newState;
		
	}
	
	public CreatureState ApplySkillsToStats( CreatureState baseState )
	{
		CreatureState newState = baseState;
		
		// Passive skills apply in skill-list order, each receiving the previous skill's output.
		foreach( Skill skill in Skills )
		{
			if ( skill is PassiveSkill )
			{
				PassiveSkill ps = skill as PassiveSkill;
				newState = ps.ApplyToStats( newState );
			}
		}
		
		return newState;
	}
	
	public CreatureAttributes ApplyDifficultyToAttributes( CreatureAttributes baseAttr )
	{
		CreatureAttributes newAttr = baseAttr;

		int minLevel = 8;
		float difficultyStep = 0.020f; // 2% every level
		// E.g. Level 13 gives 0.1, so an attribute of 15 gains floor(1.5) = 1 and becomes 16.
		float incr = Mathf.Max( 0, this.Level - minLevel ) * difficultyStep;

		for ( int i = 0; i < (int)Attribute.size; i ++ )
		{
			Attribute attr = (Attribute)i;
			int val = baseAttr.GetAttribute(attr);
			int newVal = val + Mathf.FloorToInt( val * incr );
			baseAttr.SetAttribute( attr, newVal );
		}
		
		return newAttr;
	}
	
	public CreatureAttributes ApplySkillsToAttributes( CreatureAttributes baseAttr )
	{
		CreatureAttributes newAttr = baseAttr;
		
		// Same ordered chaining of passive skills as for stats.
		foreach( Skill skill in Skills )
		{
			if ( skill is PassiveSkill )
			{
				PassiveSkill ps = skill as PassiveSkill;
				newAttr = ps.ApplyToAttributes( newAttr );
			}
		}
		return newAttr;
	}

	public CreatureResistances ApplySkillsToResistances( CreatureResistances baseResist )
	{
		CreatureResistances newResist = baseResist;
		
		// Same ordered chaining of passive skills as for stats and attributes.
		foreach( Skill skill in Skills )
		{
			if ( skill is PassiveSkill )
			{
				PassiveSkill ps = skill as PassiveSkill;
				newResist = ps.ApplyToResistances( newResist );
			}
		}
		
		return newResist;
	}
	/// <summary>
	/// Fills current HP and MP to the maximums from the last UpdateStats.
	/// </summary>
	public void Heal()
	{
		Stats.HP = Stats.MaxHP;
		Stats.MP = Stats.MaxMP;		
	}
		
	public void AddBuff( Buff buff )
	{
		// Buffs are matched by skill name; a repeat extends the existing duration and the new buff
		// is neither added nor applied.
		Buff ebuff = Buffs.Find( (b) => { return b.SkillName == buff.SkillName; } );	
		if ( ebuff != null )
			ebuff.Duration += buff.Duration;
		else
		{
			Buffs.Add( buff );
			buff.Apply( this );
		}
	}
	
	public bool HasBuff( Skill buffSkill )
	{
		// Matches by name, so a different Skill object with the same name also counts.
		return null != Buffs.Find( (b) => { return b.SkillName == buffSkill.Name; } );
	}

	
	public Skill GetTaughtSkill( Skill skill )
	{
		// Walks back along the Previous chain to the first skill whose predecessor is already
		// known, e.g. chain A to B to C with only A known returns B for C.
		if ( skill.Previous != null )
		{
			// find the index of the skill we are trying to teach
			int index = Skills.IndexOf( skill.Previous );
			if ( index == -1 )
				return GetTaughtSkill( skill.Previous );
            return skill;
		}
        return skill;
	}
	
	/*	
		a skill can be taught if
			the creature does not have it
			the creature has all the prerequesites

	*/
	public bool CanTeachSkill( Skill skill )
	{
		// Fails for a skill already held or for any missing requirement; a skill with no
		// requirements passes on the first check.
		if ( Skills.Contains( skill ) )
			return false;
		
		foreach( Skill req in skill.Requirements )
		{
			if ( !Skills.Contains( req ) )
				return false;
		}
		return true;
	}
	
	public void TeachSkill( Skill skill, bool broadcast  )
	{
		if ( CanTeachSkill( skill ) )
		{
			// Skills in a chain replace their predecessor, so the list keeps one entry per chain.
			if ( skill.Previous != null )
			{
				// find the index of the skill we are trying to teach
				int index = Skills.IndexOf( skill.Previous );
				if ( index == -1 )
				{
					// Only one step of a chain is learned per call; CanTeachSkill is checked again
					// on the predecessor.
					TeachSkill( skill.Previous , broadcast ); // if we haven't 'been taught' the previous skill yet, teach it instead
					return;
				}
				else
				{
					// otherwise if our previous is there, replace it with the new skill
					Skills[index] = skill;
				}
			} 
			else
			{
				// just add the skill
				Skills.Add( skill );
			}
			
			if ( broadcast )
				MessageLog.AddMessage( Name + " learned " + skill.Name );
			UpdateStats();
		}
	}
	
	public void UpdateTurn( BattleManager manager )
	{
		// Flags are cleared each turn, so buffs and passive skills must set them again during this
		// update to keep them.
		StatusEffects = StatusEffects.None;
		if ( Status == CreatureStatus.Alive )
		{
			foreach( Buff buff in Buffs )
			{
				buff.Update( manager, this );
			}
		
			// Expired buffs are removed after the loop because the list cannot change during the
			// foreach.
			Buffs.RemoveAll( (b) => { return !b.IsActive; } );
			
			foreach( Skill skill in Skills )
			{	
				if ( skill is PassiveSkill )
				{
					PassiveSkill ps = skill as PassiveSkill;
					ps.UpdateTurn( manager, this );
				}
			}
		}
		else // if dead
		{
			// Every remaining buff is ended before the list is emptied.
			foreach( Buff buff in Buffs )
			{
				buff.End( this );
			}
			Buffs.Clear();
		}
	}

	/// <summary>
	/// Provides a hint to the XmlSerializer as to what
	/// we can expect. Not implemented (not needed)
	/// </summary>
	public XmlSchema GetSchema() { return(null); }

    /// <summary>
    /// Performs the custom reading of the XML
    /// </summary>
    /// <param name="reader">Reader.</param>
    public virtual void ReadXml(XmlReader reader)
    {
		Serialize.ReadObject( reader, typeof(Creature), this );        
    }   
                
    /// <summary>
    /// Performs the custom writing of the XML
    /// </summary>
    /// <param name="writer">Writer.</param>
    public virtual void WriteXml(XmlWriter writer)
    {
		// Clearing first means the saved Effects list is always empty, and the in-memory list is
		// also emptied by every save.
		Effects.Clear();
		Serialize.WriteObject( writer, typeof(Creature), this);						
    }

}
