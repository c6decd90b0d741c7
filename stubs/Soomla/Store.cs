// Stand-in for the Soomla store and the app store's billing behind it (not Soomla's code). It
// keeps balances across runs as the store does on a phone. A purchase through the market answers
// unpaid and grants nothing; only a test's own call to SoomlaStore.setPaidForTests makes it paid.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Soomla
{
	// The store's saved balances, one "itemId<TAB>balance" line each, under persistentDataPath.
	public static class KeyValueStorage
	{
		/// <summary>
		/// Soomla's own KeyValueStorage gets and sets single string values by key. This stub
		/// instead loads and saves the whole balance table as one text file.
		/// </summary>
		static string file { get { return Path.Combine(Application.persistentDataPath, "store.txt"); } }

		public static Dictionary<string, int> load()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					string[] kv = line.Split('\t');
					values[kv[0]] = int.Parse(kv[1]);
				}
			return values;
		}

		public static void save(Dictionary<string, int> values)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
	}

	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem { ProductId = productId, Price = price }; }
	}

	public class VirtualItem
	{
		public string Name, Description, ItemId;
		public VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	// Owned once and kept.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int amount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = amount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualCategory { }

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
	}

	public static class SoomlaStore
	{
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		internal static bool paid;

		public static void setPaidForTests(bool value) { paid = value; }

		public static void Initialize(IStoreAssets assets)
		{
			items.Clear();
			foreach (VirtualItem i in assets.GetCurrencies()) items[i.ItemId] = i;
			foreach (VirtualItem i in assets.GetGoods()) items[i.ItemId] = i;
			foreach (VirtualItem i in assets.GetCurrencyPacks()) items[i.ItemId] = i;
			StoreEvents.OnSoomlaStoreInitialized();
		}

		// Gives back the lifetime goods bought before; unpaid, nothing was bought.
		public static void RestoreTransactions()
		{
			// Soomla asks the market for earlier purchases. Here, each lifetime good that already
			// holds a saved balance is given 0 more, which only fires OnGoodBalanceChanged.
			foreach (VirtualItem i in items.Values)
				if (i is LifetimeVG && StoreInventory.GetItemBalance(i.ItemId) > 0) StoreInventory.GiveItem(i.ItemId, 0);
		}
	}

	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId)
		{
			int balance;
			return Soomla.KeyValueStorage.load().TryGetValue(itemId, out balance) ? balance : 0;
		}

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = (PurchasableVirtualItem)SoomlaStore.items[itemId];
			if (item.PurchaseType is PurchaseWithMarket && !SoomlaStore.paid)
			{
				Debug.Log("Store: purchase of " + itemId + " not paid, nothing granted");
				return;
			}
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
			else GiveItem(itemId, 1);
		}

		public static void GiveItem(string itemId, int amount)
		{
			Dictionary<string, int> values = Soomla.KeyValueStorage.load();
			VirtualItem item = SoomlaStore.items[itemId];
			int balance;
			values.TryGetValue(itemId, out balance);
			balance += amount;
			// A lifetime good is owned once.
			if (item is LifetimeVG) balance = Math.Min(balance, 1);
			values[itemId] = balance;
			Soomla.KeyValueStorage.save(values);
			if (item is VirtualCurrency) StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, amount);
			else StoreEvents.OnGoodBalanceChanged((VirtualGood)item, balance, amount);
		}

		public static void TakeItem(string itemId, int amount) { GiveItem(itemId, -amount); }
	}
}
