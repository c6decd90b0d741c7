/*
 * Defines the Soomla store catalogue: a lifetime good that unlocks the full game, a hint currency
 * and a market-bought pack of 50 hints. Each getter returns a new array wrapping the same static
 * instances.
 */
using System.Security;
using Soomla;
using Soomla.Store;

public class MyStoreAssets : IStoreAssets {

	public const string PURCHASE_UNLOCK_ID = "com.obvavex.ftb.unlock";
	public const string PURCHASE_HINT_PACK_ID = "com.obvavex.ftb.hints";
	public const string HINT_CURRENCY_ID = "currency_hints";
	
	/// <summary>
	/// The same ID serves as both the item ID and the market product ID.
	/// </summary>
	public static VirtualGood UNLOCK = new LifetimeVG(
		"Unlock",
		"Buy full game",
		PURCHASE_UNLOCK_ID,
		new PurchaseWithMarket(PURCHASE_UNLOCK_ID, 1.49)
		);
	public static VirtualCurrency HINTS = new VirtualCurrency(
		"Hints",
		"Helpful hints",
		HINT_CURRENCY_ID
		);
	/// <summary>
	/// The pack credits HINTS by matching HINT_CURRENCY_ID, so both must use one ID.
	/// </summary>
	public static VirtualCurrencyPack HINT_PACK = new VirtualCurrencyPack(
		"50 Hints",
		"Pack of 50 hints",
		PURCHASE_HINT_PACK_ID,
		50,
		HINT_CURRENCY_ID,
		new PurchaseWithMarket(PURCHASE_HINT_PACK_ID, 0.79)
		);
	
	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{HINTS};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{UNLOCK};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{HINT_PACK};
	}
	
	/// <summary>
	/// Empty array, so no categories are defined.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
