/*
 * Credits screen button whose only action, for a BACK label, is returning to the options menu.
 */
using UnityEngine;

public class CreditsButton : MenuButton {
	CreditsScroller scroller;

	public override void OnMouseUp(){
		base.OnMouseUp();
		switch (thisMesh.text)
		{
		case "BACK":
			loadLevel("optionsMenu");
			break;
		}
	}
}
