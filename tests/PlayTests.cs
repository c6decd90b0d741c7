/*
 * Tests play on shipped levels reached through the menus: dragging and dropping, rotating at
 * EXPERT, the camera, completing EASY level 1 (solved twice with solveEasy1), the reward for the
 * last level of a difficulty, and the in-game menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	// EASY level 1 as shipped, each piece's first cube to its tile in hint order.
	public static readonly string[] solveEasy1 = { "drag piece_7 tile_52", "drag piece_6 tile_67", "drag piece_5 tile_90", "drag piece_4 tile_76",
		"drag piece_3 tile_51", "drag piece_2 tile_75", "drag piece_1 tile_77", "drag piece_0 tile_55" };

	/// <summary>
	/// Colour of the first Cube under the piece's object. It is compared with pieceColours to see
	/// whether the piece shows its own colour.
	/// </summary>
	static Color colour(PlayingPiece p) { return p.piece.GetComponentInChildren<Cube>().renderer.material.color; }

	[Fact]
	public void playLoadsDragsAndDrops()
	{
		Play.boot();
		Play.run("click PLAY", "click EASY", "click 01");
		StartLevel sl = Object.FindObjectOfType<StartLevel>();
		// EASY level 1 has 20 tiles, 18 edge objects and 8 pieces, and its GUI starts at 0 moves.
		Assert.Equal(20, sl.fp.getTileList().Count);
		Assert.Equal(18, GameObject.Find("floorplan/edges").transform.childCount);
		Assert.Equal(8, sl.pieceList.Count);
		Assert.Contains("label \"Moves: 0\"", string.Join("\n", Engine.drawnGUI));
		Assert.Contains("label \"EASY LEVEL: 1\"", string.Join("\n", Engine.drawnGUI));
		PlayingPiece p7 = sl.pieceList[7];
		// Before it is placed, piece 7's blue differs from its pieceColours entry. After one drop
		// the two match.
		Assert.NotEqual(sl.pieceColours[7].b, colour(p7).b);
		Play.run("drag piece_7 tile_52");
		Assert.Equal(1, GameManager.movesTaken);
		Assert.Equal(sl.pieceColours[7].b, colour(p7).b);
		// The drop on tile_52 puts the piece's first cell at (4,0,4) and plays putdownSound on the
		// main camera.
		Assert.StartsWith("(4.0, 0.0, 4.0)", Play.cells(p7, sl));
		Assert.Same(GameManager.putdownSound, Camera.main.audio.lastOneShot);
		Vector3 ring = sl.pieceList[0].ringPos;
		// A drop at a screen point off the form sends the piece back to its ringPos and adds no
		// move.
		Play.run("drag piece_0 300 200");
		Assert.Equal(1, GameManager.movesTaken);
		Assert.Equal(ring, sl.pieceList[0].getPos());
	}

	[Fact]
	public void rotateTurnsTheSelectedPieceByTheDifficultysAmount()
	{
		Play.boot();
		Play.run("click PLAY", "click EXPERT", "click 01");
		StartLevel sl = Object.FindObjectOfType<StartLevel>();
		Assert.Contains("label \"90\"", string.Join("\n", Engine.drawnGUI));
		// Picks a piece spanning more than one x, so a turn must change its cells. At EXPERT the
		// step shown is 90, so four taps make 360 and bring the cells back.
		PlayingPiece p = sl.pieceList.First(x => x.getCubeList().Select(v => v.x).Distinct().Count() > 1);
		Play.run("drag " + p.name + " tile_66");
		string before = Play.cells(p, sl);
		Play.run("tap 100 1450");
		Assert.NotEqual(before, Play.cells(p, sl));
		Play.run("tap 100 1450", "tap 100 1450", "tap 100 1450");
		Assert.Equal(before, Play.cells(p, sl));
	}

	[Fact]
	public void viewOrbitsZoomsLocksAndHidesEdges()
	{
		Play.boot();
		Play.run("click PLAY", "click EASY", "click 01");
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;
		Play.run("orbit 300 0");
		Assert.NotEqual(start, cam.position);
		// Orbiting keeps the distance from the origin to two decimals. A large downward orbit
		// stays between 2 and 70 degrees from straight up.
		Assert.Equal(start.magnitude, cam.position.magnitude, 2);
		Play.run("orbit 0 -3000");
		Assert.InRange(Vector3.Angle(cam.position, Vector3.up), 2, 70);
		float distance = cam.position.magnitude;
		Play.run("zoom 5");
		// zoom 5 brings the camera 10 closer. zoom 20 leaves it at that same distance.
		Assert.Equal(distance - 10, cam.position.magnitude, 1);
		Play.run("zoom 20");
		Assert.Equal(distance - 10, cam.position.magnitude, 1);
		Play.run("tap 1900 1250");
		// Locking keeps the camera within 5 degrees of straight up, even through a further orbit.
		Assert.True(GameManager.isCameraLocked);
		Assert.True(Vector3.Angle(cam.position, Vector3.up) < 5);
		Play.run("orbit 0 -300");
		Assert.True(Vector3.Angle(cam.position, Vector3.up) < 5);
		Play.run("tap 1900 1450");
		// Hiding the edges moves their object above y 90.
		Assert.False(GameManager.showEdges);
		Assert.True(GameObject.Find("floorplan/edges").transform.position.y > 90);
		// After a moved touch, a stationary touch held for a second leaves the camera where the
		// move left it.
		Engine.touch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(100, 0) });
		Engine.step();
		Vector3 held = cam.position;
		Engine.touch(new Touch { phase = TouchPhase.Stationary });
		Play.run("wait 1");
		Assert.Equal(held, cam.position);
	}

	[Fact]
	public void levelCompleteShowsStarsAndTheEndMenu()
	{
		Play.boot();
		Play.run("click PLAY", "click EASY", "click 01");
		Play.run(solveEasy1);
		StartLevel sl = Object.FindObjectOfType<StartLevel>();
		Assert.True(GameManager.isComplete);
		// After the solve, piece 3's cube material is gold and level [0][1] records three stars.
		Assert.Equal("gold", sl.pieceList[3].piece.GetComponentInChildren<Cube>().renderer.material.name);
		Assert.Equal(3, GameManager.levelStars[0][1]);
		string shown = Play.show();
		Assert.Contains("\"EASY LEVEL 1 COMPLETE\"", shown);
		Assert.Contains("stars 3", shown);
		Assert.True(Play.on("NEXT") && Play.find<EndGameMenuButton>("NEXT") != null);
		// REPLAY resets moves to 0. After a second solve, NEXT opens level 2 with 24 tiles.
		Play.run("click REPLAY");
		Assert.Equal(0, GameManager.movesTaken);
		Play.run(solveEasy1);
		Play.run("click NEXT");
		Assert.Equal(2, GameManager.currentLevel);
		Assert.Equal(24, Object.FindObjectOfType<StartLevel>().fp.getTileList().Count);
		// The in-game menu's LEVEL MENU then shows level 01 with all three stars.
		Play.run("tap 70 90", "click LEVEL MENU");
		Assert.Contains("\"01\" [starLeft] [starMiddle] [starRight]", Play.show());
	}

	[Fact]
	public void lastLevelOfADifficultyGivesFireworksAndHints()
	{
		string save = Play.newSaveFolder();
		// The key "level 1" holds the stars for difficulty 1, MEDIUM. Entries 0 and 1 are 0 and
		// the 99 after them are 1, so level 1 is the only one left unsolved.
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "firstrun\t0\nlevel 1\t0,0," + string.Join(",", Enumerable.Repeat("1", 99)) + "\n");
		Play.boot(save);
		Play.run("click PLAY", "click MEDIUM", "click 01");
		StartLevel sl = Object.FindObjectOfType<StartLevel>();
		foreach (PlayingPiece p in sl.pieceList) p.hint(sl.fp.getPos());
		Play.run("wait 1");
		Assert.True(sl.isPuzzleComplete());
		Play.run("wait 2");
		// Finishing the difficulty gives 20 hints in both GameManager and the store, shows
		// fireworks 2, and writes completed1 1 to the prefs file.
		Assert.Equal(20, GameManager.numHints);
		Assert.Equal(20, Soomla.Store.StoreInventory.GetItemBalance(MyStoreAssets.HINT_CURRENCY_ID));
		Assert.Contains("fireworks 2", Play.show());
		Assert.Equal(0, GameObject.Find("mainGameCamera/endGameMenu/newPageUnlockedContainer").transform.localPosition.x);
		Assert.Contains("completed1\t1", File.ReadAllText(Path.Combine(save, "PlayerPrefs.txt")));
	}

	[Fact]
	public void inGameMenuPausesMusicAndUsesHints()
	{
		string save = Play.newSaveFolder();
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "firstrun\t0\nmusic\t1\n");
		Play.boot(save);
		// The tap at 70 90 opens the in-game menu, which pauses the music. With no hints it shows
		// NO HINTS LEFT, and BACK resumes the music and closes the menu.
		Play.run("click PLAY", "click EASY", "click 01", "tap 70 90");
		AudioSource music = GameObject.Find("music").audio;
		Assert.False(music.isPlaying);
		Assert.True(Play.on("NO HINTS LEFT"));
		Play.run("click BACK");
		Assert.True(music.isPlaying);
		Assert.False(Play.on("RESTART"));
		Soomla.Store.StoreInventory.GiveItem(MyStoreAssets.HINT_CURRENCY_ID, 1);
		// With one hint in the store, USE HINT hints the piece with hint order 0 and sets its red
		// to 0.5. It also spends the hint and counts as one move.
		Play.run("tap 70 90", "click USE HINT");
		StartLevel sl = Object.FindObjectOfType<StartLevel>();
		PlayingPiece hinted = sl.pieceList.Single(p => p.isHinted);
		Assert.Equal(0, hinted.hintOrder);
		Assert.Equal(0.5f, colour(hinted).r);
		Assert.Equal(0, GameManager.numHints);
		Assert.Equal(0, Soomla.Store.StoreInventory.GetItemBalance(MyStoreAssets.HINT_CURRENCY_ID));
		Assert.Equal(1, GameManager.movesTaken);
		Play.run("tap 70 90", "click RESTART");
		// RESTART leaves no piece hinted.
		Assert.DoesNotContain(Object.FindObjectOfType<StartLevel>().pieceList, p => p.isHinted);
		Play.run("tap 70 90", "click LEVEL MENU");
		Assert.Equal("levelMenu", Play.scene);
	}
}
