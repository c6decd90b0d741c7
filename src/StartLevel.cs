/*
 * Loads a puzzle level from an XML text resource into a FloorPlan and a list of PlayingPieces,
 * draws the HUD scaled from a 2048x1536 layout, and tracks moves, hints and completion. Start
 * builds the level through loadLevel, or through createNewLevel in editor mode when no file
 * exists. OnGUI then runs the menu, rotate, camera and edge buttons, or the editor tools that
 * generate pieces, work out a hint order and save XML. Each piece gets a reference to this object
 * through setParentBuilder, and the public methods moveCube, getDropHeight, getShadowHeight and
 * isPuzzleComplete all work on the shared pieceList and fp together with static GameManager flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class StartLevel : MonoBehaviour {
	public GameObject tilePrefab;
	public GameObject cubePrefab;
	public GameObject edgePrefab;
	public GameObject shadowPrefab;
	/// <summary>
	/// Indexed by piece id modulo the array length, so colours repeat: with 4 colours, piece 5 gets
	/// colour 1.
	/// </summary>
	public Color[] pieceColours;
	public Material goldMaterial;

	[HideInInspector]
	public FloorPlan fp;
	[HideInInspector]
	public List<PlayingPiece> pieceList = new List<PlayingPiece>();
	/// <summary>
	/// Resource path without extension, such as "Levels/ftb_1_12"; saveLevel later prefixes the
	/// Resources folder and appends ".xml".
	/// </summary>
	private string filename = string.Empty; 
	/// <summary>
	/// Kept as a float because it is bound to a GUI slider; it is rounded on each draw and cast to
	/// int where used.
	/// </summary>
	private float numPieces = 8;
	private int numLayers = 3;
	/// <summary>
	/// Chooses what the next Explode Pieces press does (true spreads pieces into a ring, false
	/// assembles them); flipped after each press and reset by loadLevel, makePieces and
	/// calcHintOrder.
	/// </summary>
	private bool explode = true;

	private EndGameMenu egm;
	private GameObject cam;
	private string levelHeadingTxt;
	private Vector3 scale;
	/// <summary>
	/// Reference resolution for every GUI rect; OnGUI scales by screen size over these, so a
	/// 1024x768 screen gets a scale of 0.5 on both axes.
	/// </summary>
	private float originalWidth = 2048;
	private float originalHeight = 1536;

	public GUISkin uiSkin;
	public GUISkin uiSkinRightJustify;
	public GUISkin uiSkinCenterJustify;
	public GUISkin uiSkinWhiteCenterJustify;
	public GUISkin rotateButtonSkin;
	public GUISkin sidesToggleButtonSkin;
	public Texture2D sidesToggleButtonOn;
	public Texture2D sidesToggleButtonOff;
	public GUISkin cameraToggleButtonSkin;
	public Texture2D cameraToggleButtonOn;
	public Texture2D cameraToggleButtonOff;
	public GameObject inGameMenu;
	public GameObject endGameMenu;

	/// <summary>
	/// Resets per-level GameManager state before loading; the camera lock comes back from
	/// wasCameraLocked, which showEndGameMenu stores before it unlocks the camera.
	/// </summary>
	public void Start() {
		GameManager.setGameMusic();
		GameManager.movesTaken = 0;
		GameManager.currentPiece = null;
		GameManager.isComplete = false;
		GameManager.isDragging = false;
		GameManager.isDropping = false;
		GameManager.isCameraLocked = GameManager.wasCameraLocked;
		GameManager.savePrefs ();
		// Keeps the screen from sleeping during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Resources.Load takes the path without extension; difficulty 1, level 12 gives
		// "Levels/ftb_1_12".
		filename = "Levels/ftb_" + GameManager.currentDifficulty + "_" + GameManager.currentLevel;
		TextAsset asset = (TextAsset)Resources.Load(filename, typeof(TextAsset));
		if (asset!=null) {
			loadLevel (asset);
		} else {
			// In the editor a missing file starts an empty floor plan that can be saved under the
			// same filename; otherwise only a message is printed and no floor plan or pieces are
			// built.
			if (GameManager.editorOn) {
				createNewLevel ();
				GameManager.print ("Creating New Level");
			} else {
				GameManager.print ("buildLevelFromXML: level not found : " + filename);
			}
		}

		cam = GameObject.Find ("mainGameCamera");
		// Parents the falling-cube container to the camera so it stays in view: 50 units ahead, 3
		// down, scaled by 4.
		if (cam != null && GameManager.FallingCubeContainer != null) {
			GameManager.FallingCubeContainer.transform.parent = cam.transform;
			GameManager.FallingCubeContainer.transform.localPosition = new Vector3 (0, -3f, 50);
			GameManager.FallingCubeContainer.transform.localRotation = Quaternion.identity;
			GameManager.FallingCubeContainer.transform.localScale = new Vector3 (4, 4, 4);
		}
		levelHeadingTxt = GameManager.diffDescription [GameManager.currentDifficulty] + " LEVEL: " + GameManager.currentLevel;
	}

	public void OnGUI() {
		// All rects below use reference coordinates; the previous matrix is kept and restored at
		// the end so other GUI drawing is unaffected.
		scale.x = Screen.width / originalWidth;
		scale.y = Screen.height/ originalHeight;
		scale.z = 1;

		Matrix4x4 backup = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS ( Vector3.zero, Quaternion.identity, scale );

		if (!GameManager.gameMenuOn) {
			GUI.Label (new Rect (originalWidth-120, 10, 100, 20), "Moves: " + GameManager.movesTaken, uiSkinRightJustify.label);
			GUI.Label (new Rect (originalWidth/2-50, 10, 100, 20), levelHeadingTxt, uiSkinCenterJustify.label);
			float rotationAmount = GameManager.getRotationAmount ();
			if (rotationAmount > 0) {
				GUI.Label (new Rect (85, originalHeight - 180, 50, 50), rotationAmount.ToString (), uiSkinWhiteCenterJustify.label);
			}
		}

		//GAME MENU
		if (!GameManager.gameMenuOn && GUI.Button (new Rect (20, 20, 100, 139), "", uiSkin.button) && GameManager.gameMenuOn==false) {
			GameManager.gameMenuOn = true;
			if (GameManager.musicOn) {
				GameManager.toggleMusic ();
			}
			LeanTween.moveLocalX (inGameMenu, 0f, 0.5f).setEase (LeanTweenType.easeInOutQuart);
		}

		if (GameManager.editorOn) {
			//PREVIOUS LEVEL BUTTON
			if (GameManager.isPreviousLevel () && GUI.Button (new Rect (10, originalHeight - 50, 100, 40), "<<", uiSkin.box)) {
				GameManager.previousLevel ();
				// Reloads the "startLevel" scene so Start runs again with the changed
				// currentLevel.
				Application.LoadLevel ("startLevel");
			}
			//NEXT LEVEL BUTTON
			if (GameManager.isNextLevel () && GUI.Button (new Rect (originalWidth - 110, originalHeight - 50, 100, 40), ">>", uiSkin.box)) {
				GameManager.nextLevel ();
				Application.LoadLevel ("startLevel");
			}

			//NUMBER OF PIECES
			GUI.Label (new Rect (10, 590, 260, 20), "Pieces " + ((int)numPieces).ToString(), uiSkin.label);
			// Top value 16, bottom 8; the current value is rounded before it is passed in, so the
			// slider snaps to whole pieces.
			numPieces = GUI.VerticalSlider (new Rect (160, 620, 60, 150), (float)Math.Round(numPieces), 16, 8);

			//NUMBER OF LAYERS
			numLayers = fp.getLayers ();
			GUI.Label (new Rect (originalWidth-110, 290, 60, 20), "Levels " + numLayers.ToString(), uiSkin.label);
			numLayers = (int)GUI.VerticalSlider (new Rect (originalWidth-30, 390, 60, 110), numLayers, 3f, 1f);
			if (GUI.changed) {
				fp.setLayers (numLayers);
			}

			//SAVE LEVEL
			if (GUI.Button (new Rect (originalWidth/2-50, originalHeight-50, 100, 40), "Save", uiSkin.box)) {
				saveLevel (filename);
			}



			//MESS THINGS UP
			if (GUI.Button (new Rect (10, 190, 250, 80), "Hint Order", uiSkin.box)) {
				calcHintOrder ();
			}
			if (GUI.Button (new Rect (10, 290, 250, 80), "Create Pieces", uiSkin.box)) {
				makePieces ((int)numPieces, numLayers);
			}
			if (GUI.Button (new Rect (10, 390, 250, 80), "Delete Pieces", uiSkin.box)) {
				destroyPieces ();
			}
			if (GUI.Button (new Rect (10, 490, 250, 80), "Explode Pieces", uiSkin.box)) {
				// Alternates between spreading the pieces into a ring and assembling them.
				explodePieces (explode);
				explode = !explode;
			}
			if (GUI.Button (new Rect (10, 590, 250, 80), "All Hints", uiSkin.box)) {
				calculateAllHints ();
			}
			if (GUI.Button (new Rect (originalWidth-260, 190, 250, 80), "Toggle Edges", uiSkin.box)) {
				fp.toggleEdges ();
			}
		} else {

			//ROTATE BUTTON
			if (!GameManager.gameMenuOn && 
				GameManager.currentDifficulty > 0 && 
				GUI.Button (new Rect (10, originalHeight - 140, 196, 130), "", rotateButtonSkin.button) && 
				GameManager.currentPiece != null) {
				((PlayingPiece)GameManager.currentPiece).rotate (GameManager.getRotationAmount (), true);
			}

			// Textures are chosen from the lock state before it is flipped, so after the click the
			// normal background reads On when locked and Off when unlocked; CameraController is
			// told only after the flag changes.
			if (!GameManager.gameMenuOn && GUI.Button(new Rect(originalWidth - 195, originalHeight - 350, 160, 160), "", cameraToggleButtonSkin.button)) {
				if (GameManager.isCameraLocked) {
					cameraToggleButtonSkin.button.normal.background = cameraToggleButtonOff;
					cameraToggleButtonSkin.button.active.background = cameraToggleButtonOn;
				} else {
					cameraToggleButtonSkin.button.normal.background = cameraToggleButtonOn;
					cameraToggleButtonSkin.button.active.background = cameraToggleButtonOff;
				}
				GameManager.isCameraLocked = !GameManager.isCameraLocked;
				cam.GetComponent<CameraController> ().cameraLocking ();
			}

			//TOGGLE SIDES BUTTON
			if (!GameManager.gameMenuOn && GUI.Button(new Rect(originalWidth - 210, originalHeight - 140, 196, 125), "", sidesToggleButtonSkin.button)) {
				// The texture is chosen from showEdges as it stands before fp.toggleEdges runs.
				if (GameManager.showEdges) {
					sidesToggleButtonSkin.button.normal.background = sidesToggleButtonOff;
					sidesToggleButtonSkin.button.active.background = sidesToggleButtonOn;
				} else {
					sidesToggleButtonSkin.button.normal.background = sidesToggleButtonOn;
					sidesToggleButtonSkin.button.active.background = sidesToggleButtonOff;
				}
				fp.toggleEdges();
			}
		}

		GUI.matrix = backup;
	}

	/// <summary>
	/// Takes the unhinted piece with the lowest hintOrder, hints it at the floor-plan position,
	/// then tweens every other unhinted piece back to its ring position. A hint spends one local
	/// hint and one store item, counts as a move, and completion is checked one second later
	/// through LeanTween.delayedCall. Nothing happens when no hints remain or every piece is
	/// already hinted.
	/// </summary>
	public void useHint() {
		GameManager.print ("Total hints " + GameManager.numHints);
		if (GameManager.numHints > 0) {
			PlayingPiece p = getNextHintPiece ();
			if (p != null) {
				p.hint (fp.getPos ());
				foreach (PlayingPiece item in pieceList) {
					if (!item.isHinted) {
						LeanTween.move (item.piece, item.ringPos, 0.25f).setEase (LeanTweenType.easeInOutQuart);
					}
				}
				GameManager.numHints--;
				Soomla.Store.StoreInventory.TakeItem ("currency_hints", 1);
				GameManager.movesTaken++;
				LeanTween.delayedCall (1, checkPuzzle);
			}
		}
	}

	private void calculateAllHints() {
		// Covers levels 72 to 100 of the current difficulty and leaves currentLevel at 101 when
		// done.
		for (GameManager.currentLevel = 72; GameManager.currentLevel <= 100; GameManager.currentLevel++) {
			destroyPieces();
			// The floor plan is destroyed before the reload. If a level file is missing, pieceList
			// stays empty, calcHintOrder runs on nothing and nothing is saved.
			Destroy(fp);
			filename = "Levels/ftb_" + GameManager.currentDifficulty + "_" + GameManager.currentLevel;
			TextAsset asset = (TextAsset)Resources.Load(filename, typeof(TextAsset));
			if (asset!=null) {
				loadLevel(asset);
			}
			// calcHintOrder runs even when the file is missing; only the save depends on the
			// asset.
			if (calcHintOrder() && asset!=null) {
				saveLevel(filename);
			}
		} 
	}

	/// <summary>
	/// Assembles every piece at the floor-plan position first, so checkClearAbove compares pieces
	/// in their solved placement. pieceList itself is passed as the tail, but permutations only
	/// removes from copies. explode is set so the next Explode press spreads the pieces.
	/// </summary>
	private bool calcHintOrder() {
		explodePieces (false);
		List<PlayingPiece> current = new List<PlayingPiece>();
		List<PlayingPiece> remaining = pieceList;
		bool result = false;
		if (permutations(current, remaining)) {
			GameManager.print("Hint order found");
			result = true;
		} else {
			GameManager.print(GameManager.currentLevel + " : NO hint order found");
			result = false;
		}
		explode = true;
		return result;
	}

	/// <summary>
	/// Greedy depth-first search: at each step it takes the first piece in the tail with nothing
	/// directly above it and returns whatever the recursion returns, without trying other choices.
	/// It fails only when at some step no piece is clear. Pieces are collected top-down, then
	/// numbered backwards, so [A,B,C] gives A=2, B=1, C=0, and hints place the bottom piece first.
	/// </summary>
	private bool permutations(List<PlayingPiece> current, List<PlayingPiece> tail) {
		if (tail.Count==0) { //if empty then you've used all the pieces
			int v = current.Count;
			foreach (PlayingPiece item in current) {
				item.hintOrder = --v;
			}
			return true; //and we've found one
		}
		for (int i=0; i<tail.Count; i++) { //try a piece
			// Copies keep the caller's lists, including pieceList, unchanged.
			List<PlayingPiece> currentCopy = new List<PlayingPiece> ();
			currentCopy.AddRange(current);
			List<PlayingPiece> tailCopy = new List<PlayingPiece> ();
			tailCopy.AddRange(tail);
			PlayingPiece item = tailCopy[i];
			tailCopy.RemoveAt(i);
			if (checkClearAbove(item, tailCopy)) {
				currentCopy.Add(item);
				return permutations(currentCopy, tailCopy);
			}
		}
		return false;
	}

	/// <summary>
	/// True when no cube of the remaining pieces lies exactly one unit above a cube of item in the
	/// same x and z. List.Contains uses Vector3.Equals, an exact comparison, unlike the tolerance
	/// in myContains.
	/// </summary>
	private bool checkClearAbove(PlayingPiece item, List<PlayingPiece> remaining) {
		List<Vector3> currentCubes = new List<Vector3>();
		currentCubes.AddRange(item.getCubeList(true));
		List<Vector3> remainingCubes = new List<Vector3>();
		foreach (PlayingPiece p in remaining) {
			remainingCubes.AddRange(p.getCubeList(true));
		}
		foreach(Vector3 place in currentCubes) {
			Vector3 t = new Vector3(place.x, place.y+1, place.z);
			if (remainingCubes.Contains(t)) {
				return false;
			}
		}
		return true;
	}

	string printList(List<PlayingPiece> list) {
		string s = string.Empty;
		foreach (PlayingPiece item in list) {
			// Debug helper; each entry is followed by ", ", including the last.
			s = s + " " + item + ", ";
		} 
		return s;
	}

	/// <summary>
	/// Starts from a bound of 100, so only hintOrder values below 100 can be chosen; on a tie the
	/// earlier piece in the list wins, and it returns null when every piece is hinted.
	/// </summary>
	private PlayingPiece getNextHintPiece() {
		int num = 100;
		PlayingPiece p = null;
		foreach (PlayingPiece item in pieceList) {
			if (!item.isHinted && num>item.hintOrder) {
				p = item;
				num = item.hintOrder;
			}
		}
		return p;
	}

	private void checkPuzzle() {
		// Takes no arguments so it can be passed to delayedCall; false means a finished puzzle
		// opens the end menu.
		isPuzzleComplete (false);
	}

	private void createNewLevel() {
		fp = ScriptableObject.CreateInstance<FloorPlan>();
		fp.create(tilePrefab, edgePrefab, 1);
	}

	/// <summary>
	/// Uses only the first floorplan element. It returns false without creating fp when that is
	/// missing, and with fp built but no pieces when no piece elements exist. In play mode each
	/// piece gets a shadow and a 50% chance of a starting rotation. The pieces end up spread in a
	/// ring, and explode is left false so the next editor press assembles them.
	/// </summary>
	private bool loadLevel(TextAsset textAsset) {

		GameManager.print ("Reading XML File from " + textAsset.name);

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);

		XmlNodeList tFloorplan = xmlDoc.GetElementsByTagName("floorplan");
		if (tFloorplan.Count<1) {
			GameManager.print ("buildLevelFromXML: missing floorplan from : " + filename);
			return false;
		}
		XmlNode fp_node = tFloorplan.Item(0);
		fp = ScriptableObject.CreateInstance<FloorPlan>();
		if (GameManager.editorOn) {
			fp.fromXMLForEditing(fp_node, tilePrefab, edgePrefab);
		} else {
			fp.fromXML(fp_node, tilePrefab, edgePrefab);
		}

		XmlNodeList tPieces = xmlDoc.GetElementsByTagName("piece");
		if (tPieces.Count<1) {
			GameManager.print ("buildLevelFromXML: missing pieces from : " + filename);
			return false;
		} 
		int id = 0;
		foreach (XmlNode node in tPieces) {
			PlayingPiece p = ScriptableObject.CreateInstance<PlayingPiece>();
			p.setParentBuilder(this);
			// id++ hands the current id to the piece before it increments, so the first piece gets
			// id 0 and colour 0.
			p.fromXML (node, cubePrefab, shadowPrefab, pieceColours[id%pieceColours.Length], id++);
			if (!GameManager.editorOn) {
				p.buildShadow();
				if (UnityEngine.Random.value > .5) {
					p.rotate (GameManager.getRotationAmount(), false);
				}
			}
			p.setOffset(fp.getPos());
			p.dimColour();
			pieceList.Add(p);
		}
		numPieces = pieceList.Count;
		explode = false;
		explodePieces (true);
		return true;
	}

	public void saveLevel(string filename) {
		// The parameter shadows the field; the file goes under Application.dataPath/Resources,
		// with the floor plan first and then the pieces in pieceList order, the same order
		// loadLevel reads them back and numbers them.
		filename = Application.dataPath + "/Resources/" + filename + ".xml";
		GameManager.print ("Saving " + filename);

		XmlDocument xmlDoc = new XmlDocument();
		XmlElement root = xmlDoc.CreateElement("ftb");
		xmlDoc.AppendChild(root);
		root.AppendChild(fp.toXML(xmlDoc));
		foreach (PlayingPiece p in pieceList) {
			root.AppendChild(p.toXML(xmlDoc));
		}
		GameManager.print ("XML " + xmlDoc.InnerXml);
		xmlDoc.Save(filename);
	}

	/// <summary>
	/// Seeds up to numPieces pieces with one random floor cube each, then grows them in turns: each
	/// pass gives every piece at most one random adjacent free cube from getPossibleCubes, and the
	/// loop ends after a pass that adds nothing. A floor with fewer cubes than numPieces yields
	/// fewer pieces, and cubes no piece can reach are left over and reported.
	/// </summary>
	private void makePieces(int numPieces, int numLayers) {
		destroyPieces();
		List<Vector3> remaining = fp.getCubeList ();
		int count;

		//make the inital pieces
		for (count=0; count<numPieces && remaining.Count>0; count++) {
			Vector3 pos = remaining [UnityEngine.Random.Range (0, remaining.Count)];
			remaining.Remove (pos);

			PlayingPiece p = ScriptableObject.CreateInstance<PlayingPiece>();
			p.setParentBuilder(this);
			p.init(count, pieceColours[count%pieceColours.Length], shadowPrefab, -1);
			p.addCube (cubePrefab, pos);
			pieceList.Add(p);
		}
			
		//add cubes until all used up
		bool loop = true;
		while (loop) {
			loop = false;
			foreach (PlayingPiece p in pieceList) {
				List<Vector3> cubes = p.getPossibleCubes (remaining);
				if (cubes.Count > 0) {
					Vector3 pos = cubes[UnityEngine.Random.Range (0, cubes.Count)];
					remaining.Remove(pos);
					p.addCube (cubePrefab, pos);
					loop = true;
				}
			}
		}

		foreach (PlayingPiece p in pieceList) {
			p.setOffset(fp.getPos());
		}

		if (remaining.Count>0) {
			GameManager.print("Number of cubes left over : " + remaining.Count);
		}
		explode = true;
	}

	/// <summary>
	/// Destroys each piece object and empties the list.
	/// </summary>
	private void destroyPieces() {
		foreach (PlayingPiece p in pieceList) {
			Destroy(p);
		}
		pieceList.Clear();
	}

	/// <summary>
	/// Hands the clicked cube from p to the first other piece after p in list order, wrapping
	/// around, whose getPossibleCubes over the floor cubes includes the cube's local position. With
	/// 4 pieces and p at index 1, indexes 2, 3 and 0 are tried. A piece with one cube keeps it.
	/// </summary>
	public void moveCube(GameObject cube, PlayingPiece p) {
		List<Vector3> layer = fp.getCubeList ();

		Vector3 cubePos = cube.transform.localPosition;
		if (p.getCubeList(false).Count <= 1) {
			return;
		}
		
		int pieceNum = 0;
		foreach (PlayingPiece item in pieceList) {
			if (item == p) {
				break;
			}
			pieceNum++;
		}
		for (int i=0; i<pieceList.Count; i++) {
			pieceNum = (pieceNum+1)%pieceList.Count;
			PlayingPiece q = pieceList [pieceNum]; //move to the next piece
			List<Vector3> movesThere = q.getPossibleCubes (layer);
			if (q != p && movesThere.Contains(cubePos)) {
				p.removeCube (cube);
				q.addExistingCube(cube, cubePos);
				break;
			}
		}
	}

	/// <summary>
	/// Shifts each piece cube by the floor centre, rounds it, and removes the match from the
	/// floor's cube list; the puzzle counts as complete when every floor position has been removed.
	/// For example, a cube at (-1, 0, 0.98) with centre (2, 0, 1) covers (1, 0, 2).
	/// </summary>
	public bool isPuzzleComplete(bool ignoreResult=false) {
		List<Vector3> formPositions = fp.getCubeList ();
		int total = 0;
		foreach (PlayingPiece item in pieceList) {
			List<Vector3> piecesPositions = item.getCubeList(true);
			Vector3 fpCentre = fp.getCentre();
			total += piecesPositions.Count;
			foreach (Vector3 p in piecesPositions) {
				Vector3 newPos = new Vector3(Mathf.RoundToInt(p.x+fpCentre.x), Mathf.RoundToInt(p.y+fpCentre.y), Mathf.RoundToInt(p.z+fpCentre.z));
				if (formPositions.Contains (newPos)) {
					formPositions.Remove (newPos);
				}
			}
		}
		GameManager.isComplete = (formPositions.Count == 0);

		if (!ignoreResult && GameManager.isComplete) {
			showEndGameMenu();
		}
		return GameManager.isComplete;
	}

	private void showEndGameMenu() {
		// Stars start at 1, plus one when moves are at most 3 per piece and one more when at most
		// 2 per piece: with 5 pieces, 10 moves give 3, 12 give 2 and 16 give 1. The stored value
		// keeps the better of this and the earlier result.
		int count = 1;
		count += (GameManager.movesTaken > pieceList.Count*3) ? 0 : 1;
		count += (GameManager.movesTaken > pieceList.Count*2) ? 0 : 1;
		int stars = GameManager.getLevelStars (GameManager.currentLevel);
		GameManager.wasCameraLocked = GameManager.isCameraLocked;
		GameManager.isCameraLocked = false;
		GameManager.gameMenuOn = true;
		if (GameManager.musicOn) {
			GameManager.toggleMusic ();
		}
		foreach (PlayingPiece p in pieceList) {
			p.setMaterial(goldMaterial);
		}
		int newStars = Mathf.Max(count, stars);
		int netStars = Mathf.Max(0,  count-stars);
		GameManager.print ("netStars = " + netStars);
		GameManager.setLevelStars(GameManager.currentLevel, newStars);
		LeanTween.moveLocalX (endGameMenu, 0f, 1f).setEase (LeanTweenType.easeInOutQuart);
		egm = endGameMenu.GetComponentInChildren<EndGameMenu> ();
		egm.showResults (pieceList.Count, count, false);
	}
	
	/// <summary>
	/// With ring true, each piece is placed so its centre lies on a circle of the floor-plan
	/// radius, starting on the +z axis with the angle advancing per piece and positions rounded to
	/// whole units; radius 10 with 4 pieces gives (0,0,10), (10,0,0), (0,0,-10), (-10,0,0). The
	/// editor adds the piece's own position instead of the floor plan's, and y is flattened to 0.
	/// With ring false, every piece goes to the floor-plan position.
	/// </summary>
	private void explodePieces(bool ring) {
		Vector3 offset = Vector3.zero;
		// Integer division before the conversion: with 7 pieces the step is 51 degrees, not 51.43,
		// so the ring leaves a small gap. An empty piece list is taken as one piece.
		float deltaAngle = Mathf.Deg2Rad * (360/ Mathf.Max(1, pieceList.Count));
		float angle = 0;
		float radius = fp.getRadius();
		foreach (PlayingPiece p in pieceList) {
			if (ring) {
				offset = (-p.getCentre(false) + new Vector3(
					Mathf.Round(radius * Mathf.Sin(angle)), 
					0, 
					Mathf.Round(radius * Mathf.Cos(angle)))
				);
				if (!GameManager.editorOn) {
					offset = offset+fp.getPos();
				} else {
					offset = offset+p.getPos();
				
				}
				offset.y = 0;
				angle += deltaAngle;
			} else {
				offset = fp.getPos();
			}
			p.setOffset(offset);
		}
	}

	/// <summary>
	/// Moves the piece's cubes down together, starting 5 above their current layers, until any cube
	/// would sit on another piece's cube or reach y = -1. The result is the piece y that rests that
	/// cube one unit higher. Example: cube y 3, piece y 3, another cube at y 1 below it gives 1 + 1
	/// - 3 + 3 = 2.
	/// </summary>
	public float getDropHeight(PlayingPiece p) {
		//get the list of other peices
		List<Vector3> otherPieceList = new List<Vector3>();
		foreach (PlayingPiece item in pieceList) {
			if (item != p) {
				otherPieceList.AddRange(item.getCubeList(true));
			}
		}
		List<Vector3> itemCubes = p.getCubeList (true);
		
		//loop around to find the first that collides
		bool loop = true;
		float layer = -5;
		float dropHeight = 0;
		while (loop) {
			foreach (Vector3 cube in itemCubes) {
				int objLayer = Mathf.RoundToInt (cube.y - layer);
				Vector3 compareTo = new Vector3 (cube.x, objLayer, cube.z);
				if (myContains (otherPieceList, compareTo) || objLayer == -1) {
					loop = false;
					
					//figure out how much it should drop by
					Vector3 p1Pos = p.getPos();
					dropHeight = objLayer + 1 - cube.y + p1Pos.y;
					break;
				}
			}
			layer = layer + 1;
		}
		
		return Mathf.Round (dropHeight);
	}

	/// <summary>
	/// Looks down the shadow's column from y 10 to 0 for the highest cube of another piece and
	/// returns its y plus 0.55, so a cube at y 2 gives 2.55 and an empty column gives -0.45.
	/// </summary>
	public float getShadowHeight(PlayingPiece p, Vector3 shadow) {
		//get the list of other peices
		List<Vector3> otherPieceList = new List<Vector3>();
		foreach (PlayingPiece item in pieceList) {
			if (item != p) {
				otherPieceList.AddRange (item.getCubeList (true));
			}
		}
		float objLayer = 10;
		for (; objLayer>-1; objLayer--) {
			Vector3 compareTo = new Vector3 (shadow.x, objLayer, shadow.z);
			if (myContains (otherPieceList, compareTo)) { 
				break;
			}
		}
		return objLayer+.55f;
	}

	/// <summary>
	/// Matches within a distance of 0.01 instead of exact equality, so small float drift from
	/// offsets still counts as the same cell.
	/// </summary>
	private bool myContains(List<Vector3> list, Vector3 compare) {
		foreach (Vector3 item in list) {
			if ((item-compare).magnitude < .01f) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Debug log of each cube with x to six decimals and y and z to four, followed by the position
	/// shifted by offset.
	/// </summary>
	private void printCubes(List<Vector3> list, Vector3 offset) {
		string s = string.Empty;
		foreach (Vector3 c in list) {
			s = s + "[ " +  c.x.ToString("#,0.000000") +  ", " + c.y.ToString("#,0.0000") + ", " + c.z.ToString("#,0.0000") + " ] ";
			s = s + (c + offset).ToString() + " ";
		}
		Debug.Log (s);
	}
}
