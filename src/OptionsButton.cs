/*
 * Options-menu buttons that know their role only from their label text and rewrite that text to
 * show the current setting. Start fills in the placeholder labels "OFFSET" and "SOUND". Each
 * release then advances the setting or changes scene, relabels the button and saves preferences.
 */
using UnityEngine;

public class OptionsButton : MenuButton {	
	public override void Start () {
		base.Start();
		if (thisMesh.text == "OFFSET") {
			thisMesh.text = GameManager.dragOffset == 0f ? "NO OFFSET" : (GameManager.dragOffset < 0f ? "LEFT" : "RIGHT") + " OFFSET";
		}
		if (thisMesh.text == "SOUND") {
			thisMesh.text = "SOUND " + (GameManager.soundOn ? "ON" : "OFF");
		}
	}
	
	public override void OnMouseUp() {
		base.OnMouseUp();
		// With a positive dragOffsetAmount the offset cycles NO → LEFT (negative) → RIGHT
		// (positive) → NO, because each new label comes from the sign of the new value.
		switch (thisMesh.text) {
			case "LEFT OFFSET":
				GameManager.dragOffset = GameManager.dragOffsetAmount;
				thisMesh.text = GameManager.dragOffset == 0f ? "NO OFFSET" : (GameManager.dragOffset < 0f ? "LEFT" : "RIGHT") + " OFFSET";
				break;
			case "RIGHT OFFSET":
				GameManager.dragOffset = 0f;
				thisMesh.text = GameManager.dragOffset == 0f ? "NO OFFSET" : (GameManager.dragOffset < 0f ? "LEFT" : "RIGHT") + " OFFSET";
				break;
			case "NO OFFSET":
				GameManager.dragOffset = -GameManager.dragOffsetAmount;
				thisMesh.text = GameManager.dragOffset == 0f ? "NO OFFSET" : (GameManager.dragOffset < 0f ? "LEFT" : "RIGHT") + " OFFSET";
				break;
			case "SOUND ON":
			case "SOUND OFF":
				GameManager.soundOn = !GameManager.soundOn;
				thisMesh.text = "SOUND " + (GameManager.soundOn ? "ON" : "OFF");
				break;
			case "CREDITS":
				loadLevel("creditsMenu");
				break;
			case "BACK":
				loadLevel("startMenu");
				break;
		}
		// Preferences are saved after every release, including the navigation cases.
		GameManager.savePrefs();
	}
}
