/*
 * Builds a paged grid of level buttons as children of this object, when play starts and on every
 * editor frame while not playing, so layout edits show at once. Each rebuild first destroys all
 * existing pages. It then creates numberOfPages empty page objects and fills each with rows ×
 * columns button prefabs, numbered one after another across pages. While playing, each button's
 * lock state, padlock, visible mesh, earned stars and two-digit label are set from GameManager;
 * currentPage is only stored here for the scroll buttons.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelMenuBuilder : MonoBehaviour
{
	/// <summary>
	/// The inspector sliders keep rows, columns and pages between 1 and 8, so at most 512 buttons
	/// are built.
	/// </summary>
	[Range(1, 8)]
	public int numberOfRows = 5;
	[Range(1, 8)]
	public int numberOfColumns = 5;
	[Range(1, 8)]
	public int numberOfPages = 4;
	/// <summary>
	/// Pages are counted from 1, matching the "page_" names given below.
	/// </summary>
	[HideInInspector]
	public int currentPage = 1;

	public float horizontalOffset;
	public float verticalOffset;
	public float horizontalSpacing;
	public float verticalSpacing;
	public float pageSpacing;
	public GameObject levelButtonPrefab;
	public GameObject txtDifficulty;
	
	void Update () {
		if (Application.isEditor && !Application.isPlaying) { // doing this to make building the level grid realtime in the editor
			buildLevelGrid();
		}
	}
	
	void Start () {
		buildLevelGrid();
	}
	
	void buildLevelGrid() {
		// DestroyImmediate removes each child at once, so childCount falls and both loops end; a
		// deferred Destroy would leave the count unchanged during this call.
		while (transform.childCount > 0) { // destroy any old pages
			GameObject oldPage = transform.GetChild(0).gameObject;
			while (oldPage.transform.childCount > 0) {
				DestroyImmediate(oldPage.transform.GetChild(0).gameObject);
			}
			DestroyImmediate(oldPage);
		}

		// Levels are numbered from 1 straight across pages, so with 5×5 pages the second page
		// starts at level 26.
		int levelCount = 1;
		TextMesh thisMesh = txtDifficulty.GetComponentInChildren<TextMesh>();
		thisMesh.text = GameManager.diffDescription[GameManager.currentDifficulty];
		for (int page = 0; page < numberOfPages; page++) { // number of pages ie. screens you can scroll over (incremented on page left / right)
			GameObject thisPage = new GameObject("page_" + (page+1)); //create a page to hold a group of levels
			thisPage.transform.parent = transform;
			for (int row = 0; row < numberOfRows; row++) {
				for (int col = 0; col < numberOfColumns; col++) {
					// Pages sit side by side on x: with horizontalOffset 0, horizontalSpacing 1.5
					// and pageSpacing 10, column 2 of the second page lands at 0 + 3 + 10 = 13,
					// while rows step downward from verticalOffset.
					float thisX = horizontalOffset + (col * horizontalSpacing) + (pageSpacing * page);
					float thisY = verticalOffset - (row * verticalSpacing);
					Vector3 newPos = new Vector3(thisX, thisY, 2);
					GameObject newLevelButton = (GameObject)Instantiate(levelButtonPrefab, newPos, Quaternion.identity);
					newLevelButton.name = "level_" + levelCount;
					newLevelButton.transform.parent = thisPage.transform;
					LevelButton lvlButton = newLevelButton.GetComponentInChildren<LevelButton>();
					// Outside play mode, or with a negative difficulty, the prefab's own isLocked
					// value is kept.
					if (Application.isPlaying && GameManager.currentDifficulty >= 0) {
						lvlButton.isLocked = GameManager.isLevelLocked(levelCount);						
					}
					
					Transform padlock = newLevelButton.transform.FindChild("padlock");
					if (padlock != null) {
						padlock.gameObject.SetActive(lvlButton.isLocked);
					}
					
					// Locked buttons hide this mesh and show the padlock instead.
					MeshRenderer mr = newLevelButton.GetComponentInChildren<MeshRenderer>();
					mr.enabled = !lvlButton.isLocked;
					
					if (!lvlButton.isLocked) {
						int numStars = GameManager.getLevelStars(levelCount);
						// One star shows only the middle sprite, two show left and right, and
						// three show all; with zero stars the prefab's defaults are left as they
						// are.
						if (numStars > 0) {
							Transform starLeft = newLevelButton.transform.FindChild("stars/starLeft");
							Transform starMiddle = newLevelButton.transform.FindChild("stars/starMiddle");
							Transform starRight = newLevelButton.transform.FindChild("stars/starRight");
							if (starLeft != null) {
								starLeft.gameObject.SetActive(numStars == 2 || numStars == 3);
							}
							if (starMiddle != null) {
								starMiddle.gameObject.SetActive(numStars == 1 || numStars == 3);
							}
							if (starRight != null) {
								starRight.gameObject.SetActive(numStars == 2 || numStars == 3);
							}
						}
					}
					
					TextMesh levelNumberMesh = newLevelButton.GetComponentInChildren<TextMesh>();
					// Single digits get a leading zero, so level 7 reads "07" and level 12 reads
					// "12".
					levelNumberMesh.text = levelCount >= 10 ? levelCount.ToString() : "0" + levelCount.ToString();
					levelCount++;
				}
			}
		}
	}
}
