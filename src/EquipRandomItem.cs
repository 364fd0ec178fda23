/*
 * On click, equips a randomly chosen item from the first database's list on the assigned
 * equipment, with random quality and level; it returns early if equipment is unset or the list is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script that will equip an item from the specified database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		
		List<InvBaseItem> list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		int qualities = 12;
		int index = Random.Range(0, list.Count);
		InvBaseItem baseItem = list[index];

		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualities);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
