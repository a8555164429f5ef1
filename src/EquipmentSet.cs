using System;

public class EquipmentSet
{
	public EquippableItem[] Items = new EquippableItem[(int)EquipmentSlots.size]; // by slot, null where nothing is worn

	public EquippableItem GetItem( EquipmentSlots slot )
	{
		return Items[(int)slot];
	}

	public void SetItem( EquipmentSlots slot, EquippableItem item )
	{
		Items[(int)slot] = item;
	}
}
