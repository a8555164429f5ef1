/*
 * Tests the creature rules against the Warrior row read from the class CSV and the first wizard's
 * bonuses. They cover damage and resistances, kill counting, stat rebuilds, starting equipment,
 * skill ranks, buffs, attack time, XML round trips and CSV parsing. The helpers build bare items,
 * Bless buffs and chained skills, so each test sets only the fields it checks. Warrior is the
 * shared ClassManager instance, so any test that changes it must undo the change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The Warrior of Classes.csv: Attack 5, Defense 5, Dodge 2, Critical 1, HP 60, MP none;
// Strength 8, Endurance 8, Agility 4, Speed 4, Intelligence 2, Will 3. The first wizard, the
// Warlock, adds 2 Attack and 1 Critical.
public class CreatureTests : SceneTest
{
	/// <summary>
	/// The class list's first entry, which ClassManagerReadsEachColumn pins as the Warrior.
	/// </summary>
	private static CharacterClass Warrior { get { return ClassManager.Instance.Classes[0]; } }

	private static EquippableItem NewItem( string name, EquipmentSlots slot )
	{
		EquippableItem item = new EquippableItem();
		item.Name = name;
		item.Slot = slot;
		return item;
	}

	/// <summary>
	/// Each call makes a fresh Bless buff, so two calls give separate buffs that AddBuff must merge
	/// by skill name.
	/// </summary>
	private static Buff NewBless( int duration )
	{
		Buff buff = new Buff();
		buff.SkillName = "Bless";
		buff.Duration = duration;
		buff.StatusEffects = StatusEffects.Blessed;
		return buff;
	}

	/// <summary>
	/// Previous links a rank to the rank below it, which GetTaughtSkill and TeachSkill walk back
	/// through.
	/// </summary>
	private static Skill NewSkill( string name, Skill previous )
	{
		Skill skill = new Skill();
		skill.Name = name;
		skill.Previous = previous;
		return skill;
	}

	[Fact]
	public void DamageResistsAndCountsKills()
	{
		Scene();
		Character hero = NewHero( "Hero" );
		hero.ModResistances.Fire = 30;
		hero.UpdateStats();
		// Damage returns the HP actually lost: 25 Fire damage against 30 resistance is expected to
		// cost 17.
		Assert.Equal( 17, hero.Damage( 25, DamageTypes.Fire ) );
		Assert.Equal( hero.Stats.MaxHP - 17, hero.Stats.HP );
		hero.ModResistances.Fire = 200; // heals 100, of which 17 fit under MaxHP
		hero.UpdateStats();
		Assert.Equal( -17, hero.Damage( 100, DamageTypes.Fire ) );
		Assert.Equal( hero.Stats.MaxHP, hero.Stats.HP );

		// The global counter is read first because Game.Stats carries over from other tests; only
		// the increase of 2 is checked.
		int killed = Game.Stats.MonstersKilled;
		for ( int i = 0; i < 2; i ++ )
		{
			Monster monster = new Monster( Warrior );
			monster.Name = "Test Goblin";
			monster.UpdateStats();
			monster.Heal();
			monster.Damage( 1000, DamageTypes.Neutral );
		}
		Assert.Equal( killed + 2, Game.Stats.MonstersKilled );
		// AdjustValue with 0 serves as a read of the counter.
		Assert.Equal( 2, FlowController.WizardStats[0].AdjustValue( "# Test Goblin Killed", 0 ) );
		Assert.Equal( 2, FlowController.WizardStats[0].AdjustValue( "MonsterKilled", 0 ) );
		Assert.Equal( 2, WorldDB.AdjustValue( "# Test Goblin Killed", 0 ) );
		// The entry message must appear once, though two goblins of the same name die.
		Assert.Single( MessageLog.Messages, "New monster entry: Test Goblin" );

		// A combat-only buff must be switched off when its owner dies.
		Buff bless = NewBless( 5 );
		bless.CombatOnly = true;
		hero.AddBuff( bless );
		hero.Damage( 1000, DamageTypes.Neutral );
		Assert.False( bless.IsActive );
		Assert.Equal( 1, hero.Info.AdjustValue( "Deaths", 0 ) );
		Assert.Contains( "Hero was killed!", MessageLog.Messages );

		// In an adventure battle a hero's death is not announced, unlike the death above.
		GameObject adventure = new GameObject( "AdventureManager" );
		adventure.AddComponent<TurnManager>().Mode = TurnManager.TurnModes.Battle;
		Game.SetMode( GameMode.Adventure );
		NewHero( "Other" ).Damage( 1000, DamageTypes.Neutral );
		UnityEngine.Object.Destroy( adventure );
		Assert.DoesNotContain( "Other was killed!", MessageLog.Messages );
	}

	[Fact]
	public void UpdateStatsAddsEquipmentSkillsModsAttributesAndPower()
	{
		Character hero = new Character( Warrior );
		EquippableItem sword = NewItem( "Sword", EquipmentSlots.Weapon );
		sword.State.Attack = 3;
		sword.Attributes.Strength = 2;
		hero.Equipment.SetItem( EquipmentSlots.Weapon, sword );
		PassiveSkill toughness = new PassiveSkill();
		toughness.State.MaxHP = 10;
		toughness.Resistances.Fire = 20;
		hero.Skills.Add( toughness );
		hero.ModStats.Defense = -100;
		hero.UpdateStats();
		// The expected Attack is the base 5, the sword's 3, the wizard's 2, then the attribute
		// terms 10 and 4 / 2. Strength is 10 after the sword's 2 is added to the Warrior's 8.
		Assert.Equal( 5 + 3 + 2 + 10 + 4 / 2, hero.Stats.Attack );
		Assert.Equal( 1 + 4 + 8 / 2, hero.Stats.Defense ); // clamped to 1 before the attributes
		Assert.Equal( 1 + 1, hero.Stats.Critical );
		// The expected MaxHP is the base 60, toughness's 10, and 2 for each of the 8 Endurance
		// points.
		Assert.Equal( 60 + 10 + 2 * 8, hero.Stats.MaxHP );
		Assert.Equal( 20, hero.Resistances.Fire );
		Assert.Equal( 10, hero.Attributes.Strength );
		Assert.Equal( 0, hero.Stats.HP ); // a rebuild never raises HP...
		hero.Heal();
		hero.Skills.Clear();
		hero.UpdateStats();
		Assert.Equal( 60 + 2 * 8, hero.Stats.HP ); // ...but cuts it to a lower MaxHP

		// Only the level and the two base sets are given, and the expected 129 is 29 above the 100
		// that the base MaxHP and Endurance account for.
		Monster monster = new Monster( Warrior );
		monster.Level = 18;
		monster.BaseStats = new CreatureState();
		monster.BaseStats.MaxHP = 98; // Endurance, clamped to 1, adds 2
		monster.BaseAttributes = new CreatureAttributes();
		monster.BaseAttributes.Strength = 10;
		monster.UpdateStats();
		Assert.Equal( 129, monster.Stats.MaxHP );
		Assert.Equal( 11, monster.Attributes.Strength );
	}

	[Fact]
	public void SetStartingEquipmentEquipsCopiesAndFillsHP()
	{
		EquippableItem club = NewItem( "Club", EquipmentSlots.Weapon );
		EquippableItem sword = NewItem( "Sword", EquipmentSlots.Weapon );
		EquippableItem mail = NewItem( "Mail", EquipmentSlots.Armor );
		mail.State.MaxHP = 15;
		// The two weapons compete for one slot: the later Sword is equipped and the earlier Club
		// goes to Game.Inventory.
		Warrior.StartingEquipment.AddRange( new EquippableItem[] { club, sword, mail } );
		Character hero = new Character( Warrior );
		hero.SetStartingEquipment();
		// Warrior is shared by every test, so its list is emptied as soon as the hero is built.
		Warrior.StartingEquipment.Clear();

		EquippableItem weapon = hero.Equipment.GetItem( EquipmentSlots.Weapon );
		Assert.Equal( "Sword", weapon.Name );
		// The equipped item is a copy, not the list's own object.
		Assert.NotSame( sword, weapon );
		Assert.Equal( "Mail", hero.Equipment.GetItem( EquipmentSlots.Armor ).Name );
		Assert.Equal( "Club", Assert.Single( Game.Inventory ).Name );
		// SetStartingEquipment fills HP to the new MaxHP, 60 + 15 + 16 = 91.
		Assert.Equal( 60 + 15 + 2 * 8, hero.Stats.HP );
		Assert.Equal( hero.Stats.MaxHP, hero.Stats.HP );
		// The Warrior has no MP column, yet MP comes out as 2 for each of its 3 Will points.
		Assert.Equal( 2 * 3, hero.Stats.MP );
	}

	[Fact]
	public void TeachSkillTeachesEarlierRanksFirstThenReplacesThem()
	{
		Character hero = NewHero( "Hero" );
		Skill rank1 = NewSkill( "Fireball I", null );
		Skill rank2 = NewSkill( "Fireball II", rank1 );
		Skill rank3 = NewSkill( "Fireball III", rank2 );
		// GetTaughtSkill walks down the Previous chain to the lowest rank not yet known, here
		// Fireball I.
		Assert.Same( rank1, hero.GetTaughtSkill( rank3 ) );
		// With true, the lowest missing rank is taught in place of the one asked for.
		hero.TeachSkill( rank2, true );
		Assert.Equal( new Skill[] { rank1 }, hero.Skills );
		Assert.Contains( "Hero learned Fireball I", MessageLog.Messages );
		Assert.Same( rank2, hero.GetTaughtSkill( rank2 ) );
		// With false, rank2 replaces rank1 in the list rather than being added beside it.
		hero.TeachSkill( rank2, false );
		Assert.Equal( new Skill[] { rank2 }, hero.Skills );
		Assert.False( hero.CanTeachSkill( rank2 ) );

		Skill meteor = NewSkill( "Meteor", null );
		meteor.Requirements.Add( rank3 );
		// A requirement is met only by knowing that exact rank, so Meteor waits for Fireball III.
		Assert.False( hero.CanTeachSkill( meteor ) );
		hero.TeachSkill( rank3, false );
		Assert.True( hero.CanTeachSkill( meteor ) );
	}

	[Fact]
	public void BuffsExtendSetEffectsAndExpire()
	{
		Character hero = NewHero( "Hero" );
		// A second Bless extends the first: 2 + 1 gives one buff lasting 3 turns.
		hero.AddBuff( NewBless( 2 ) );
		hero.AddBuff( NewBless( 1 ) );
		Buff bless = Assert.Single( hero.Buffs );
		Assert.Equal( 3, bless.Duration );
		Assert.Equal( StatusEffects.Blessed, hero.StatusEffects );
		PassiveSkill curse = new PassiveSkill();
		curse.StatusEffects = StatusEffects.Cursed;
		hero.Skills.Add( curse );
		// UpdateTurn recomputes StatusEffects from both buffs and passive skills, and it takes a
		// turn off each buff.
		hero.UpdateTurn( null );
		Assert.Equal( StatusEffects.Blessed | StatusEffects.Cursed, hero.StatusEffects );
		Assert.Equal( 2, bless.Duration );
		hero.UpdateTurn( null );
		hero.UpdateTurn( null );
		Assert.Empty( hero.Buffs );
		// One more turn passes after the buff list empties before only Cursed is expected.
		hero.UpdateTurn( null );
		Assert.Equal( StatusEffects.Cursed, hero.StatusEffects );

		bless = NewBless( 5 );
		hero.AddBuff( bless );
		// At 0 HP a turn drops every buff and clears every status effect, the skill's Cursed
		// included.
		hero.Stats.HP = 0;
		hero.UpdateTurn( null );
		Assert.Empty( hero.Buffs );
		Assert.False( bless.IsActive );
		Assert.Equal( StatusEffects.None, hero.StatusEffects );
	}

	[Fact]
	public void AttackTimeStaysWithinItsBounds()
	{
		Character hero = NewHero( "Hero" );
		// The time has a random part, so 200 draws test both bounds.
		for ( int i = 0; i < 200; i ++ )
		{
			hero.Attributes.Speed = 1; // 96 plus 4d10
			Assert.InRange( hero.GetAttackTime(), 100, 136 );
			hero.Attributes.Speed = 2000; // at least 1, plus 4d10
			Assert.InRange( hero.GetAttackTime(), 5, 41 );
		}
	}

	/// <summary>
	/// The XML is turned into a string so that two serializations can be compared as text.
	/// </summary>
	private static string WriteXml( Creature creature )
	{
		using ( MemoryStream stream = new MemoryStream() )
		{
			XMLSerializer.SerializeObject( stream, creature );
			return Encoding.UTF8.GetString( stream.ToArray() );
		}
	}

	[Fact]
	public void CharacterReadsBackFromXml()
	{
		Character hero = NewHero( "Hero" );
		hero.Equipment.SetItem( EquipmentSlots.Weapon, NewItem( "Sword", EquipmentSlots.Weapon ) );
		PassiveSkill toughness = new PassiveSkill();
		toughness.State.MaxHP = 10;
		hero.Skills.Add( toughness );
		hero.AddBuff( NewBless( 3 ) );
		hero.UpdateStats();
		string xml = WriteXml( hero );

		Character back = XMLSerializer.DeserializeObject<Character>( xml );
		Assert.Equal( "Hero", back.Name );
		// Class comes back as the same ClassManager instance, not as a new copy.
		Assert.Same( Warrior, back.Class );
		Assert.Equal( hero.Stats.MaxHP, back.Stats.MaxHP );
		Assert.Equal( "Sword", back.Equipment.GetItem( EquipmentSlots.Weapon ).Name );
		Assert.Null( back.Equipment.GetItem( EquipmentSlots.Armor ) );
		Assert.Equal( 10, Assert.IsType<PassiveSkill>( Assert.Single( back.Skills ) ).State.MaxHP );
		Assert.Equal( 3, Assert.Single( back.Buffs ).Duration );
		// Writing the object read back gives the same XML, so nothing is lost or reordered.
		Assert.Equal( xml, WriteXml( back ) );
	}

	[Fact]
	public void ClassManagerReadsEachColumn()
	{
		List<CharacterClass> classes = ClassManager.Instance.Classes;
		Assert.Equal( new string[] { "Warrior", "Rogue", "Mage" }, classes.ConvertAll( ( c ) => { return c.Name; } ) );
		CharacterClass rogue = classes[1];
		Assert.Equal( "Stab", rogue.BaseAttack.Name );
		CreatureState s = rogue.BaseStats;
		// The values are listed in the CSV's column order for stats, then attributes, then
		// resistances.
		Assert.Equal( new int[] { 4, 3, 8, 5, 45, 10, 45, 10 },
			new int[] { s.Attack, s.Defense, s.Dodge, s.Critical, s.HP, s.MP, s.MaxHP, s.MaxMP } );
		CreatureAttributes a = rogue.BaseAttributes;
		Assert.Equal( new int[] { 5, 6, 9, 8, 3, 2 },
			new int[] { a.Strength, a.Endurance, a.Agility, a.Speed, a.Intelligence, a.Will } );
		CreatureResistances r = rogue.BaseResistances;
		Assert.Equal( new int[] { 0, 5, 0, 0, 0, 0, 15 },
			new int[] { r.Neutral, r.Air, r.Earth, r.Fire, r.Water, r.Light, r.Dark } );
		Assert.Equal( 0, classes[0].BaseStats.MP ); // the Warrior's MP column is empty
		// A cell that is not a number reads as 0, as an empty cell does.
		Assert.Equal( 0, CsvParser.ReadInt( "n/a" ) );
	}
}
