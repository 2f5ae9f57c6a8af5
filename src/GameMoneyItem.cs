/*
 * Sells an item for in-game coins, deducting the price from Wallet only after confirming the
 * balance covers it.
 */
using UnityEngine;

public class GameMoneyItem : ItemPurchase {

    public int price;

    public override string Price {
        get {
            return price.ToString();
        }
        set {
            // Null or empty text sets the price to 0.
            price = string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }
    }

    public override Store.Status Buy() {

        if(!Wallet.HasCoins(price)) return Store.Status.NotEnoughCoins;

        Wallet.UseCoins(price);

        return Store.Status.BuySuccesfull;
    }
}
