// Stand-in for NGUI 2.x Localization: texts by key from data/Localization.txt (`key = value` lines; // and # lines are comments).
using System.Collections.Generic;
using System.IO;

public class Localization
{
	static Localization mInstance;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new Localization();
			}
			return mInstance;
		}
	}

	Localization()
	{
		string path = Path.Combine(System.AppContext.BaseDirectory, "data", "Localization.txt");
		if (!File.Exists(path))
		{
			return;
		}
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("//") || line.StartsWith("#"))
			{
				continue;
			}
			// Like NGUI's reader, a written \n is a line break.
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	// A missing key comes back unchanged.
	public string Get(string key)
	{
		string value;
		return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
	}

	public static string Localize(string key)
	{
		return instance.Get(key);
	}
}
