/*
 * On Start, builds a game item for each listed ID found in the item database, gives it a random
 * quality and level, and equips it on this object's InvEquipment, adding one if absent; afterwards
 * the script removes itself.
 */
using UnityEngine;

/// <summary>
/// Example script that will equip all items in the currently active item database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();

			if (equipment == null)
				equipment = gameObject.AddComponent<InvEquipment>();

			int qualities = 12;
			
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int iid = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(iid);
				
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(iid, baseItem);
					// Integer Random.Range excludes its upper bound, so quality is drawn from 0 to
					// 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualities);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + iid);
			}
		}
		Destroy(this);
	}
}
