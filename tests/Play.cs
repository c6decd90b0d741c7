using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a fresh save folder, and types commands into it.
public static class Play
{
	static FieldInfo[] statics = typeof(GameManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	static object[] fresh;

	static object copy(object v) { return v is Array ? ((Array)v).Clone() : v; }

	// GameManager's statics as a new process has them, before its constructor loads any prefs.
	static Play()
	{
		Application.persistentDataPath = newSaveFolder();
		fresh = statics.Select(f => f.GetValue(null)).Select(v => v is int[][] ? ((int[][])v).Select(a => (int[])a.Clone()).ToArray() : copy(v)).ToArray();
	}

	public static string newSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "blockpuzzle-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new run of the game: the statics start over as in a new process, then StartGame boots.
	public static void boot(string save = null, bool editor = false, bool clear = false, string data = null)
	{
		Application.persistentDataPath = save ?? newSaveFolder();
		Soomla.Store.SoomlaStore.setPaidForTests(false);
		for (int i = 0; i < statics.Length; i++)
			statics[i].SetValue(null, fresh[i] is int[][] ? ((int[][])fresh[i]).Select(a => (int[])a.Clone()).ToArray() : copy(fresh[i]));
		GameManager.loadPrefs();
		GameManager.addUpStarsWon();
		typeof(MenuButton).GetField("levelLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Host.boot(editor, false, clear, Application.persistentDataPath, data);
	}

	// A 3x1 form of two layers: a bar on top of a single cube and a pair.
	public const string stacked = "<ftb><floorplan layers=\"2\"><square x=\"0\" y=\"0\" z=\"0\"/><square x=\"1\" y=\"0\" z=\"0\"/><square x=\"2\" y=\"0\" z=\"0\"/></floorplan>"
		+ "<piece hintorder=\"2\"><cube x=\"0\" y=\"1\" z=\"0\"/><cube x=\"1\" y=\"1\" z=\"0\"/><cube x=\"2\" y=\"1\" z=\"0\"/></piece>"
		+ "<piece hintorder=\"0\"><cube x=\"0\" y=\"0\" z=\"0\"/></piece>"
		+ "<piece hintorder=\"1\"><cube x=\"1\" y=\"0\" z=\"0\"/><cube x=\"2\" y=\"0\" z=\"0\"/></piece></ftb>";

	// A data folder holding just this level file, as the editor saves it.
	public static string levelFolder(int difficulty, int level, string xml)
	{
		string data = newSaveFolder();
		Directory.CreateDirectory(Path.Combine(data, "Resources", "Levels"));
		if (xml != null) File.WriteAllText(Path.Combine(data, "Resources", "Levels", "ftb_" + difficulty + "_" + level + ".xml"), xml);
		return data;
	}

	// Opens a level straight from boot, as the level menu does.
	public static StartLevel open(int difficulty, int level)
	{
		GameManager.currentDifficulty = difficulty;
		GameManager.currentLevel = level;
		Application.LoadLevel("startLevel");
		Host.settle();
		return UnityEngine.Object.FindObjectOfType<StartLevel>();
	}

	public static StartLevel openStacked(bool editor, int level = 1)
	{
		boot(editor: editor, data: levelFolder(0, level, stacked));
		return open(0, level);
	}

	// Where a piece's cubes are, as cells (x, layer, z) of the form.
	public static string cells(PlayingPiece p, StartLevel sl)
	{
		Vector3 c = sl.fp.getCentre();
		return string.Join(" ", p.getCubeList(true).Select(v => new Vector3(Mathf.RoundToInt(v.x + c.x), Mathf.RoundToInt(v.y + c.y), Mathf.RoundToInt(v.z + c.z)).ToString()));
	}

	public static void run(params string[] commands)
	{
		foreach (string c in commands) Host.command(c);
	}

	public static string scene { get { return Application.loadedLevelName; } }
	public static string show() { return Host.show(); }
	public static T find<T>(string label) { return Host.find(label).GetComponent<T>(); }
	public static bool on(string label) { try { Host.screenPoint(Host.find(label)); return true; } catch (ArgumentException) { return false; } }
}
