/*
 * Bootstrap script: it copies inspector toggles, sounds, colours and the falling-cube container
 * into GameManager's static fields, starts the Soomla store, saves preferences and loads the start
 * menu. Store events then update GameManager's prices, hint count and unlock flag as the store
 * reports them.
 */
using UnityEngine;
using Soomla.Store;

public class StartGame : MonoBehaviour {
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	public AudioClip buttonOverSound;
	public AudioClip buttonPressSound;
	public AudioClip pickupSound;
	public AudioClip putdownSound;
	public AudioClip whooshSound;
	
	public GameObject FallingCubeContainer;
	
	public Color menuColourNormal;
	public Color menuColourOver;
	public Color menuColourLocked;
	
	public bool editorOn = false;
	public bool debugOn = false;
	public bool clearStarsAndFirstRun = false;	

	private void Start() {
		GameManager.setToggles(editorOn, debugOn, clearStarsAndFirstRun);
		GameManager.setSounds(menuMusic, gameMusic, buttonOverSound, buttonPressSound, whooshSound, pickupSound, putdownSound);
		GameManager.setColours(menuColourNormal, menuColourOver, menuColourLocked);
		GameManager.FallingCubeContainer = FallingCubeContainer;
		// Handlers are attached before Initialize, so an initialized event raised during that call
		// still reaches them.
		StoreEvents.OnSoomlaStoreInitialized += onStoreReady;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		SoomlaStore.Initialize(new MyStoreAssets());
		GameManager.savePrefs();
		Application.LoadLevel("startMenu");
	}

	private static void onStoreReady() {
		// Prices are shown to two decimals, so 0.99 becomes "$0.99" and 2 becomes "$2.00".
		GameManager.unlockPrice = "$" + ((PurchaseWithMarket)MyStoreAssets.UNLOCK.PurchaseType).MarketItem.Price.ToString("0.00");
		GameManager.hintsPrice = "$" + ((PurchaseWithMarket)MyStoreAssets.HINT_PACK.PurchaseType).MarketItem.Price.ToString("0.00");
		GameManager.numHints = StoreInventory.GetItemBalance(MyStoreAssets.HINT_CURRENCY_ID);
		// Owning at least one unlock item marks the game unlocked.
		GameManager.gameUnlocked = StoreInventory.GetItemBalance(MyStoreAssets.PURCHASE_UNLOCK_ID) > 0;
		GameManager.storeReady = true;
	}

	private static void onCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) {
		// The balance of the currency that changed becomes the new hint count.
		GameManager.numHints = balance;
	}

	private static void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
		if (good.ItemId == MyStoreAssets.PURCHASE_UNLOCK_ID) {
			GameManager.gameUnlocked = balance > 0;
		}
	}
}
