/*
 * End-of-level panel button. On release it clears gameMenuOn, slides the panel off to local X -50
 * over 0.6 s, and by its label schedules a replay, a return to the level menu or an advance to the
 * next level for when the slide ends. Start keeps the screen awake.
 */
using UnityEngine;
using Soomla.Store;


public class EndGameMenuButton : MenuButton {
	public GameObject menuContainer;


	public override void Start(){
		base.Start();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
	}

	public override void OnMouseUp(){
		base.OnMouseUp();

		GameManager.gameMenuOn = false;
		LeanTween.moveLocalX(menuContainer, -50, 0.6f).setEase(LeanTweenType.easeInSine);

		switch (thisMesh.text)
		{
		case "REPLAY":
			GameManager.print("REPLAY chosen");
			Invoke("replayLevel", 0.6f);
			break;
		case "MENU":
			GameManager.print("MENU chosen");
			Invoke("toMenu", 0.65f);
			break;
		case "NEXT":
			Invoke ("nextLevel", 0.6f); 
			break;
		}
	}

	void toMenu(){
		GameManager.setMenuMusic();		
		GameManager.FallingCubeContainer.transform.parent = null;
		Application.LoadLevel("levelMenu");
	}

	void replayLevel(){
		GameManager.FallingCubeContainer.transform.parent = null;
		Application.LoadLevel("startLevel");
	}

	void nextLevel(){
		GameManager.FallingCubeContainer.transform.parent = null;
		GameManager.nextLevel();
		Application.LoadLevel("startLevel");
	}

}
