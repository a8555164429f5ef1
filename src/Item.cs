/*
 * A named item; XmlInclude lets XML lists of Item hold EquippableItem entries.
 */
using System;
using System.Xml.Serialization;

[XmlInclude(typeof(EquippableItem))]
public class Item
{
	public string Name; 	// the item's name

	public virtual Item Clone()
	{
		return (Item)MemberwiseClone();
	}
}
