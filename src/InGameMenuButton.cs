/*
 * Pause-menu button for a running level. Each release clears gameMenuOn and slides the menu off to
 * local X -50, then acts on the label. Restart and level-menu loads wait 0.65 s for the slide. USE
 * HINT calls StartLevel.useHint and refreshes the hint labels. BACK restores normal screen sleep
 * and calls toggleMusic when music is on.
 */
using UnityEngine;
using Soomla.Store;

public class InGameMenuButton : MenuButton {
	public GameObject menuContainer;
	public GameObject greyOutPolygon;
	public GameObject noHintsTxtGO;
	public GameObject numHintsTxtGO;
	public GameObject useHintsTxtGO;

	StartLevel startLevel;



	public override void Start(){
		base.Start();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	
		// Looked up once here; USE HINT dereferences it, so the scene needs a StartLevel.
		startLevel = FindObjectOfType<StartLevel>();
		if (thisMesh.text == "USE HINT"){
			showHintText();
		}
	}

	public override void OnMouseUp(){
		base.OnMouseUp();

		GameManager.gameMenuOn = false;
		LeanTween.moveLocalX(menuContainer, -50, 0.6f).setEase(LeanTweenType.easeInSine);

		switch (thisMesh.text)
		{
		case "RESTART":
			GameManager.print("RESTART chosen");
			Invoke("restartLevel", 0.65f);
			break;
		case "LEVEL MENU":
			GameManager.print("LEVEL MENU chosen");
			Invoke("toMenu", 0.65f);
			break;
		case "USE HINT":
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			GameManager.print("USE HINT chosen");
			startLevel.useHint();
			showHintText();
			break;
		case "BACK":
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			if (GameManager.musicOn){GameManager.toggleMusic();}
			break;
		default:
			break;
		}
	}

	void toMenu(){
		GameManager.setMenuMusic();		
		// The null check lets this run when GameManager holds no falling-cube container.
		if (GameManager.FallingCubeContainer){
			GameManager.FallingCubeContainer.transform.parent = null;}
		Application.LoadLevel("levelMenu");
	}

	void restartLevel(){
		if (GameManager.FallingCubeContainer){
			GameManager.FallingCubeContainer.transform.parent = null;}
		Application.LoadLevel("startLevel");
	}

	void showHintText(){
		// Fewer than one hint shows the no-hints label. Otherwise the count is shown in brackets,
		// so 3 hints gives "(3)".
		if (GameManager.numHints < 1)
		{
			noHintsTxtGO.SetActive (true);
			useHintsTxtGO.SetActive (false);
		} else {
			noHintsTxtGO.SetActive (false);
			useHintsTxtGO.SetActive(true);
			TextMesh numHints = numHintsTxtGO.GetComponentInChildren<TextMesh> ();
			numHints.text = "(" + GameManager.numHints.ToString() + ")";
		}
	}

}
