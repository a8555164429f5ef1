using System;

public enum EquipmentSlots
{
	Weapon,
	Armor,
	size
}

public class EquippableItem : Item
{
	public EquipmentSlots Slot; 	// the slot the item is worn in
	public CreatureState State = new CreatureState(); 	// added to the wearer's stats
	public CreatureAttributes Attributes = new CreatureAttributes(); 	// added to the wearer's attributes
	public CreatureResistances Resistances = new CreatureResistances(); 	// added to the wearer's resistances

	public EquipmentSlots GetSlot()
	{
		return Slot;
	}

	public bool CanEquip( Creature creature, EquipmentSlots slot )
	{
		return slot == Slot;
	}

	public override Item Clone()
	{
		EquippableItem item = (EquippableItem)base.Clone();
		item.State = State.Clone();
		item.Attributes = Attributes.Clone();
		item.Resistances = Resistances.Clone();
		return item;
	}
}
