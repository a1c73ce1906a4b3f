// The command interpreter of the console host (the stand-in for the Unity player): builds and loads the scene, then
// runs one command a line (wait, click, slide, set, key, touch, screen, background, quit), echoing each. Tests drive it through Run.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using DUI;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
	public Scene scene;
	public bool quit { get; private set; }
	// Where Run also writes its lines (the console; tests may set TextWriter.Null).
	public TextWriter output = Console.Out;

	StringBuilder printed;

	public Host()
	{
		scene = Scene.Load(SceneBuilder.Build(LoadLocalization()));
	}

	// The localization data: embedded in the game's assembly, else src/Localization.json found above the program.
	static string LoadLocalization()
	{
		using (Stream s = typeof(Game).Assembly.GetManifestResourceStream("CosmicSloth.Localization.json"))
			if (s != null)
				using (var r = new StreamReader(s))
					return r.ReadToEnd();
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "src", "Localization.json");
			if (File.Exists(path))
				return File.ReadAllText(path);
		}
		return "{\"list\":[]}";
	}

	// Runs one command line; returns what it printed (the echo first).
	public string Run(string commandLine)
	{
		printed = new StringBuilder();
		string line = commandLine.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return "";
		Print("> " + line);
		string[] parts = line.Split(new[] { ' ' }, 2);
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		try
		{
			switch (parts[0].ToLowerInvariant())
			{
				case "wait": scene.Run(Number(rest)); break;
				case "click": Click(rest); break;
				case "slide": Slide(rest); break;
				case "set": SetText(rest); break;
				case "key": Key(rest); break;
				case "touch": Touch(rest); break;
				case "screen": Screen(); break;
				case "background": scene.Pause(true); break;
				case "quit": scene.Quit(); quit = true; break;
				default: Error("unknown command '" + parts[0] + "' (wait S, click PATH, slide PATH V, set PATH TEXT, key NAME, touch X Y S, screen, background, quit)"); break;
			}
		}
		catch (Exception e)
		{
			Error(e.GetType().Name + ": " + e.Message);
		}
		return printed.ToString();
	}

	void Print(string s)
	{
		printed.AppendLine(s);
		output.WriteLine(s);
	}

	void Error(string s) { Print("error: " + s); }

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// An object by path from a root object ("UI/HomeMenu/play_button"); inactive ones too.
	public GameObject FindPath(string path)
	{
		string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
		foreach (GameObject root in scene.GetRootGameObjects())
			if (root.name == parts[0])
			{
				if (parts.Length == 1)
					return root;
				Transform t = root.transform.Find(parts[1]);
				if (t != null)
					return t.gameObject;
			}
		return null;
	}

	GameObject Target(string path)
	{
		GameObject go = FindPath(path);
		if (go == null)
			throw new ArgumentException("no object at " + path);
		if (!go.activeInHierarchy)
			throw new InvalidOperationException(path + " is not active");
		return go;
	}

	// Presses what the object holds; a DUIRadio takes an index (after the path), or the path of one of its children.
	void Click(string args)
	{
		string path = args;
		int index = -1;
		int space = args.LastIndexOf(' ');
		if (space > 0 && int.TryParse(args.Substring(space + 1), out index))
			path = args.Substring(0, space);
		else
			index = -1;

		GameObject go = Target(path);
		DUIRadio radio = go.GetComponent<DUIRadio>();
		if (radio == null && index < 0 && go.transform.parent != null && go.transform.parent.GetComponent<DUIRadio>() != null)
		{
			radio = go.transform.parent.GetComponent<DUIRadio>();
			index = go.transform.GetSiblingIndex();
		}
		bool pressed = false;
		if (radio != null)
		{
			if (index < 0)
				throw new ArgumentException("a radio needs an index: click " + path + " N");
			radio.Choose(index);
			pressed = true;
		}
		else
		{
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled)
			{
				if (!button.interactable)
					throw new InvalidOperationException(path + " is not interactable");
				button.onClick.Invoke();
				pressed = true;
			}
			Toggle toggle = go.GetComponent<Toggle>();
			if (toggle != null && toggle.enabled) { toggle.isOn = !toggle.isOn; pressed = true; }
			DUIButton dui = go.GetComponent<DUIButton>();
			if (dui != null && dui.enabled) { dui.OnPointerDown(); pressed = true; }
			DUIStateButton state = go.GetComponent<DUIStateButton>();
			if (state != null && state.enabled) { state.OnPointerDown(); pressed = true; }
			DUIToggle duiToggle = go.GetComponent<DUIToggle>();
			if (duiToggle != null && duiToggle.enabled) { duiToggle.Toggle(); pressed = true; }
		}
		if (!pressed)
			throw new InvalidOperationException(path + " has nothing to press");
		scene.Frame();
	}

	void Slide(string args)
	{
		int space = args.LastIndexOf(' ');
		if (space < 0)
			throw new ArgumentException("slide PATH VALUE");
		string path = args.Substring(0, space);
		Slider slider = Target(path).GetComponent<Slider>();
		if (slider == null)
			throw new InvalidOperationException(path + " is not a slider");
		slider.value = Number(args.Substring(space + 1));
		scene.Frame();
	}

	void SetText(string args)
	{
		int space = args.IndexOf(' ');
		string path = space < 0 ? args : args.Substring(0, space);
		Text text = Target(path).GetComponent<Text>();
		if (text == null)
			throw new InvalidOperationException(path + " is not a text");
		text.text = space < 0 ? "" : args.Substring(space + 1);
		scene.Frame();
	}

	void Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, true, out key))
			throw new ArgumentException("unknown key " + name);
		Input.PressKey(key);
		scene.Frame();
	}

	// Holds a touch at a viewport point for S seconds of frames, then lifts it.
	void Touch(string args)
	{
		string[] p = args.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length != 3)
			throw new ArgumentException("touch X Y S");
		var at = new Vector3(Number(p[0]) * UnityEngine.Screen.width, Number(p[1]) * UnityEngine.Screen.height, 0);
		Input.SetMouse(true, at);
		scene.Run(Number(p[2]));
		Input.SetMouse(false, at);
		scene.Frame();
	}

	// The visible panels of both canvases with their texts, then the game's state.
	void Screen()
	{
		foreach (string canvasName in new[] { "UI", "PlayCanvas" })
		{
			GameObject canvasObject = FindPath(canvasName);
			Canvas canvas = canvasObject.GetComponent<Canvas>();
			if (!canvasObject.activeInHierarchy || (canvas != null && !canvas.enabled))
				continue;
			foreach (DUIPanel panel in canvasObject.GetComponentsInChildren<DUIPanel>())
			{
				var texts = new StringBuilder();
				AddTexts(panel.transform, panel.transform, texts);
				Print("[" + PathOf(panel.transform) + "]" + texts);
			}
		}
		Print(Status());
	}

	// Texts of the active children, not those of nested panels (they are printed on their own).
	static void AddTexts(Transform panel, Transform t, StringBuilder texts)
	{
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf || child.GetComponent<DUIPanel>() != null)
				continue;
			Text text = child.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			{
				string name = child.name == "label" ? child.parent.name : PathOf(child, panel);
				texts.Append(" ").Append(name).Append("=\"").Append(text.text.Replace("\r", "").Replace("\n", " ")).Append('"');
			}
			if (child.name.EndsWith("eminder_image") && child.GetComponent<Image>() != null)   // a reminder dot
				texts.Append(" ").Append(PathOf(child, panel)).Append("=(dot)");
			AddTexts(panel, child, texts);
		}
	}

	static string PathOf(Transform t, Transform above = null)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null && p != above; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	public string Status()
	{
		if (!Game.loaded)
			return "status: loading";
		Player player = Game.Player;
		RunStats run = Game.runStats;
		string state = !Game.isPlaying ? "home" : player.dead ? "dead" : Game.paused ? "paused" : "playing";
		return string.Format(CultureInfo.InvariantCulture,
			"status: gems={0} | run distance={1} score={2} gems={3} combo={4} | health={5} armor={6} | {7} | face={8}",
			Game.playerStats.gems, run.distance, run.score, run.gems, player.combo, player.health, player.armor, state, FaceState(player.Face));
	}

	// The face's expression.
	static string FaceState(Face face)
	{
		if (face == null)
			return "-";
		return face.isNeutral ? "neutral" : face.state.ToString();
	}
}
