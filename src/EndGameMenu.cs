/*
 * Fills in and animates the end-of-level results panel. showResults sets the stars, the
 * next-button state and the text labels at once, then schedules timed Invoke calls that each slide
 * one container to local X 0, with a whoosh when sound is on. When GameManager reports the
 * difficulty complete, it also plays fireworks, adds hints to both the local count and the Soomla
 * currency, saves, and slides in the new-page panel.
 */
using UnityEngine;
using Soomla.Store;


public class EndGameMenu : MonoBehaviour {
	public GameObject buttonsContainer;
	public GameObject levelCompleteContainer;
	public GameObject newPageUnlockedContainer;
	public GameObject levelCompleteGO;
	public GameObject bestPossContainer;
	public GameObject bestPossGO;
	public GameObject movesTakenContainer;
	public GameObject movesTakenGO;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject star1Container;
	public GameObject star2Container;
	public GameObject star3Container;
	public GameObject hintsWonGO;
	public GameObject nextButtonGO;
	public GameObject dummyNextButtonGO;
	public GameObject fireworksGO;

	private int numStars;
	private GameObject container;


	/// <summary>
	/// A star count other than 1, 2 or 3 leaves all three stars as the scene set them.
	/// </summary>
	public void showResults(int numPieces, int numStars, bool newPageUnlocked){
		GameManager.print ("showResults, numStars = " + numStars);
		switch (numStars){
		case 1:
			star1.SetActive(true);
			star2.SetActive(false);
			star3.SetActive(false);
			break;
		case 2:
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(false);
			break;
		case 3:
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(true);
			break;
		}
		// The real next button shows only when a next level exists and is unlocked. A locked next
		// level shows the dummy instead, and with no next level both are hidden.
		if (GameManager.isLevelLocked(GameManager.currentLevel+1) || !GameManager.isNextLevel()) {
			GameManager.print("DISABLING NEXT BUTTON for level " + (GameManager.currentLevel+1));
			nextButtonGO.SetActive(false);
			dummyNextButtonGO.SetActive(GameManager.isNextLevel());
		} else {
			GameManager.print("ENABLING NEXT BUTTON for level " + (GameManager.currentLevel+1));
			nextButtonGO.SetActive(true);
			dummyNextButtonGO.SetActive(false);
		}
		TextMesh hintText = hintsWonGO.GetComponentInChildren<TextMesh> ();
		hintText.text = GameManager.hintRewardPerDifficulty.ToString ();

		TextMesh levelCompValue = levelCompleteGO.GetComponentInChildren<TextMesh> ();
		levelCompValue.text = GameManager.diffDescription[GameManager.currentDifficulty];
		// With currentLevel 12 the label reads the difficulty name followed by " LEVEL 12
		// COMPLETE".
		levelCompValue.text += " LEVEL "+GameManager.currentLevel + " COMPLETE" ;

		TextMesh bestPossValue = bestPossGO.GetComponentInChildren<TextMesh> ();
		bestPossValue.text = numPieces.ToString ();
		TextMesh movesTakenValue = movesTakenGO.GetComponentInChildren<TextMesh> ();
		movesTakenValue.text = GameManager.movesTaken.ToString();

		// The delays step by 0.2 s so panels arrive in order: banner, new-page panel (only on
		// completion), buttons, best possible, moves, then stars 3, 2, 1. Each slide lasts 0.5 s,
		// so consecutive slides overlap.
		Invoke ("bringOnLevelComplete", 0.2f);
		if (GameManager.isDifficultyComplete()){
			FireworkDisplay fireWorkDisplay = fireworksGO.GetComponentInChildren<FireworkDisplay>();
			fireWorkDisplay.ShowFireworkDisplay();
			GameManager.numHints += GameManager.hintRewardPerDifficulty;
			StoreInventory.GiveItem("currency_hints", GameManager.hintRewardPerDifficulty);
			GameManager.savePrefs();
			Invoke ("bringOnNewPageUnlocked", 0.4f);
		}
		Invoke ("bringOnButtonsContainer", 0.6f);
		Invoke ("bringOnBestPoss", 0.8f);
		Invoke ("bringOnMovesTaken", 1.0f);
		Invoke ("bringOnStar3", 1.2f);
		Invoke ("bringOnStar2", 1.4f);
		Invoke ("bringOnStar1", 1.6f);
	}

	void toMenu(){
		GameManager.setMenuMusic();		
		// A child is unloaded with its parent's scene, so the container is moved to the root
		// before the load.
		GameManager.FallingCubeContainer.transform.parent = null;
		Application.LoadLevel("levelMenu");
	}

	void replayLevel(){
		GameManager.FallingCubeContainer.transform.parent = null;
		Application.LoadLevel("startLevel");
	}

	/// <summary>
	/// Each bringOn method is an Invoke target named by string in showResults; renaming one without
	/// updating its string stops that panel from arriving.
	/// </summary>
	void bringOnStar1() {
		LeanTween.moveLocalX(star1Container, 0, 0.5f);
		if(GameManager.soundOn){
			// Needs an AudioSource on this object; PlayOneShot layers the clip over any sound
			// already playing.
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}

	void bringOnStar2() {
		LeanTween.moveLocalX(star2Container, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}

	void bringOnStar3() {
		LeanTween.moveLocalX(star3Container, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}

	void bringOnLevelComplete() {
		LeanTween.moveLocalX(levelCompleteContainer, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}

	void bringOnButtonsContainer() {
		LeanTween.moveLocalX(buttonsContainer, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}
	
	void bringOnBestPoss() {
		LeanTween.moveLocalX(bestPossContainer, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}

	void bringOnMovesTaken() {
		LeanTween.moveLocalX(movesTakenContainer, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}

	void bringOnNewPageUnlocked() {
		LeanTween.moveLocalX(newPageUnlockedContainer, 0, 0.5f);
		if(GameManager.soundOn){
			audio.PlayOneShot(GameManager.whooshSound);
		}
	}
}
