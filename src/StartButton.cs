/*
 * Start-menu buttons that open the options, difficulty or store scene according to their label. On
 * start they show the store button only when the store is both ready and enabled, and otherwise
 * show an unavailable label.
 */
using UnityEngine;

public class StartButton : MenuButton {
	public GameObject storeOnButton;
	public GameObject storeUnavailableLabel;

	public override void Start () {
		base.Start();
		// Buttons lacking either store object skip the store check entirely.
		if (!storeOnButton || !storeUnavailableLabel) {
			return;
		}
		if (GameManager.storeReady && GameManager.storeEnabled) {
			storeOnButton.SetActive(true);
			storeUnavailableLabel.SetActive(false);
		} else {
			storeOnButton.SetActive(false);
			storeUnavailableLabel.SetActive(true);
		}
	}
	
	public override void OnMouseUp() {
		base.OnMouseUp();
		switch (thisMesh.text) {
			case "OPTIONS":
				loadLevel("optionsMenu");
				break;
			case "PLAY":
				loadLevel("difficultyMenu");
				break;
			case "STORE":
				loadLevel("buyMenu");
				break;
		}
	}
}
