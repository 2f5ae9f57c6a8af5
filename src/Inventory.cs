using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The inventory: the scene's Item objects, found on first use, and their saved state
/// ("Inventory.xml").
/// </summary>
public static class Inventory
{
	public class Entry
	{
		[XmlAttribute] public string id;
		[XmlAttribute] public bool purchased;
		[XmlAttribute] public bool equipped;
		[XmlAttribute] public int quantity;
		[XmlAttribute] public int level;
	}

	public class Data : PersistentData
	{
		private static string fileName = "Inventory.xml";

		public List<Entry> items;

		public Data() : base(fileName)
		{
			items = new List<Entry>();
		}

		public static Data Load()
		{
			Data data = (Data)new Data().ReadXML();
			return data ?? new Data();
		}
	}

	public static event System.Action OnItemsUpdated;

	private static List<Item> items;
	private static Data data;

	internal static List<Item> Items
	{
		get
		{
			Refresh();
			return items;
		}
	}

	public static Item GetItem(string id)
	{
		return Items.Find(i => i.ID == id);
	}

	public static List<InAppItem> GetInAppItems()
	{
		List<InAppItem> inAppItems = new List<InAppItem>();
		foreach(Object o in Object.FindObjectsOfType(typeof(InAppItem)))
			inAppItems.Add((InAppItem)o);
		return inAppItems;
	}

	public static void Persist()
	{
		Refresh();
		data.WriteXML();
	}

	internal static void Updated()
	{
		if(OnItemsUpdated != null)
			OnItemsUpdated();
	}

	internal static Entry GetState(string id)
	{
		Refresh();
		Entry entry = data.items.Find(e => e.id == id);
		if(entry == null)
		{
			entry = new Entry();
			entry.id = id;
			data.items.Add(entry);
		}
		return entry;
	}

	// Looks the items up again while none are known or once the known ones are destroyed (a new
	// scene or a restart); the saved state is read again after such a restart.
	private static void Refresh()
	{
		bool gone = items != null && items.Exists(i => i == null);
		if(items == null || items.Count == 0 || gone)
		{
			items = new List<Item>();
			foreach(Object o in Object.FindObjectsOfType(typeof(Item)))
				items.Add((Item)o);
		}
		if(data == null || gone)
			data = Data.Load();
	}
}
