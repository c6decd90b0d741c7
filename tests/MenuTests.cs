/*
 * Tests the menus from boot: start, difficulty, level, options, credits, the store button and
 * escape, as well as prefs surviving a restart and the falling cubes. Most facts boot on a fresh
 * save folder through Play. They then check the loaded scene name, GameManager statics and the
 * PlayerPrefs.txt file. That file holds one tab-separated key and value per line, as the facts
 * write and read it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// A second press while the first scroll is still under way.
	static void pressTwice(string label)
	{
		// Points at the label once. It then runs two press, step, release, step cycles with no
		// settling in between, and lets the game settle only afterwards. After this the level
		// strip is expected at x -40, and the same double press on << brings it back to 0.
		Engine.pointer(Host.screenPoint(Host.find(label)));
		for (int i = 0; i < 2; i++) { Engine.press(); Engine.step(); Engine.release(); Engine.step(); }
		Host.settle();
	}

	[Fact]
	public void bootHandsSettingsToGameManagerAndOpensStartMenu()
	{
		string save = Play.newSaveFolder();
		// The prefs file is written before boot, so loadPrefs reads music on and firstrun off. The
		// file must still hold firstrun 0 after boot.
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "music\t1\nfirstrun\t0\n");
		Play.boot(save);
		Assert.Equal("startMenu", Play.scene);
		// Only the green channel is compared, 0.8 in the expected colour.
		Assert.Equal(new Color(1, 0.8f, 0).g, GameManager.menuColourOver.g);
		Assert.Equal("buttonPress", GameManager.buttonPressSound.name);
		Assert.Equal("FallingCubeContainer", GameManager.FallingCubeContainer.name);
		// With music on in the prefs, the menu track is already playing after boot.
		AudioSource music = GameObject.Find("music").audio;
		Assert.True(music.isPlaying);
		Assert.Equal("menuMusic", music.clip.name);
		Assert.Contains("firstrun\t0", File.ReadAllText(Path.Combine(save, "PlayerPrefs.txt")));
	}

	[Fact]
	public void startMenuHoversAndOpensEachMenu()
	{
		Play.boot();
		Play.run("hover logo");
		Assert.True(Object.FindObjectOfType<Animation>().IsPlaying("mainMenu_logo_wave"));
		Play.run("hover PLAY");
		TextMesh play = Play.find<TextMesh>("PLAY");
		// Hovering PLAY sets its text colour to menuColourOver and plays buttonOverSound as a
		// one-shot on the text's audio source.
		Assert.Equal(GameManager.menuColourOver.g, play.color.g);
		Assert.Same(GameManager.buttonOverSound, play.audio.lastOneShot);
		Play.run("click PLAY");
		Assert.Equal("difficultyMenu", Play.scene);
		Play.run("click BACK", "click OPTIONS");
		Assert.Equal("optionsMenu", Play.scene);
	}

	[Fact]
	public void storeButtonShowsOnlyWhenStoreIsReadyAndEnabled()
	{
		Play.boot();
		// These statics are set after boot, so the start menu is left and reopened through OPTIONS
		// and BACK before the check. Ready but disabled shows STORE UNAVAILABLE. Ready and enabled
		// shows STORE, which opens buyMenu.
		GameManager.storeReady = true;
		GameManager.storeEnabled = false;
		Play.run("click OPTIONS", "click BACK");
		Assert.True(Play.on("STORE UNAVAILABLE"));
		Assert.False(Play.on("STORE"));
		GameManager.storeEnabled = true;
		Play.run("click OPTIONS", "click BACK", "click STORE");
		Assert.Equal("buyMenu", Play.scene);
	}

	[Fact]
	public void difficultyMenuLabelsExplainsAndChooses()
	{
		Play.boot();
		Play.run("click PLAY");
		// Every entry of diffDescription is on screen, while the 90-degree text appears only while
		// EXPERT is hovered. Choosing MEDIUM sets difficulty 1.
		Assert.All(GameManager.diffDescription, d => Assert.True(Play.on(d)));
		Assert.False(Play.on("Pieces turn by 90 degrees"));
		Play.run("hover EXPERT");
		Assert.True(Play.on("Pieces turn by 90 degrees"));
		Play.run("click MEDIUM");
		Assert.Equal(1, GameManager.currentDifficulty);
		Assert.Equal("levelMenu", Play.scene);
	}

	[Fact]
	public void levelMenuPagesLocksAndStars()
	{
		Play.boot();
		GameManager.currentDifficulty = 0;
		// Level 3 at difficulty 0 gets two stars before the menu opens, shown as starLeft and
		// starRight.
		GameManager.setLevelStars(3, 2);
		Play.run("click PLAY", "click EASY");
		// There are 100 level buttons with two-digit labels, from 01 up to 100. Level 21 carries a
		// padlock, and clicking it stays on levelMenu.
		Assert.Equal(100, Engine.sceneObjects().Count(o => o.name.StartsWith("level_")));
		Assert.Equal("01", Play.find<TextMesh>("level_1").text);
		Assert.Equal("100", Play.find<TextMesh>("level_100").text);
		string shown = Play.show();
		Assert.Contains("\"03\" [starLeft] [starRight]", shown);
		Assert.Contains("level_21 [padlock]", shown);
		Assert.False(Play.on("<<"));
		Play.run("click level_21");
		Assert.Equal("levelMenu", Play.scene);
		Transform levels = GameObject.Find("levels").transform;
		pressTwice(">>");
		Assert.Equal(-40, levels.localPosition.x, 3);
		pressTwice("<<");
		Assert.Equal(0, levels.localPosition.x, 3);
		// After three >> clicks the last page shows level_100 and hides >>.
		Play.run("click >>", "click >>", "click >>");
		Assert.False(Play.on(">>"));
		Assert.True(Play.on("level_100"));
		// Three << clicks return to the first page, where 02 opens startLevel with currentLevel 2.
		Play.run("click <<", "click <<", "click <<", "click 02");
		Assert.Equal("startLevel", Play.scene);
		Assert.Equal(2, GameManager.currentLevel);
	}

	[Fact]
	public void optionsCycleOffsetToggleSoundAndSave()
	{
		string save = Play.newSaveFolder();
		Play.boot(save);
		// Each click on the offset button moves dragOffset through +dragOffsetAmount, then 0, then
		// -dragOffsetAmount, and the label changes after each click.
		Play.run("click OPTIONS", "click LEFT OFFSET");
		Assert.Equal(GameManager.dragOffsetAmount, GameManager.dragOffset);
		Play.run("click RIGHT OFFSET");
		Assert.Equal(0f, GameManager.dragOffset);
		// SOUND ON turns sound off and writes sound 0 to the prefs file right away.
		Play.run("click NO OFFSET", "click SOUND ON");
		Assert.Equal(-GameManager.dragOffsetAmount, GameManager.dragOffset);
		Assert.False(GameManager.soundOn);
		Assert.Contains("sound\t0", File.ReadAllText(Path.Combine(save, "PlayerPrefs.txt")));
		Play.run("click CREDITS");
		Assert.Equal("creditsMenu", Play.scene);
	}

	[Fact]
	public void creditsScrollLoopAndGoBack()
	{
		Play.boot();
		Play.run("click OPTIONS", "click CREDITS");
		Transform credits = GameObject.Find("credits").transform;
		// The credits rise more than 10 units within 7 seconds. After 15.1 seconds in all they are
		// back within 1 unit of the start.
		float start = credits.position.y;
		Play.run("wait 7");
		Assert.True(credits.position.y > start + 10);
		Play.run("wait 8.1");
		Assert.True(credits.position.y < start + 1);
		Play.run("click BACK");
		Assert.Equal("optionsMenu", Play.scene);
	}

	[Fact]
	public void progressSurvivesRestartAndClearEmptiesStars()
	{
		string save = Play.newSaveFolder();
		Play.boot(save);
		// levelStars is indexed [difficulty][level], so this is level 5 of difficulty 2.
		GameManager.currentDifficulty = 2;
		GameManager.setLevelStars(5, 3);
		Play.run("click OPTIONS", "click LEFT OFFSET", "click SOUND ON");
		// A second boot on the same folder must bring back the stars, the offset and sound off,
		// and must see firstrun as false.
		Play.boot(save);
		Assert.False(GameManager.firstRun);
		Assert.Equal(3, GameManager.levelStars[2][5]);
		Assert.Equal(GameManager.dragOffsetAmount, GameManager.dragOffset);
		Assert.False(GameManager.soundOn);
		// Booting with clear empties the stars but leaves firstrun 0 in the file.
		Play.boot(save, clear: true);
		Assert.Equal(0, GameManager.levelStars[2][5]);
		Assert.Contains("firstrun\t0", File.ReadAllText(Path.Combine(save, "PlayerPrefs.txt")));
	}

	[Fact]
	public void fallingCubesFallRespawnAndFollowTheScene()
	{
		Play.boot();
		// Child 1 of the container is taken as the cube to watch. One frame lowers it, and after
		// 20 seconds it is back within its minY to maxY range.
		Transform cube = GameManager.FallingCubeContainer.transform.GetChild(1);
		FallingCubes f = cube.GetComponent<FallingCubes>();
		float y = cube.localPosition.y;
		Engine.step();
		Assert.True(cube.localPosition.y < y);
		Play.run("wait 20");
		Assert.InRange(cube.localPosition.y, f.minY, f.maxY);
		Play.run("click OPTIONS", "click CREDITS", "wait 20");
		// On the credits scene, after 20 seconds, the cube's x is at least 3.3 from the centre.
		Assert.True(System.Math.Abs(cube.localPosition.x) >= 3.3f);
		Play.run("click BACK", "click BACK", "click PLAY", "click EASY", "click 01");
		// Opening a level puts the container under mainGameCamera, and the GUI draws a text ending
		// in " fps)".
		Assert.Equal("mainGameCamera", GameManager.FallingCubeContainer.transform.parent.name);
		Assert.Contains(Engine.drawnGUI, g => g.Contains(" fps)"));
	}

	[Fact]
	public void escapeGoesBackAndQuitsFromStartMenu()
	{
		string save = Play.newSaveFolder();
		Play.boot(save);
		Play.run("click OPTIONS", "key escape");
		Assert.Equal("startMenu", Play.scene);
		// The prefs file is deleted first, so its return shows that quitting from the start menu
		// writes it again.
		File.Delete(Path.Combine(save, "PlayerPrefs.txt"));
		Play.run("key escape");
		Assert.True(Engine.quit);
		Assert.True(File.Exists(Path.Combine(save, "PlayerPrefs.txt")));
	}
}
