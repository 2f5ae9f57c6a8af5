/// <summary>
/// Payload of HoneyMonitor.OnHoneyCollected: how much honey one pickup gave and whether it was a
/// honeycomb.
/// </summary>
public class HoneyEventArg
{
	public int Amount { get; private set; }
	public bool IsHoneyComb { get; private set; }

	public HoneyEventArg(int amount, bool isHoneyComb)
	{
		Amount = amount;
		IsHoneyComb = isHoneyComb;
	}
}
