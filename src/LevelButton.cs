/*
 * Level-select button that ignores hover and release while isLocked is set. Otherwise BACK returns
 * to the difficulty menu, and any other label is parsed as the level number to start, so it must
 * be an integer.
 */
using UnityEngine;

public class LevelButton : MenuButton {
	[HideInInspector]
	public bool isLocked;

	public override void OnMouseEnter(){
		if (!isLocked){
			base.OnMouseEnter ();
		}
	}

	public override void OnMouseExit(){
		if (!isLocked){
			base.OnMouseExit ();
		}
	}


	public override void OnMouseUp(){
		if (!isLocked){
			base.OnMouseUp();

			switch (thisMesh.text)
			{
			case "BACK":
				loadLevel("difficultyMenu");
				break;
			default:
				GameManager.print("Switch to puzzle " + thisMesh.text);
				GameManager.currentLevel = int.Parse(thisMesh.text);
				loadLevel("startLevel");
				break;
			}
		}
	}


}
