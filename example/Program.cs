// The example host: boots the game's own StartGame, runs the frame loop and turns the commands
// typed on standard input into pointer, keys and time. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Boots the game, then runs each line of standard input as a command until the input ends, quit is
/// typed or Engine.quit is set.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Saves default to a blockpuzzle folder in local application data. --save PATH replaces
		// it, and a --save at the very end with no path after it is ignored.
		string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "blockpuzzle");
		int i = Array.IndexOf(args, "--save");
		if (i >= 0 && i + 1 < args.Length) save = args[i + 1];
		Host.boot(args.Contains("--editor"), args.Contains("--debug"), args.Contains("--clear"), save);
		Console.WriteLine("scene " + Application.loadedLevelName + " (type help for the commands)");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines whose very first character is # are skipped without an echo,
			// so a piped command file can hold comments. A # after leading spaces is run as a
			// command and prints the help.
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line.Trim() == "quit") break;
			// Only ArgumentException is printed before the loop goes on; the commands throw it for
			// unknown or off-screen input. Any other exception leaves Main.
			try { Host.command(line); }
			catch (ArgumentException e) { Console.WriteLine(e.Message); }
		}
		return 0;
	}
}

public static class Host
{
	public const string help = "commands: hover LABEL | click LABEL | tap X Y | drag LABEL (LABEL | X Y) | orbit DX DY | zoom N | key escape | wait SECONDS | show | quit";

	// Finds the repository's src/ folder, where the scripts and their Resources are.
	public static string sourceFolder()
	{
		// Walks up from the build output folder and takes the first parent that holds
		// src/StartGame.cs; reaching the root without one throws.
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "src", "StartGame.cs"))) return Path.Combine(d.FullName, "src");
		throw new DirectoryNotFoundException("src/ not found above " + AppContext.BaseDirectory);
	}

	public static void boot(bool editorOn, bool debugOn, bool clearStars, string saveFolder, string dataFolder = null)
	{
		// Earlier state is cleared first, and both paths are set before Scenes.boot creates any
		// object. A null dataFolder means the src/ folder.
		Engine.reset();
		Application.dataPath = dataFolder ?? sourceFolder();
		Application.persistentDataPath = saveFolder;
		Scenes.boot(editorOn, debugOn, clearStars);
		settle();
	}

	// Runs the frames until nothing is pending: no delayed call, tween or scene load.
	public static void settle()
	{
		// One step always runs, then at most 150 more while Engine.busy holds, then one closing
		// step, so a settle takes 2 to 152 frames.
		Engine.step();
		for (int n = 0; n < 150 && Engine.busy && !Engine.quit; n++) Engine.step();
		Engine.step();
	}

	public static void command(string line)
	{
		// rest keeps everything after the command with its inner spaces, so click LEVEL MENU looks
		// up the label LEVEL MENU. drag uses the split words, so its labels are single words.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "hover": Engine.pointer(screenPoint(find(rest))); settle(); break;
			case "click": click(find(rest)); break;
			case "tap": Engine.tap(num(w[1]), num(w[2])); settle(); break;
			case "drag": drag(w); break;
			case "orbit": orbit(num(w[1]), num(w[2])); break;
			case "zoom": Engine.scroll(num(w[1])); settle(); break;
			case "key":
				if (w[1].ToLowerInvariant() != "escape") throw new ArgumentException("only the escape key is known");
				Engine.key(KeyCode.Escape); settle(); break;
			case "wait": Engine.run(num(w[1])); break;
			case "show": Console.Write(show()); break;
			default: throw new ArgumentException(help);
		}
	}

	static float num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// An active object by its label, else by its name or path; clickable ones first.
	public static GameObject find(string label)
	{
		GameObject byName = null;
		// Objects with a Collider come first, as false sorts before true and OrderBy keeps scene
		// order within each group. A text match returns at once; the first name match is used only
		// when no active text matches.
		foreach (GameObject go in Engine.sceneObjects().Where(o => o.activeInHierarchy).OrderBy(o => o.GetComponent<Collider>() == null))
		{
			TextMesh t = go.GetComponent<TextMesh>();
			if (t != null && t.text == label) return go;
			if (byName == null && go.name == label) byName = go;
		}
		byName = byName ?? GameObject.Find(label);
		if (byName == null) throw new ArgumentException("nothing called " + label + " is on screen");
		return byName;
	}

	public static Vector3 screenPoint(GameObject go)
	{
		// z is the depth in front of the camera. onScreen needs it positive and x, y inside the
		// screen, edges included.
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		if (!onScreen(p)) throw new ArgumentException(go.name + " is not on screen");
		return new Vector3(p.x, p.y, 0);
	}

	static bool onScreen(Vector3 p) { return p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height; }

	public static void click(GameObject go)
	{
		Engine.pointer(screenPoint(go));
		// Hover, press and release each get their own frame, as a real mouse would give them; only
		// the release is followed by a settle.
		Engine.step();
		Engine.press(); Engine.step();
		Engine.release(); settle();
	}

	static void drag(string[] w)
	{
		GameObject from = find(w[1]);
		DragPiece piece = from.GetComponent<DragPiece>();
		// A piece is grabbed by the first cube under rotY/cubes, and any other object at its
		// origin.
		Transform grab = piece != null ? from.transform.FindChild("rotY/cubes").GetChild(0) : from.transform;
		Vector3 start = screenPoint(grab.gameObject);
		Engine.pointer(start); Engine.step();
		Engine.press(); Engine.step();
		// drag A B drops on object B, while drag A X Y drops at screen point (X, Y).
		GameObject to = w.Length == 3 ? find(w[2]) : null;
		Vector3 end = to != null ? screenPoint(to) : new Vector3(num(w[2]), num(w[3]), 0);
		// One frame per 10 pixels, at least 2. A 250 pixel drag takes 25 frames and a 15 pixel one
		// 2, and the last frame lands exactly on the end.
		int steps = Math.Max(2, (int)((end - start).magnitude / 10));
		for (int i = 1; i <= steps; i++) { Engine.pointer(start + (end - start) * ((float)i / steps)); Engine.step(); }
		// A piece follows the pointer on its own plane and with the drag offset: like a person,
		// watch where the grabbed cube is and move the pointer until it is over the target.
		for (int i = 0; to != null && piece != null && i < 10; i++)
		{
			// Only the horizontal miss counts, and under 0.2 units the loop stops. Otherwise the
			// pointer shifts by the screen offset the miss makes at the grabbed cube, at most 10
			// times.
			Vector3 miss = to.transform.position - grab.position;
			miss.y = 0;
			if (miss.magnitude < 0.2f) break;
			Camera cam = Camera.main;
			Engine.pointer(Input.mousePosition + cam.WorldToScreenPoint(grab.position + miss) - cam.WorldToScreenPoint(grab.position));
			Engine.step();
		}
		Engine.release(); settle();
	}

	static void orbit(float dx, float dy)
	{
		// Presses 80 pixels below the top centre and moves by DX, DY over 10 frames. The release
		// is followed by one second of game time instead of a settle.
		Vector3 start = new Vector3(Screen.width / 2, Screen.height - 80, 0);
		Engine.pointer(start); Engine.step();
		Engine.press(); Engine.step();
		for (int i = 1; i <= 10; i++) { Engine.pointer(start + new Vector3(dx, dy, 0) * (i / 10f)); Engine.step(); }
		Engine.release(); Engine.run(1);
	}

	// What is on screen: the scene, the texts of active objects, the OnGUI controls, and in a
	// level the form's tiles and the pieces with their cubes' cells.
	public static string show()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder("scene " + Application.loadedLevelName + "\n");
		Camera cam = Camera.main;
		foreach (GameObject go in Engine.sceneObjects())
		{
			TextMesh t = go.GetComponent<TextMesh>();
			if (t == null || !go.activeInHierarchy || t.text.Length == 0) continue;
			if (!onScreen(cam.WorldToScreenPoint(go.transform.position))) continue;
			Renderer r = go.GetComponent<Renderer>();
			// A text whose renderer is disabled is listed by its object name, unquoted.
			s.Append("  ").Append(r == null || r.enabled ? "\"" + t.text + "\"" : go.name);
			foreach (Renderer mark in go.marks()) s.Append(" [" + mark.gameObject.name + "]");
			s.Append("\n");
		}
		Animation wave = UnityEngine.Object.FindObjectOfType<Animation>();
		if (wave != null && wave.IsPlaying("mainMenu_logo_wave")) s.Append("  logo waving\n");
		s.Append("  music " + (GameObject.Find("music").audio.isPlaying ? "playing" : "off") + "\n");
		foreach (string g in Engine.drawnGUI) if (!g.Contains(" ms (")) s.Append("  gui ").Append(g).Append("\n");
		EndGameMenu end = UnityEngine.Object.FindObjectOfType<EndGameMenu>();
		// Scenes parks each star container at local x -50, so the stars are counted only once the
		// first container has reached x 0.
		if (end != null && end.star1Container.transform.localPosition.x == 0)
			s.Append("  stars " + new[] { end.star1, end.star2, end.star3 }.Count(g => g.activeSelf) + "\n");
		if (end != null && end.fireworksGO.marks().Count > 0)
			s.Append("  fireworks " + end.fireworksGO.marks().Count + "\n");
		StartLevel sl = UnityEngine.Object.FindObjectOfType<StartLevel>();
		if (sl != null && sl.fp) s.Append(level(sl));
		return s.ToString();
	}

	/// <summary>
	/// Rounds to one decimal, and adding 0 turns negative zero into 0. So 2.34 prints 2.3, 3.0
	/// prints 3 and -0.04 prints 0.
	/// </summary>
	static string cell(float f) { return (Mathf.Round(f * 10) / 10 + 0f).ToString("0.#", CultureInfo.InvariantCulture); }

	static string level(StartLevel sl)
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder("  form (tiles on, cell x,z):");
		// Tiles are numbered z times GameManager.gridSize plus x; with a gridSize of 10, cell
		// (3,2) would print tile_23.
		foreach (Vector3 v in sl.fp.getTileList()) s.Append(" tile_" + (int)(v.z * GameManager.gridSize + v.x) + "(" + v.x + "," + v.z + ")");
		s.Append("\n  layers " + sl.fp.getLayers() + "\n");
		Vector3 eye = Camera.main.transform.position;
		// Distance is measured from the world origin, and height is 90 minus the angle to straight
		// up. The starting camera at (0,40,-40) prints 56.6 and 45.
		s.Append("  view: distance " + cell(eye.magnitude) + ", " + cell(90 - Vector3.Angle(eye, Vector3.up)) + " degrees above the floor, camera "
			+ (GameManager.isCameraLocked ? "locked" : "free") + ", edges " + (GameManager.showEdges ? "shown" : "hidden") + "\n");
		Vector3 c = sl.fp.getCentre();
		foreach (PlayingPiece p in sl.pieceList)
		{
			s.Append("  " + p.name + (p.isHinted ? " hinted" : "") + (ReferenceEquals(GameManager.currentPiece, p) ? " selected" : "") + " cubes at cells (x,layer,z):");
			foreach (Vector3 v in p.getCubeList(true))
				s.Append(" (" + cell(v.x + c.x) + "," + cell(v.y + c.y) + "," + cell(v.z + c.z) + ")");
			s.Append("\n");
		}
		return s.ToString();
	}
}

static class Marks
{
	// The placeholders shown under a text: padlock, stars.
	public static List<Renderer> marks(this GameObject go)
	{
		// Searches active children depth first. A child with a TextMesh is skipped with its
		// subtree, and one without a renderer still has its children searched, so a level button
		// lists padlock and only the active stars.
		List<Renderer> list = new List<Renderer>();
		foreach (Transform child in go.transform)
		{
			if (!child.gameObject.activeInHierarchy || child.GetComponent<TextMesh>() != null) continue;
			if (child.GetComponent<Renderer>() != null) list.Add(child.GetComponent<Renderer>());
			list.AddRange(child.gameObject.marks());
		}
		return list;
	}
}
