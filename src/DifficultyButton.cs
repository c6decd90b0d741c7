/*
 * Difficulty menu button that labels itself from GameManager.diffDescription by its index and
 * shows an optional child named explanation only while hovered. On release it stores its index as
 * the current difficulty, then loads the level menu or, for BACK, the start menu.
 */
using UnityEngine;


public class DifficultyButton: MenuButton {
	public int difficultyValue;
	Transform explanation;

	public override void Start(){
		base.Start();
		explanation = transform.FindChild ("explanation");
		// A negative difficultyValue keeps the scene's label instead of indexing diffDescription,
		// yet that value is still stored in currentDifficulty on release.
		if(difficultyValue >= 0){
			thisMesh.text = GameManager.diffDescription[difficultyValue];
		}
		thisMesh.color = GameManager.menuColourNormal;
		if(explanation != null){
			explanation.gameObject.SetActive(false);
		}
	}

	public override void OnMouseEnter(){
		base.OnMouseEnter ();
		if(explanation != null){
			explanation.gameObject.SetActive(true);
		}
	}

	public override void OnMouseExit(){
		base.OnMouseExit ();
		if(explanation != null){
			explanation.gameObject.SetActive(false);
		}
	}

	public override void OnMouseUp(){
		base.OnMouseUp();

		GameManager.currentDifficulty = difficultyValue;

		switch (thisMesh.text)
		{
		case "BACK":
			loadLevel("startMenu");
			break;
		default:
			GameManager.print("Difficulty is " + thisMesh.text + " = " + GameManager.currentDifficulty);
			loadLevel("levelMenu");
			break;
		}

	}

}
