using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Base of the saved records: each subclass is written as XML to its own file under
/// Application.persistentDataPath.
/// </summary>
public class PersistentData
{
	private static Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

	private string fileName;

	public PersistentData(string fileName)
	{
		this.fileName = fileName;
	}

	private string FilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, fileName);
		}
	}

	// Every record class is named "Data", as are the entries it holds, so the runtime type gets its
	// full name as XML type name (one serializer per type, kept).
	private XmlSerializer Serializer
	{
		get
		{
			Type type = GetType();
			XmlSerializer serializer;
			if (!serializers.TryGetValue(type, out serializer))
			{
				XmlAttributeOverrides overrides = new XmlAttributeOverrides();
				XmlAttributes attributes = new XmlAttributes();
				attributes.XmlType = new XmlTypeAttribute(type.FullName.Replace('+', '.'));
				overrides.Add(type, attributes);
				serializer = new XmlSerializer(type, overrides);
				serializers.Add(type, serializer);
			}
			return serializer;
		}
	}

	// Returns the object read from the file, or null when the file is missing or unreadable.
	public PersistentData ReadXML()
	{
		if (!File.Exists(FilePath))
		{
			return null;
		}
		try
		{
			using (FileStream stream = File.OpenRead(FilePath))
			{
				return (PersistentData)Serializer.Deserialize(stream);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("[PersistentData] Cannot read " + fileName + ": " + e.Message);
			return null;
		}
	}

	public void WriteXML()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream stream = File.Create(FilePath))
		{
			Serializer.Serialize(stream, this);
		}
	}

	public void DeleteXML()
	{
		File.Delete(FilePath);
	}
}
