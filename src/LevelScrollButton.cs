/*
 * Scrolls the level grid one page left or right when a "<<" or ">>" button is released, tweening
 * both the level holder and the background. The current page is held on the LevelMenuBuilder found
 * under levelParent; showButtons changes it first and the tweens then read it. Start caches the
 * starting local x of the holder and background, and each tween target is measured from those, so
 * repeated scrolls don't drift.
 */
using UnityEngine;

public class LevelScrollButton : MenuButton {
	public GameObject levelParent;
	public GameObject leftScroll;
	public GameObject rightScroll;
	public GameObject background;
	public GameObject numStarsGO;
	public GameObject unlockTxtGO;
	
	public float scrollAmount;
	private LevelMenuBuilder lmb;
	private float levelParentX;
	private float backgroundX;

	public override void Start () {
		base.Start();
		
		if (levelParent != null) {
			lmb = levelParent.GetComponentInChildren<LevelMenuBuilder>();
			levelParentX = levelParent.transform.localPosition.x;
			backgroundX = background.transform.localPosition.x;
			// An empty string changes no page and only sets arrow visibility for the starting
			// page.
			showButtons(string.Empty);
		}
	}
	
	public override void OnMouseUp() {
		base.OnMouseUp();
		float delay = 0.25f;
		switch(thisMesh.text) {
			case "<<":
				if (levelParent != null && lmb.currentPage > 1) {
					showButtons("left");
					// This reads currentPage after showButtons has changed it: moving to page 3
					// targets levelParentX − 2 × pageSpacing, while the background moves by
					// scrollAmount per page; each tween lasts 0.25 seconds.
					LeanTween.moveLocalX(levelParent, levelParentX - (lmb.currentPage-1) * lmb.pageSpacing, delay).setEase(LeanTweenType.easeOutExpo);
					LeanTween.moveLocalX(background, backgroundX - (lmb.currentPage-1) * scrollAmount, delay).setEase(LeanTweenType.easeOutExpo);
				}
				break;
			case ">>":
				if (levelParent != null && lmb.currentPage < lmb.numberOfPages) {
					showButtons("right");
					LeanTween.moveLocalX(levelParent, levelParentX - (lmb.currentPage-1) * lmb.pageSpacing, delay).setEase(LeanTweenType.easeOutExpo);
					LeanTween.moveLocalX(background, backgroundX - (lmb.currentPage-1) * scrollAmount, delay).setEase(LeanTweenType.easeOutExpo);
				}
				break;
			default:
				break;
		}
	}
	
	public void showButtons(string scrollType) {
		
		if (scrollType == "right") {
			lmb.currentPage++;
		}
		
		if (scrollType == "left") {
			lmb.currentPage--;
		}
		
		GameManager.print("On page " + lmb.currentPage);
		
		// Arrows hide at the ends, so on page 1 of 4 only the right one shows.
		leftScroll.SetActive(lmb.currentPage > 1);
		rightScroll.SetActive(lmb.currentPage < lmb.numberOfPages);
		
	}
}
