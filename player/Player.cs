// The start: does the Unity player's part and no more. It builds the scenes by build index as the
// engine would load them (art is blank placeholders), runs frames and turns commands into input and
// button presses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player
{
	/// <summary>
	/// Commands that press a UI button of the scene. Each must match a name that a scene builder
	/// gives to Button, or Run answers that it is not shown.
	/// </summary>
	static readonly string[] ButtonCommands = { "next", "act", "move", "attack", "stay", "troll", "retry", "nextlevel", "fly" };
	/// <summary>
	/// Each name picks the LevelEnding field named with a P after it, which Results fills by
	/// reflection. The sprite takes the bare name, so Look lists survivors as type names.
	/// </summary>
	static readonly string[] Types = { "NasaMember", "Buddhist", "Doctor", "Hunter", "Psychiatrist", "Warrior" };
	// Buttons by command, and the parts that look names when shown.
	readonly Dictionary<string, (GameObject shown, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();
	readonly List<GameObject> parts = new List<GameObject>();
	/// <summary>
	/// Starts at -1, which no build index equals, so the first Output reports the scene.
	/// </summary>
	int sceneShown = -1;
	ConsoleScript console;
	/// <summary>
	/// How many characters of console.text were already returned; the next Flush starts there.
	/// </summary>
	int consoleShown;

	public Player()
	{
		// The position in this array is the build index: 0 results, 1 to 4 the levels, 5 the
		// intro, 6 the end. LoadScene only marks 0 as pending. Step's frames build it and keep
		// framing while each frame loads another scene, so the constructor returns on a settled
		// scene.
		Engine.scenes = new Action[] { Results, () => Level(1), () => Level(2), () => Level(3), () => Level(4), Intro, End };
		SceneManager.LoadScene(0);
		Step(null);
	}

	public string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// click and hover move the mouse to the screen point over grid cell (x, y). click then
		// holds Fire1 for one frame; hover only runs frames, so Update sees the new position.
		// "click a b" with a word that is not a number falls through to the unknown-command
		// answer.
		if (words.Length == 3 && (words[0] == "click" || words[0] == "hover") && int.TryParse(words[1], out int x) && int.TryParse(words[2], out int y))
		{
			Input.mousePosition = GameController.PlainPoint(new Point(x, y));
			if (words[0] == "click") Press("Fire1"); else Step(null);
		}
		else if (line.Trim() == "pony") Press("Pony");
		else if (line.Trim() == "look") return Output() + Look();
		else if (words.Length == 1 && ButtonCommands.Contains(words[0]))
		{
			// A button missing from this scene, or under a hidden panel, is refused without
			// running a frame, so nothing changes.
			if (!buttons.TryGetValue(words[0], out var button) || !button.shown.activeInHierarchy) return Output() + words[0] + " is not shown\n";
			// The button's action runs as the frame's input events, after Start and before Update.
			Step(button.press);
		}
		else if (words.Length > 0) return "unknown command: " + line.Trim() + "\n";
		return Output();
	}

	// Holds the input button for one frame, then releases it.
	static void Press(string inputButton)
	{
		// Added before the frame so that GetButtonDown sees the press as new. Frame's end copies
		// held into the last-frame set, and removing the button afterwards keeps the press from
		// repeating in Step's frames.
		Input.held.Add(inputButton);
		Engine.Frame();
		Input.held.Remove(inputButton);
		Step(null);
	}

	// A frame, then one more, and another after each scene load, so that what was made starts.
	static void Step(Action events)
	{
		Engine.Frame(events);
		while (Engine.Frame()) { }
	}

	/// <summary>The scene loaded, if it changed, and the console lines added since the last call.</summary>
	public string Output()
	{
		var output = new StringBuilder();
		void Flush()
		{
			if (!console) return;
			// Console text only grows, so the part past consoleShown is what was added since. With
			// consoleShown at 40 and a text of 65 characters, 25 are appended and consoleShown
			// becomes 65.
			output.Append(console.text.text.Substring(consoleShown));
			consoleShown = console.text.text.Length;
		}
		// The old scene's last lines, the scene loaded, then the new scene's console.
		Flush();
		// The assignment inside records the scene, so each load is reported once.
		if (sceneShown != Engine.loadedScene) output.AppendLine("[scene " + (sceneShown = Engine.loadedScene) + "]");
		// A new scene's ConsoleScript sets ConsoleScript.a in Awake, and the offset resets to 0
		// for its empty text. The Flush above has already read the old console's last lines.
		if (console != ConsoleScript.a) (console, consoleShown) = (ConsoleScript.a, 0);
		Flush();
		return output.ToString();
	}

	static string Cell(Transform t)
	{
		// The grid cell nearest to the world x and z, written as the tests expect, such as (-1,
		// 3).
		Point p = GameController.closestGridPoint(new Vector2(t.position.x, t.position.z));
		return "(" + p.x + ", " + p.y + ")";
	}

	string Look()
	{
		var screen = new StringBuilder("scene " + Engine.loadedScene + "\n");
		GameController controller = Object.FindObjectOfType<GameController>();
		if (controller)
		{
			screen.AppendLine("round " + controller.whichRound);
			foreach (NasaMemberController m in Object.FindObjectsOfType<NasaMemberController>())
				screen.AppendLine(m + " at " + Cell(m.transform) + ", health " + m.hP + "/" + m.fullHP + (m.busy > 0 ? ", busy" : ", steps " + m.steps + "/" + m.maxSteps));
			foreach (SectarianController s in Object.FindObjectsOfType<SectarianController>())
				screen.AppendLine("sectarian " + s + " at " + Cell(s.transform) + ", health " + s.health + "/" + s.fullHP);
			// Traps are told apart by the name Instantiate gives a copy made at the root, and only
			// the controller's active children are searched.
			foreach (Transform t in controller.transform.GetComponentsInChildren<Transform>().Where(t => t.gameObject.name == "TrapObject(Clone)"))
				screen.AppendLine("trap at " + Cell(t));
			// Compared by reference with the controller's active dot material.
			foreach (Renderer r in controller.GetComponentsInChildren<Renderer>().Where(r => r.material == controller.ActiveDotMaterial))
				screen.AppendLine("highlighted " + Cell(r.transform));
			Tooltip tooltip = Object.FindObjectOfType<Tooltip>();
			// Line breaks become " | ", so the tooltip stays on one line.
			if (tooltip) screen.AppendLine("tooltip: " + tooltip.GetComponentInChildren<Text>().text.TrimEnd().Replace("\n", " | "));
			screen.AppendLine("cursor: " + (Cursor.texture ? Cursor.texture.name : "default"));
		}
		// Parts are listed in the order they were made, and only those active in the hierarchy; a
		// part under a hidden panel is left out even if it is active itself.
		screen.AppendLine("shown: " + string.Join(", ", parts.Where(p => p.activeInHierarchy).Select(p => p.name)));
		// While the command panel is hidden, GetComponentInChildren finds no Image, so no act
		// button line is written.
		Image actImage = parts.FirstOrDefault(p => p.name == "command panel")?.GetComponentInChildren<Image>();
		if (actImage && actImage.sprite) screen.AppendLine("act button: " + actImage.sprite.name);
		foreach (var row in new[] { ("survivors", 450), ("lost", 300) })
		{
			// Rows exist only on the results scene; the break leaves both rows out elsewhere.
			if (!Object.FindObjectOfType<LevelEnding>()) break;
			// Portraits are known only by their anchored y: 450 for survivors, 300 for the lost.
			var portraits = Object.FindObjectsOfType<RectTransform>().Where(r => r.anchoredPosition.y == row.Item2 && r.GetComponent<Image>());
			screen.AppendLine(row.Item1 + ": " + string.Join(", ", portraits.Select(r => r.GetComponent<Image>().sprite.name)));
		}
		FlyEnd end = Object.FindObjectOfType<FlyEnd>();
		if (end) screen.AppendLine(end.GetComponent<Text>().text);
		return screen.ToString();
	}

	GameObject Make(string name, GameObject parent = null, bool active = true, bool part = false)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		// While a scene is built, Engine.Wake does nothing, so Awake waits until the builder has
		// set every field.
		go.SetActive(active);
		if (part) parts.Add(go);
		return go;
	}

	GameObject Button(string command, GameObject parent, Action press)
	{
		GameObject go = Make(command, parent, true, true);
		// The object is named by the command, so Look lists it under that name. A later Button
		// with the same command replaces the entry.
		buttons[command] = (go, press);
		return go;
	}

	void Clear()
	{
		buttons.Clear();
		parts.Clear();
	}

	// 0: the results.
	void Results()
	{
		Clear();
		// The holder is inactive, so templates under it are never found, updated or counted.
		// Copies that Instantiate makes sit at the root and keep the template's own active flag.
		GameObject prefabs = Make("Prefabs", null, false);
		GameObject imagePref = Make("ImagePref", prefabs);
		imagePref.AddComponent<Image>();
		imagePref.AddComponent<RectTransform>();
		LevelEnding ending = Make("LevelEnding").AddComponent<LevelEnding>();
		foreach (string type in Types) typeof(LevelEnding).GetField(type + "P").SetValue(ending, new Sprite { name = type });
		ending.ImagePref = imagePref;
		ending.canvas = Make("canvas");
		// Starts hidden, so the fly button under it can be pressed only once LevelEnding shows the
		// panel.
		ending.FlyCanvas = Make("fly panel", null, false, true);
		Button("fly", ending.FlyCanvas, ending.Fly);
		ending.ExtinctionCanvas = Make("extinction panel", null, false, true);
		ending.NextLevelBtn = Button("nextlevel", ending.canvas, ending.NextLevel);
		Button("retry", ending.canvas, ending.Retry);
	}

	// 1 and 2: crossing levels; 3: the survival level; 4: the last level.
	void Level(int index)
	{
		Clear();
		GameObject prefabs = Make("Prefabs", null, false);
		GameObject marker = Make("GridMarker", prefabs);
		marker.AddComponent<Renderer>();
		// Physics.Raycast hits when any active object is on this layer. This marker is inactive,
		// so clicks reach the board only once copies of it exist.
		marker.layer = LayerMask.NameToLayer("Clickable");
		GameObject healthBar = Make("HealthBar", prefabs);
		healthBar.AddComponent<HealthBarScript>();
		GameObject body = Make("Body", prefabs);
		GameObject cylinder = Make("Cylinder", prefabs);
		cylinder.AddComponent<Renderer>();
		GameObject trap = Make("TrapObject", prefabs);
		SectarianController sectarian = Make("Sectarian", prefabs).AddComponent<SectarianController>();
		sectarian.body = body;
		sectarian.HealthBar = healthBar;

		GameObject root = Make("GameController");
		// Scene 3 gets the survival controller with 20 rounds; scene 4 also gets a
		// DifficultyManager.
		GameController controller = index == 3 ? root.AddComponent<SurvivalGameController>() : root.AddComponent<GameController>();
		if (index == 3) ((SurvivalGameController)controller).NumberOfRounds = 20;
		if (index == 4) root.AddComponent<DifficultyManager>();
		controller.PassiveDotMaterial = new Material { name = "PassiveDot" };
		controller.ActiveDotMaterial = new Material { name = "ActiveDot" };
		controller.GridMarker = marker;
		controller.Sectarian = sectarian.gameObject;
		Make("Camera", root).AddComponent<Camera>();
		Pony pony = Make("pony", root, true, true).AddComponent<Pony>();
		Button("troll", pony.gameObject, pony.ConsoleTrolling);
		GameObject tooltip = Make("Tooltip", root);
		tooltip.AddComponent<RectTransform>();
		tooltip.AddComponent<Tooltip>();
		Make("Text", tooltip).AddComponent<Text>();

		T Member<T>(GameObject parent, int x, int y) where T : NasaMemberController, new()
		{
			T member = Make(typeof(T).Name, parent).AddComponent<T>();
			(member.fullHP, member.power, member.maxSteps, member.longActTime) = (100, 30, 3, member is Psychiatrist ? 2 : 1);
			(member.body, member.HealthBar, member.Cylinder) = (body, healthBar, cylinder);
			// Only subclasses get an act sprite, named by type, such as DoctorAct, which Look
			// shows.
			if (typeof(T) != typeof(NasaMemberController)) member.actButtonImage = new Sprite { name = typeof(T).Name + "Act" };
			member.transform.position = GameController.SpacePoint(new Point(x, y));
			return member;
		}
		Member<NasaMemberController>(root, -4, 4);
		Member<NasaMemberController>(root, -3, 4);
		Member<NasaMemberController>(root, 1, 3);
		Member<Buddhist>(root, -2, 4).TrapObject = trap;
		Member<Doctor>(root, -1, 3);
		Member<Hunter>(root, -1, 4).TrapObject = trap;
		// The Psychiatrist's NewNasa is a plain member kept under the inactive prefab holder.
		Member<Psychiatrist>(root, 0, 3).NewNasa = Member<NasaMemberController>(prefabs, 0, 0).gameObject;
		Member<Warrior>(root, -2, 3);

		// Hidden at first, so Run refuses its buttons until the panel is shown.
		controller.canvas = Make("command panel", null, false, true);
		Make("act button image", controller.canvas).AddComponent<Image>();
		Button("act", controller.canvas, controller.ActButtonclicked);
		Button("move", controller.canvas, controller.MoveButtonClicked);
		Button("attack", controller.canvas, controller.AttackButtonClicked);
		Button("stay", controller.canvas, controller.StayButtonClicked);
		// next sits outside the panel, so it stays shown on the level.
		Button("next", null, controller.NextRound);
		GameObject console = Make("Console");
		// Text is set before Awake runs, since Wake waits for the builder to end.
		console.AddComponent<ConsoleScript>().text = console.AddComponent<Text>();
		CursorTextureChanger cursor = Make("CursorTextureChanger").AddComponent<CursorTextureChanger>();
		// Fields texture0 to texture19 get textures named after the field; Look's cursor line
		// shows those names.
		for (int i = 0; i < 20; i++) typeof(CursorTextureChanger).GetField("texture" + i).SetValue(cursor, new Texture2D { name = "texture" + i });
		cursor.ActiveCylinderMaterial = new Material { name = "ActiveCylinder" };
		cursor.BusyCylinderMaterial = new Material { name = "BusyCylinder" };
		cursor.IdleCylinderMaterial = new Material { name = "IdleCylinder" };
		cursor.SteppedCylinderMaterial = new Material { name = "SteppedCylinder" };
	}

	// 5: the intro, slides P0 to P15 (P0 shown).
	void Intro()
	{
		Clear();
		IntroScript intro = Make("Intro").AddComponent<IntroScript>();
		for (int i = 0; i < 16; i++) typeof(IntroScript).GetField("P" + i).SetValue(intro, Make("P" + i, intro.gameObject, i == 0, true));
	}

	// 6: the end.
	void End()
	{
		Clear();
		GameObject end = Make("End");
		end.AddComponent<Text>();
		end.AddComponent<FlyEnd>();
	}
}
