// Stand-in for the NGUI widget library's example inventory classes (items, databases, equipment,
// item slots and storage), plain: items are kept and swapped, and a worn item's model is put on the
// wearer's attachment points for its slot; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

	/// <summary>The item's id within its database.</summary>
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>Sprite that item slots show for this item.</summary>
	public string iconName = string.Empty;
	/// <summary>The model put on the wearer's attachment point while the item is worn.</summary>
	public GameObject attachment;
}

[System.Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }

	[SerializeField] int mBaseItemID;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}

	/// <summary>The quality followed by the base item's name.</summary>
	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

/// <summary>A database of base items; every active one in the scene is listed.</summary>
public class InvDatabase : MonoBehaviour
{
	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	/// <summary>The item whose id is (databaseID &lt;&lt; 16) | id16, or null.</summary>
	public static InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16, itemID = id32 & 0xFFFF;
		foreach (InvDatabase db in list)
		{
			if (db.databaseID != dbID) continue;
			foreach (InvBaseItem item in db.items)
				if (item != null && item.id16 == itemID) return item;
		}
		return null;
	}
}

/// <summary>The items worn, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];

	/// <summary>Puts the item in its base item's slot; returns what was there, or the item itself when it can't be worn.</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null) return null;
		if (item.baseItem == null)
		{
			Debug.LogWarning("Can't resolve the item ID of " + item);
			return item;
		}
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>Puts the item (or null) in the slot; returns what was there, or the item itself when its base item belongs to another slot.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse)
		{
			if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
			return item;
		}
		if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		foreach (InvAttachmentPoint ip in GetComponentsInChildren<InvAttachmentPoint>())
			if (ip.slot == slot) ip.Attach(item != null && item.baseItem != null ? item.baseItem.attachment : null);
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse) return null;
		return mItems[(int)slot];
	}
}

/// <summary>A numbered list of item places.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < mItems.Count ? mItems[slot] : null; }

	/// <summary>Puts the item (or null) in the place; returns what was there, or the item itself when the place doesn't exist.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}

/// <summary>
/// A slot showing one item, with pick up and drop: a click (or a drag) on a slot with an item
/// picks it up; a click on a slot while carrying one puts it there and picks up what was there,
/// unless the slot refuses it. The icon shows the item's sprite, the label its name.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	static InvGameItem mDraggedItem;
	InvGameItem mItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (mDraggedItem != null) Drop();
		else if (mItem != null) mDraggedItem = Replace(null);
	}

	void OnDrag(Vector2 delta)
	{
		if (mDraggedItem == null && mItem != null) mDraggedItem = Replace(null);
	}

	void Drop()
	{
		InvGameItem item = Replace(mDraggedItem);
		if (item != mDraggedItem) mDraggedItem = item;
	}

	void Update()
	{
		InvGameItem i = observedItem;
		if (mItem == i) return;
		mItem = i;
		InvBaseItem bi = i != null ? i.baseItem : null;
		if (label != null) label.text = i != null ? i.name : string.Empty;
		if (icon != null)
		{
			bool shown = bi != null && !string.IsNullOrEmpty(bi.iconName);
			if (shown) icon.spriteName = bi.iconName;
			icon.enabled = shown;
		}
	}

	internal static void ResetState() { mDraggedItem = null; }
}
