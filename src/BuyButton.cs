/*
 * Store menu button: on start it fills optional price and hint-count labels from GameManager
 * values, and once the game is unlocked it swaps the locked button for the unlocked one and hides
 * the restore button. On release it dispatches on its own label text to a Soomla purchase, a
 * transaction restore or a return to the start menu.
 */
using UnityEngine;
using Soomla.Store;



public class BuyButton: MenuButton {

	public GameObject unlockPriceGO;
	public GameObject hintsTotalGO;
	public GameObject hintsPriceGO;
	public GameObject unlockButtonGO;
	public GameObject lockButtonGO;
	public GameObject restoreGO;

	public override void Start(){
		base.Start();
		if (unlockPriceGO) {
			TextMesh unlockPriceText =  unlockPriceGO.GetComponentInChildren<TextMesh> ();
			unlockPriceText.text = GameManager.unlockPrice;
		}
		if (hintsPriceGO) {
			TextMesh hintsTotalText =  hintsTotalGO.GetComponentInChildren<TextMesh> ();
			hintsTotalText.text = "Hints " + GameManager.numHints;
			TextMesh hintsPriceText =  hintsPriceGO.GetComponentInChildren<TextMesh> ();
			hintsPriceText.text = GameManager.hintsPrice;
		}
		if (unlockButtonGO && lockButtonGO && GameManager.gameUnlocked){
			restoreGO.SetActive(false);
			lockButtonGO.SetActive(false);
			unlockButtonGO.SetActive(true);
		}
	}

	public override void OnMouseUp(){
		base.OnMouseUp();
		// The label text is the action key, so a scene label that matches none of these cases gets
		// only the base handling.
		switch (thisMesh.text)
		{
		case "320 NEW LEVELS":
			GameManager.print("Unlock game");
			StoreInventory.BuyItem ("com.obvavex.ftb.unlock");
			break;
		case "PACK OF 50 HINTS":
			GameManager.print("Buy 50 hints");
			StoreInventory.BuyItem ("com.obvavex.ftb.hints");
			break;
		case "RESTORE PURCHASE":
			GameManager.print("Restore purchase");
			SoomlaStore.RestoreTransactions ();
			break;
		case "BACK":
			loadLevel("startMenu");
			break;
		}
	}


}
