/*
 * Tests the level editor and the file manager. Each fact boots the game through Play, drives it
 * with text commands such as click, drag and tap, and then checks the floorplan, the pieces and
 * the files written. The editor fact starts from an empty data folder, builds a level, saves it,
 * moves to level 2 and opens the saved level again, comparing piece cells before and after. The
 * other facts load Play's three-cell stacked level and check the cube list, the free neighbours of
 * a piece, cube clicks and hint ordering.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// Joins every piece's cube list into one string, with pieces split by " | " and cubes by
	/// spaces, so a whole layout can be compared with a single Assert.Equal after a save and
	/// reload.
	/// </summary>
	static string cells(StartLevel sl)
	{
		return string.Join(" | ", sl.pieceList.Select(p => string.Join(" ", p.getCubeList().Select(v => v.ToString()))));
	}

	[Fact]
	public void paintCreateSaveAndOpenAgain()
	{
		// With null xml, levelFolder only creates the empty Resources/Levels folder, so level 1 of
		// difficulty 0 has no file and opens blank.
		string data = Play.levelFolder(0, 1, null);
		Play.boot(editor: true, data: data);
		Play.run("click PLAY", "click EASY", "click 01");
		StartLevel sl = Object.FindObjectOfType<StartLevel>();
		// The blank grid has 144 tile objects, yet none of them is part of the floorplan.
		Assert.Equal(144, GameObject.Find("floorplan/tiles").transform.childCount);
		Assert.Empty(sl.fp.getTileList());
		// Two drags of three tiles each paint six tiles. After the fixed-point tap, the plan
		// reports two layers and twenty edge objects.
		Play.run("drag tile_51 tile_53", "drag tile_63 tile_65", "tap 2040 445");
		Assert.Equal(6, sl.fp.getTileList().Count);
		Assert.Equal(2, sl.fp.getLayers());
		Assert.Equal(20, GameObject.Find("floorplan/edges").transform.childCount);
		// After these taps the level has eight pieces holding twelve cubes: six tiles times two
		// layers.
		Play.run("tap 190 769", "tap 100 330");
		Assert.Equal(8, sl.pieceList.Count);
		Assert.Equal(12, sl.pieceList.Sum(p => p.getCubeList().Count));
		Vector3 assembled = sl.pieceList[0].getPos();
		Play.run("tap 100 530");
		Assert.NotEqual(assembled, sl.pieceList[0].getPos());
		// This layout is captured before saving, and the reopened level must match it.
		string made = cells(sl);
		Play.run("tap 1020 1500");
		// The file name is built from difficulty 0 and level 1 under the data folder.
		Assert.True(File.Exists(Path.Combine(data, "Resources", "Levels", "ftb_0_1.xml")));
		Play.run("tap 1988 1506");
		// sl is looked up again after each level change. Level 2 has no file, so it opens with no
		// tiles.
		sl = Object.FindObjectOfType<StartLevel>();
		Assert.Equal(2, GameManager.currentLevel);
		Assert.Empty(sl.fp.getTileList());
		Play.run("tap 60 1506");
		sl = Object.FindObjectOfType<StartLevel>();
		// Going back to level 1 reads the saved file: six tiles and the same cells as before.
		Assert.Equal(6, sl.fp.getTileList().Count);
		Assert.Equal(made, cells(sl));
		float edgeY = GameObject.Find("floorplan/edges").transform.position.y;
		Play.run("tap 1900 230");
		// The edges object must sit exactly 100 higher on y, compared to three decimals.
		Assert.Equal(edgeY + 100, GameObject.Find("floorplan/edges").transform.position.y, 3);
	}

	[Fact]
	public void fileManagerReadsFilesAndPlacesSquares()
	{
		// Both files go into the folder before boot: a text note, and an XML plan holding two
		// square elements.
		string data = Play.newSaveFolder();
		Directory.CreateDirectory(Path.Combine(data, "plans"));
		File.WriteAllText(Path.Combine(data, "note.txt"), "hello");
		File.WriteAllText(Path.Combine(data, "plans", "a.xml"), "<plans><floorplan><square x=\"2\" z=\"3\"/><square x=\"4\" z=\"1\"/></floorplan></plans>");
		Play.boot(data: data);
		FileManager fm = FileManager.Instance;
		fm.initialize();
		// readFile returns the file's text, or null when the file is not there.
		Assert.Equal("hello", fm.readFile("note.txt"));
		Assert.Null(fm.readFile("missing.txt"));
		GameObject square = new GameObject("square");
		// parseXMLFile clones the given object once per square, placing each clone at (x, 0, z)
		// from its attributes. It returns true, and false for a missing file.
		Assert.True(fm.parseXMLFile("plans", "a.xml", square));
		// Instantiate names the clones square(Clone). Their positions, in scene order, must be
		// (2,0,3) and then (4,0,1).
		Vector3[] placed = Engine.sceneObjects().Where(o => o.name == "square(Clone)").Select(o => o.transform.position).ToArray();
		Assert.Equal(new[] { new Vector3(2, 0, 3), new Vector3(4, 0, 1) }, placed);
		Assert.False(fm.parseXMLFile("plans", "missing.xml", square));
	}

	[Fact]
	public void cubeListRepeatsEachTileOnEveryLayer()
	{
		// The stacked level has three tiles and two layers, so the cube list repeats each tile at
		// y 0 and y 1: 3 x 2 = 6 cubes, three of them at y 1.
		StartLevel sl = Play.openStacked(true);
		List<Vector3> cubes = sl.fp.getCubeList();
		Assert.Equal(6, cubes.Count);
		Assert.Equal(3, cubes.Count(v => v.y == 1));
	}

	[Fact]
	public void possibleCubesSkipTheGridEdge()
	{
		StartLevel sl = Play.openStacked(true);
		// pieceList[1] is the single cube at cell (0,0,0). Of the four offsets, (-1,0,0) and
		// (0,0,-1) fall off the grid and are dropped. (1,0,0) and (0,1,0) remain, in the order
		// given.
		PlayingPiece single = sl.pieceList[1];
		List<Vector3> free = single.getPossibleCubes(new List<Vector3> { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, -1) });
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, free);
	}

	[Fact]
	public void clickedCubeMovesOnButNeverEmptiesAPiece()
	{
		StartLevel sl = Play.openStacked(true);
		// Clicking the lone cube of the single piece leaves it with its one cube. Clicking cube_1
		// takes it from the pair to the bar: the pair goes from 2 cubes to 1 and the bar from 3 to
		// 4.
		Play.run("click cube_0");
		Assert.Single(sl.pieceList[1].getCubeList());
		Play.run("click cube_1");
		Assert.Single(sl.pieceList[2].getCubeList());
		Assert.Equal(4, sl.pieceList[0].getCubeList().Count);
	}

	[Fact]
	public void hintOrderPutsTheBottomPiecesFirst()
	{
		StartLevel sl = Play.openStacked(true);
		// Every hint order is first set to 9, so the tap must assign them all again. The top bar
		// gets 2, and the two lower pieces get 0 and 1 in either order.
		sl.pieceList.ForEach(p => p.hintOrder = 9);
		Play.run("tap 100 230");
		Assert.Equal(2, sl.pieceList[0].hintOrder);
		Assert.Equal(new[] { 0, 1 }, sl.pieceList.Skip(1).Select(p => p.hintOrder).OrderBy(h => h));
		string levels = Path.Combine(Application.dataPath, "Resources", "Levels");
		// Writes level 73 with hint orders 0 and 2 replaced by 9. The tap at 100 630 must leave
		// that file with no 9 in it and must not create a level 72 file.
		File.WriteAllText(Path.Combine(levels, "ftb_0_73.xml"), Play.stacked.Replace("hintorder=\"0\"", "hintorder=\"9\"").Replace("hintorder=\"2\"", "hintorder=\"9\""));
		Play.run("tap 100 630");
		Assert.DoesNotContain("hintorder=\"9\"", File.ReadAllText(Path.Combine(levels, "ftb_0_73.xml")));
		Assert.False(File.Exists(Path.Combine(levels, "ftb_0_72.xml")));
	}
}
