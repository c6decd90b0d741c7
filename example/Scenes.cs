// The host's part of the scenes: builds the objects each scene's scripts look up or are handed,
// named and labelled as the scripts expect. Art is a blank placeholder: no meshes, sounds or
// textures, only the objects.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// pos is set after parenting, so it is local to the parent, or the world position when there
	/// is none.
	/// </summary>
	static GameObject obj(string name, Vector3 pos, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		return go;
	}

	/// <summary>
	/// The MeshRenderer lets Program.show tell a shown text, which it lists quoted, from a hidden
	/// one, which it lists by name.
	/// </summary>
	static GameObject text(string name, string label, Vector3 pos, GameObject parent = null)
	{
		GameObject go = obj(name, pos, parent);
		go.AddComponent<TextMesh>().text = label;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// A text button: the script brings its TextMesh, BoxCollider and AudioSource with it.
	static T button<T>(string label, Vector3 pos, GameObject parent = null) where T : MenuButton
	{
		// The object is named by its label as well as showing it, so Host.find matches either and
		// FindChild can look a button up by label. The collider is 0.5 wide per character,
		// counting at least 2 characters: PLAY gets 2, << gets 1 and 320 NEW LEVELS gets 7.
		GameObject go = obj(label, pos, parent);
		T b = go.AddComponent<T>();
		go.GetComponent<TextMesh>().text = label;
		go.GetComponent<BoxCollider>().size = new Vector3(0.5f * Mathf.Max(2, label.Length), 1, 0.2f);
		return b;
	}

	static GameObject camera(string name, Vector3 pos)
	{
		GameObject cam = obj(name, pos);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		return cam;
	}

	/// <summary>
	/// Hands the object to Engine.makeAsset and returns it, so a prefab can be made and assigned in
	/// one expression.
	/// </summary>
	static GameObject asset(GameObject go)
	{
		Engine.makeAsset(go);
		return go;
	}

	/// <summary>
	/// A named clip with no sound data.
	/// </summary>
	static AudioClip clip(string name) { AudioClip c = new AudioClip(); c.name = name; return c; }

	// The boot scene: StartGame with its inspector settings, the falling cubes and the music.
	public static void boot(bool editorOn, bool debugOn, bool clearStars)
	{
		// From here on the engine builds each scene by calling build with the scene's name.
		Engine.buildScene = build;
		// Program.show looks this object up by the name music in every scene. It and the falling
		// cube container both carry DontDestroyObject.
		GameObject music = obj("music", Vector3.zero);
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicPlayer>();
		music.AddComponent<DontDestroyObject>();

		GameObject container = obj("FallingCubeContainer", Vector3.zero);
		container.AddComponent<DontDestroyObject>();
		GameObject lights = obj("lights", Vector3.zero, container);
		// Six cubes, each with a child mesh that holds the renderer and the spin. ry cycles 0, 1,
		// 2, 0, 1, 2, and every cube shares the same container and lights.
		for (int i = 0; i < 6; i++)
		{
			GameObject cube = obj("fallingCube" + i, Vector3.zero, container);
			GameObject mesh = obj("mesh", Vector3.zero, cube);
			mesh.AddComponent<MeshRenderer>();
			FallingCubes f = cube.AddComponent<FallingCubes>();
			f.minX = -8; f.maxX = 8; f.minY = -8; f.maxY = 8; f.zdepth = 10; f.zdepth_credits = 5;
			f.minScale = 0.5f; f.maxScale = 2; f.minSpeed = 1; f.maxSpeed = 3;
			f.containerGO = container; f.lightsGO = lights;
			FallingCubesRotate r = mesh.AddComponent<FallingCubesRotate>();
			r.rx = 1; r.ry = i % 3; r.rz = 0.5f; r.rotSpeed = 30;
		}

		StartGame sg = obj("startGame", Vector3.zero).AddComponent<StartGame>();
		sg.menuMusic = clip("menuMusic"); sg.gameMusic = clip("gameMusic");
		sg.buttonOverSound = clip("buttonOver"); sg.buttonPressSound = clip("buttonPress");
		sg.pickupSound = clip("pickup"); sg.putdownSound = clip("putdown"); sg.whooshSound = clip("whoosh");
		sg.FallingCubeContainer = container;
		sg.menuColourNormal = Color.white;
		sg.menuColourOver = new Color(1, 0.8f, 0);
		sg.menuColourLocked = new Color(0.4f, 0.4f, 0.4f);
		// The flags only ever switch settings on; without them StartGame keeps its own values.
		if (editorOn) sg.editorOn = true;
		if (debugOn) sg.debugOn = true;
		if (clearStars) sg.clearStarsAndFirstRun = true;
	}

	public static void build(string scene)
	{
		// Every scene but startLevel gets a Main Camera 10 units back; startLevel makes its own
		// mainGameCamera. An unknown scene name gets only the camera.
		GameObject cam = scene == "startLevel" ? null : camera("Main Camera", new Vector3(0, 0, -10));
		switch (scene)
		{
			case "startMenu": startMenu(); break;
			case "difficultyMenu": difficultyMenu(); break;
			case "levelMenu": levelMenu(); break;
			case "optionsMenu": optionsMenu(); break;
			case "creditsMenu": creditsMenu(); break;
			case "buyMenu": buyMenu(); break;
			case "startLevel": startLevel(); break;
		}
	}

	static void startMenu()
	{
		// logoWave holds the one Animation this scene adds, and Program.show checks it for the
		// mainMenu_logo_wave clip.
		GameObject logo = obj("logo", new Vector3(0, 4, 0));
		logo.AddComponent<BoxCollider>().size = new Vector3(8, 1.5f, 0.2f);
		logo.AddComponent<StartLogoButton>();
		obj("logoWave", Vector3.zero, logo).AddComponent<Animation>();
		StartButton play = button<StartButton>("PLAY", new Vector3(0, 1.5f, 0));
		button<StartButton>("OPTIONS", new Vector3(0, 0, 0));
		// The STORE button and the STORE UNAVAILABLE label share one place, and PLAY's StartButton
		// is handed both.
		play.storeOnButton = button<StartButton>("STORE", new Vector3(0, -1.5f, 0)).gameObject;
		play.storeUnavailableLabel = text("storeUnavailable", "STORE UNAVAILABLE", new Vector3(0, -1.5f, 0));
	}

	static void difficultyMenu()
	{
		// Buttons difficulty0 to difficulty3 stand 1.8 apart from y 3 down: 3, 1.2, -0.6 and -2.4.
		// Each explanation is a child 4 units to the right, and Marks skips it because it holds a
		// TextMesh.
		string[] explanations = { "Pieces are never turned", "Pieces turn by 180 degrees", "Pieces turn by 180 degrees, taller forms", "Pieces turn by 90 degrees" };
		for (int i = 0; i < 4; i++)
		{
			DifficultyButton b = button<DifficultyButton>("difficulty" + i, new Vector3(-2, 3 - 1.8f * i, 0));
			b.difficultyValue = i;
			text("explanation", explanations[i], new Vector3(4, 0, 0), b.gameObject);
		}
		button<DifficultyButton>("BACK", new Vector3(-6, 4.8f, 0)).difficultyValue = -1;
	}

	static void levelMenu()
	{
		// Builds the level button prefab. The BoxCollider sized below comes with LevelButton, the
		// padlock sits just in front, and the three stars start inactive. Program.show lists each
		// of these in brackets once it is active. The prefab reaches LevelMenuBuilder as an asset.
		GameObject prefab = obj("levelButton", Vector3.zero);
		prefab.AddComponent<LevelButton>();
		prefab.AddComponent<MeshRenderer>();
		prefab.GetComponent<BoxCollider>().size = new Vector3(1.4f, 1.2f, 0.2f);
		obj("padlock", new Vector3(0, 0, -0.1f), prefab).AddComponent<MeshRenderer>();
		GameObject stars = obj("stars", new Vector3(0, -0.5f, 0), prefab);
		foreach (string star in new[] { "starLeft", "starMiddle", "starRight" })
		{
			GameObject s = obj(star, Vector3.zero, stars);
			s.AddComponent<MeshRenderer>();
			s.SetActive(false);
		}
		asset(prefab);

		GameObject levels = obj("levels", Vector3.zero);
		LevelMenuBuilder lmb = levels.AddComponent<LevelMenuBuilder>();
		lmb.horizontalOffset = -4; lmb.verticalOffset = 3; lmb.horizontalSpacing = 2; lmb.verticalSpacing = 1.5f; lmb.pageSpacing = 20;
		lmb.levelButtonPrefab = prefab;
		lmb.txtDifficulty = text("txtDifficulty", "", new Vector3(0, 5, 0));
		GameObject background = obj("background", new Vector3(0, 0, 1));
		LevelScrollButton left = button<LevelScrollButton>("<<", new Vector3(-6.5f, -4.5f, 0));
		LevelScrollButton right = button<LevelScrollButton>(">>", new Vector3(6.5f, -4.5f, 0));
		// Both scroll buttons get the same fields, so each holds both buttons as well as the
		// shared levels parent and background.
		foreach (LevelScrollButton b in new[] { left, right })
		{
			b.levelParent = levels; b.background = background; b.scrollAmount = 5;
			b.leftScroll = left.gameObject; b.rightScroll = right.gameObject;
		}
		// The level menu's BACK is a LevelButton too.
		button<LevelButton>("BACK", new Vector3(-6, 4.8f, 0));
	}

	static void optionsMenu()
	{
		button<OptionsButton>("OFFSET", new Vector3(0, 2, 0));
		button<OptionsButton>("SOUND", new Vector3(0, 0.5f, 0));
		button<OptionsButton>("CREDITS", new Vector3(0, -1, 0));
		button<OptionsButton>("BACK", new Vector3(0, -2.5f, 0));
	}

	static void creditsMenu()
	{
		GameObject credits = obj("credits", new Vector3(0, -6, 0));
		credits.AddComponent<CreditsScroller>();
		string[] lines = { "CREDITS", "DESIGN", "CODE", "MUSIC", "THANKS FOR PLAYING" };
		// The lines stand 3 apart under the scrolling container, which starts at y -6, so they
		// begin at world y -6, -9 and on down to -18.
		for (int i = 0; i < lines.Length; i++) text("credits" + i, lines[i], new Vector3(0, -3 * i, 0), credits);
		button<CreditsButton>("BACK", new Vector3(-6, 4.8f, 0));
	}

	static void buyMenu()
	{
		// BACK's BuyButton holds every other object of this menu. The ALL LEVELS UNLOCKED label
		// takes the 320 NEW LEVELS button's place and starts hidden.
		BuyButton back = button<BuyButton>("BACK", new Vector3(-6, 4.8f, 0));
		back.lockButtonGO = button<BuyButton>("320 NEW LEVELS", new Vector3(-2, 2, 0)).gameObject;
		button<BuyButton>("PACK OF 50 HINTS", new Vector3(-2, 0, 0));
		back.restoreGO = button<BuyButton>("RESTORE PURCHASE", new Vector3(-2, -2, 0)).gameObject;
		back.unlockPriceGO = text("unlockPrice", "", new Vector3(4, 2, 0));
		back.hintsTotalGO = text("hintsTotal", "", new Vector3(4, 0.5f, 0));
		back.hintsPriceGO = text("hintsPrice", "", new Vector3(4, -0.5f, 0));
		back.unlockButtonGO = text("unlocked", "ALL LEVELS UNLOCKED", new Vector3(-2, 2, 0));
		back.unlockButtonGO.SetActive(false);
	}

	static GameObject prefab(string name, Vector3 colliderSize)
	{
		GameObject go = obj(name, Vector3.zero);
		go.AddComponent<MeshRenderer>();
		// A zero size means no collider, as for edge and shadowTile, so Host.find ranks them after
		// objects that have colliders.
		if (colliderSize != Vector3.zero) go.AddComponent<BoxCollider>().size = colliderSize;
		return go;
	}

	static void startLevel()
	{
		// The level camera starts at (0,40,-40), 45 degrees above the floor, and its
		// CameraController is given a target at the origin.
		GameObject cam = camera("mainGameCamera", new Vector3(0, 40, -40));
		cam.AddComponent<FPSDisplay>();
		GameObject level = obj("level", Vector3.zero);
		StartLevel sl = level.AddComponent<StartLevel>();
		cam.AddComponent<CameraController>().target = obj("cameraTarget", Vector3.zero).transform;

		GameObject tile = prefab("tile", new Vector3(1, 0.2f, 1));
		Tile t = tile.AddComponent<Tile>();
		t.colorOn = new Color(0.9f, 0.9f, 0.9f); t.colorOff = new Color(0.2f, 0.2f, 0.2f);
		sl.tilePrefab = asset(tile);
		GameObject cube = prefab("cube", Vector3.one);
		cube.AddComponent<Cube>();
		sl.cubePrefab = asset(cube);
		sl.edgePrefab = asset(prefab("edge", Vector3.zero));
		sl.shadowPrefab = asset(prefab("shadowTile", Vector3.zero));
		sl.pieceColours = new[] { new Color(1, 0, 0), new Color(0, 0.6f, 1), new Color(0, 0.8f, 0), new Color(1, 0.9f, 0),
			new Color(1, 0.5f, 0), new Color(0.6f, 0, 1), new Color(0, 0.9f, 0.9f), new Color(1, 0.4f, 0.7f) };
		sl.goldMaterial = new Material();
		sl.goldMaterial.name = "gold";
		sl.goldMaterial.color = new Color(1, 0.84f, 0);
		sl.uiSkin = ScriptableObject.CreateInstance<GUISkin>();
		sl.uiSkinRightJustify = ScriptableObject.CreateInstance<GUISkin>();
		sl.uiSkinCenterJustify = ScriptableObject.CreateInstance<GUISkin>();
		sl.uiSkinWhiteCenterJustify = ScriptableObject.CreateInstance<GUISkin>();
		sl.rotateButtonSkin = ScriptableObject.CreateInstance<GUISkin>();
		sl.sidesToggleButtonSkin = ScriptableObject.CreateInstance<GUISkin>();
		sl.cameraToggleButtonSkin = ScriptableObject.CreateInstance<GUISkin>();
		sl.sidesToggleButtonOn = new Texture2D(); sl.sidesToggleButtonOff = new Texture2D();
		sl.cameraToggleButtonOn = new Texture2D(); sl.cameraToggleButtonOff = new Texture2D();

		// The menus hang in front of the camera, off to the left until they slide in.
		GameObject menu = obj("inGameMenu", new Vector3(-50, 0, 20), cam);
		// NO HINTS LEFT and HINTS LEFT share one place in the menu.
		GameObject noHints = text("noHints", "NO HINTS LEFT", new Vector3(6, 0, 0), menu);
		GameObject hintsLeft = text("hintsLeft", "HINTS LEFT", new Vector3(6, 0, 0), menu);
		GameObject numHints = text("numHints", "", new Vector3(9, 0, 0), menu);
		GameObject grey = obj("greyOut", new Vector3(0, 0, 1), menu);
		string[] labels = { "RESTART", "LEVEL MENU", "USE HINT", "BACK" };
		// The four buttons stand 2.5 apart from y 4 down, and each is handed the same container,
		// grey-out and hint texts.
		for (int i = 0; i < labels.Length; i++)
		{
			InGameMenuButton b = button<InGameMenuButton>(labels[i], new Vector3(0, 4 - 2.5f * i, 0), menu);
			b.menuContainer = menu; b.greyOutPolygon = grey;
			b.noHintsTxtGO = noHints; b.useHintsTxtGO = hintsLeft; b.numHintsTxtGO = numHints;
		}
		sl.inGameMenu = menu;

		GameObject end = obj("endGameMenu", new Vector3(-50, 0, 20), cam);
		end.AddComponent<AudioSource>();
		EndGameMenu egm = end.AddComponent<EndGameMenu>();
		// The end menu and each of its containers start at x -50, off to the left. Program.show
		// counts the stars only once star1Container has come to x 0.
		egm.levelCompleteContainer = obj("levelCompleteContainer", new Vector3(-50, 0, 0), end);
		egm.levelCompleteGO = text("levelComplete", "", new Vector3(0, 6, 0), egm.levelCompleteContainer);
		egm.newPageUnlockedContainer = obj("newPageUnlockedContainer", new Vector3(-50, 0, 0), end);
		text("newPage", "NEW PAGE UNLOCKED", new Vector3(0, 4.5f, 0), egm.newPageUnlockedContainer);
		egm.bestPossContainer = obj("bestPossContainer", new Vector3(-50, 0, 0), end);
		text("bestPossLabel", "BEST POSSIBLE", new Vector3(-5, 3, 0), egm.bestPossContainer);
		egm.bestPossGO = text("bestPoss", "", new Vector3(-2, 3, 0), egm.bestPossContainer);
		egm.movesTakenContainer = obj("movesTakenContainer", new Vector3(-50, 0, 0), end);
		text("movesTakenLabel", "MOVES", new Vector3(2, 3, 0), egm.movesTakenContainer);
		egm.movesTakenGO = text("movesTaken", "", new Vector3(5, 3, 0), egm.movesTakenContainer);
		// star1 to star3 stand at x -2, 0 and 2, each in its own container, and start inactive.
		GameObject[] stars = new GameObject[3], containers = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			containers[i] = obj("star" + (i + 1) + "Container", new Vector3(-50, 0, 0), end);
			stars[i] = obj("star" + (i + 1), new Vector3(-2 + 2 * i, 1, 0), containers[i]);
			stars[i].AddComponent<MeshRenderer>();
			stars[i].SetActive(false);
		}
		egm.star1 = stars[0]; egm.star2 = stars[1]; egm.star3 = stars[2];
		egm.star1Container = containers[0]; egm.star2Container = containers[1]; egm.star3Container = containers[2];
		egm.buttonsContainer = obj("buttonsContainer", new Vector3(-50, 0, 0), end);
		// hintsWon sits in the new-page container, so it moves with NEW PAGE UNLOCKED.
		egm.hintsWonGO = text("hintsWon", "", new Vector3(3, 4.5f, 0), egm.newPageUnlockedContainer);
		// dummyNext is a plain text placed where the NEXT button stands, since the three buttons
		// stand at x -5, 0 and 5.
		egm.dummyNextButtonGO = text("dummyNext", "NEXT", new Vector3(5, -4, 0), egm.buttonsContainer);
		string[] endLabels = { "MENU", "REPLAY", "NEXT" };
		for (int i = 0; i < 3; i++)
			button<EndGameMenuButton>(endLabels[i], new Vector3(-5 + 5 * i, -4, 0), egm.buttonsContainer).menuContainer = end;
		// Found by the name NEXT, which button gives the object from its label.
		egm.nextButtonGO = egm.buttonsContainer.transform.FindChild("NEXT").gameObject;
		egm.fireworksGO = obj("fireworks", new Vector3(0, 8, 0), end);
		FireworkDisplay fireworks = egm.fireworksGO.AddComponent<FireworkDisplay>();
		GameObject[] fw = new GameObject[4];
		// Four fireworks stand at x -6, -2, 2 and 6, each with a renderer; Program.show counts
		// them while they are active.
		for (int i = 0; i < 4; i++)
		{
			fw[i] = obj("firework" + (i + 1), new Vector3(-6 + 4 * i, 0, 0), egm.fireworksGO);
			fw[i].AddComponent<MeshRenderer>();
		}
		fireworks.firework1 = fw[0]; fireworks.firework2 = fw[1]; fireworks.firework3 = fw[2]; fireworks.firework4 = fw[3];
		sl.endGameMenu = end;
	}
}
