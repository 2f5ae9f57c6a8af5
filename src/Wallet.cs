using UnityEngine;

/// <summary>
/// The coin balance, saved in "Wallet.xml" on every change.
/// </summary>
public static class Wallet
{
	public class Data : PersistentData
	{
		private static string fileName = "Wallet.xml";

		public int coins;

		public Data() : base(fileName)
		{
		}

		public Data(int coins) : base(fileName)
		{
			this.coins = coins;
		}

		public static Data Load()
		{
			Data data = (Data)new Data().ReadXML();
			return data ?? new Data();
		}
	}

	public static event System.Action<int> OnCoinsUpdated;

	// Read from the file each time, so a restart (or another data folder) shows the saved balance.
	public static int CurrentCoins
	{
		get { return Data.Load().coins; }
	}

	public static bool HasCoins(int amount)
	{
		return CurrentCoins >= amount;
	}

	public static void UseCoins(int amount)
	{
		SetCoins(CurrentCoins - amount);
	}

	public static void AddCoins(int amount)
	{
		SetCoins(CurrentCoins + amount);
	}

	private static void SetCoins(int coins)
	{
		new Data(coins).WriteXML();
		if(OnCoinsUpdated != null)
			OnCoinsUpdated(coins);
	}
}
