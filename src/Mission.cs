using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Base of the missions: a subclass counts its events while enabled and calls OnCompleted;
/// MissionManager picks the active ones and saves them.
/// </summary>
public class Mission : MonoBehaviour
{
	public enum Rank
	{
		Novice,
		Regular,
		Advanced,
		Expert,
		Master
	}

	public string id;
	public Rank level;
	public string description;
	public string icon;
	public bool completed;

	protected Dictionary<string, string> descriptionReplaces = new Dictionary<string, string>();

	public string ID
	{
		get { return id; }
	}

	public bool Completed
	{
		get { return completed; }
	}

	public string Icon
	{
		get { return icon; }
	}

	public string Description
	{
		get
		{
			string desc = Localization.instance.Get(description);
			foreach (KeyValuePair<string, string> pair in descriptionReplaces)
			{
				desc = desc.Replace(pair.Key, pair.Value);
			}
			return desc;
		}
	}

	public string MissionCounter
	{
		get { return GetMissionCounter(); }
	}

	public virtual bool CanBeCompleted
	{
		get { return true; }
	}

	protected virtual void Awake()
	{
		// Missions swapped in after a run are not passed through Init by MissionManager.
		Init();
	}

	protected virtual void OnDisable()
	{
	}

	public void Init()
	{
		UpdateDescriptionReplaces();
	}

	public void OnCompleted()
	{
		// Disabling first unsubscribes the counter, so later events cannot complete it again.
		enabled = false;
		completed = true;
		MissionManager.OnCompleted(this);
	}

	public void OnPartialCompleted()
	{
		MissionManager.OnPartialCompleted(this);
	}

	public virtual Data Save()
	{
		return new Data(id, completed);
	}

	public virtual void Restore(Data data)
	{
		id = data.ID;
		completed = data.Completed;
	}

	// Overrides call this first, then add their own "#value".
	protected virtual void UpdateDescriptionReplaces()
	{
		descriptionReplaces.Clear();
	}

	protected virtual string GetMissionCounter()
	{
		return string.Empty;
	}

	// Named apart from Collectable.Data in XML, which uses the same type name.
	[XmlType("MissionData")]
	public class Data : Collectable.Data
	{
		public Data() { }

		public Data(string id, bool completed) : base(id, completed) { }

		public Data(string id, bool completed, Dictionary<string, string> attributes) : base(id, completed, attributes) { }
	}
}
