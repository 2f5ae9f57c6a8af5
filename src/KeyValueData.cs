/// <summary>
/// One dictionary entry as XML can store it (Collectable.Data.KeyValueList).
/// </summary>
public class KeyValueData
{
	public KeyValueData() { }

	public KeyValueData(string key, string value)
	{
		Key = key;
		Value = value;
	}

	public string Key { get; set; }

	public string Value { get; set; }
}
