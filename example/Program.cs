// The host's frame pump: opens a scene, then runs commands (one a line) against fixed frames and shows the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args) {
		Scenes.Register();
		string seed = Environment.GetEnvironmentVariable("STORMGUNNER_SEED");
		if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.seed = int.Parse(seed, CultureInfo.InvariantCulture);
		string scene = args.Length > 0 ? args[0] : Engine.SceneOrder[0];
		if (!Engine.Scenes.ContainsKey(scene)) {
			Console.Error.WriteLine("No scene " + scene + ". Scenes: " + string.Join(", ", Engine.SceneOrder));
			Environment.Exit(2);
		}
		using (Host host = new Host(Console.Out)) {
			host.Open(scene);
			host.Run(Console.In);
		}
	}
}

public class Host : IDisposable
{
	static readonly Type[] targetTypes = { typeof(PrivateBehaviour), typeof(TankBehaviour), typeof(HummerBehaviour), typeof(BoxBehaviour), typeof(ShellBehaviour) };
	readonly TextWriter output;
	HashSet<string> shown = new HashSet<string>();
	bool loaded;

	// Prints scene loads and new labels to output from now on (until Dispose).
	public Host(TextWriter output) {
		this.output = output;
		Engine.SceneLoaded += SceneLoaded;
	}

	public void Dispose() { Engine.SceneLoaded -= SceneLoaded; }

	public static string Clock { get { return "[" + Time.realtimeSinceStartup.ToString("0.0", CultureInfo.InvariantCulture) + "s]"; } }

	void SceneLoaded(string scene) {
		loaded = true;
		output.WriteLine(Clock + " scene " + scene);
	}

	// Opens a scene as the editor does. A level opened directly gets the statics that the main menu sets before loading it.
	public void Open(string scene) {
		int n = 0;
		bool classic = scene.StartsWith("ClassicModeLevel") && int.TryParse(scene.Substring("ClassicModeLevel".Length), out n);
		if (classic || scene == "EndlessMode" || scene == "Tutorial") {
			LevelController.level = n;
			LevelController.isInEndlessMode = scene == "EndlessMode";
			LevelController.isInTutorial = scene == "Tutorial";
			PrivateBehaviour.isInSurvivalMode = TankBehaviour.isInSurvivalMode = HummerBehaviour.isInSurvivalMode = classic && n % 4 == 0;
		}
		Engine.LoadScene(scene);
		loaded = false;
	}

	public void Run(TextReader input) {
		string line;
		while ((line = input.ReadLine()) != null)
			if (!Command(line)) break;
	}

	// Runs one command line; false for quit.
	public bool Command(string line) {
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		try {
			switch (words[0]) {
				case "wait": Wait(Number(words[1])); break;
				case "move": Move(Number(words[1]), Number(words[2])); break;
				case "down": Input.SetMouseButton(0, true); Frames(1); break;
				case "up": Input.SetMouseButton(0, false); Frames(1); break;
				case "click": Click(Number(words[1]), Number(words[2])); break;
				case "key":
					float seconds;
					bool timed = words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
					Key(string.Join(" ", words, 1, words.Length - (timed ? 2 : 1)), timed ? Number(words[words.Length - 1]) : 0);
					break;
				case "look": output.Write(Look()); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + line.Trim()); break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			output.WriteLine("bad command: " + line.Trim());
		}
		return true;
	}

	static float Number(string word) { return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture); }

	public void Wait(float seconds) { Frames((int) Math.Round(seconds / Engine.FrameTime)); }

	// x, y: GUI pixels from the top left; each of move, down and up takes a frame.
	public void Move(float x, float y) {
		Input.SetMousePosition(x, Screen.height - y);
		Frames(1);
	}

	public void Click(float x, float y) {
		Move(x, y);
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	// Holds a key (Unity's name: "space", "left arrow"; "left" works too) for that long, at least a frame.
	public void Key(string name, float seconds) {
		if (name == "left" || name == "right" || name == "up" || name == "down") name += " arrow";
		Input.SetKey(name, true);
		Frames(Math.Max(1, (int) Math.Round(seconds / Engine.FrameTime)));
		Input.SetKey(name, false);
	}

	public void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame();
			var now = new HashSet<string>();
			if (loaded) {
				// The frame that loaded a scene drew the scene before it.
				loaded = false;
				shown = now;
				continue;
			}
			foreach (string text in Labels()) {
				if (now.Add(text) && !shown.Contains(text)) output.WriteLine(Clock + " label " + text);
			}
			shown = now;
		}
	}

	// The texts on screen: the last frame's GUI labels and the NGUI labels in view.
	public IEnumerable<string> Labels() {
		foreach (GUI.DrawnLabel label in GUI.Labels)
			if (!string.IsNullOrWhiteSpace(label.Text)) yield return OneLine(label.Text);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel))) {
			Vector3 p;
			if (!string.IsNullOrWhiteSpace(label.text) && OnScreen(label.transform.position, out p)) yield return OneLine(label.text) + Over(label);
		}
	}

	// The whole screen: labels, textures and targets in view, in GUI pixels from the top left.
	public string Look() {
		var text = new StringBuilder(Clock + " screen " + Engine.CurrentScene + "\n");
		Vector3 p;
		foreach (GUI.DrawnLabel label in GUI.Labels)
			if (!string.IsNullOrWhiteSpace(label.Text)) text.Append("  label \"" + OneLine(label.Text) + "\" " + Show(label.Rect) + Alpha(label.Color) + "\n");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
			if (!string.IsNullOrWhiteSpace(label.text) && OnScreen(label.transform.position, out p)) text.Append("  label \"" + OneLine(label.text) + "\"" + Over(label) + " at " + Show(p) + "\n");
		foreach (GUI.DrawnTexture texture in GUI.Textures) text.Append("  texture " + texture.Name + " " + Show(texture.Rect) + Alpha(texture.Color) + "\n");
		foreach (Component target in Camera.main != null ? Targets() : new Component[0]) {
			bool seen = OnScreen(target.transform.position, out p);
			string where = p.z > 0 ? (seen ? "" : " off screen") + " at " + Show(p) : " behind";
			text.Append("  target " + target.name.Replace("(Clone)", "") + where + " " + Distance(target) + State(target) + "\n");
		}
		return text.ToString();
	}

	// The active privates, tanks, hummers, boxes and grenades (their behaviours).
	public static IEnumerable<Component> Targets() {
		foreach (Type type in targetTypes)
			foreach (Component target in UnityEngine.Object.FindObjectsOfType(type)) yield return target;
	}

	// An NGUI label is drawn in the world, over its owner.
	static string Over(UILabel label) {
		Transform owner = label.transform.parent;
		return owner == null ? "" : " over " + owner.name.Replace("(Clone)", "");
	}

	static string Distance(Component target) {
		return Vector3.Distance(Camera.main.transform.position, target.transform.position).ToString("0.0", CultureInfo.InvariantCulture) + " m";
	}

	static string State(Component target) {
		bool done = target is PrivateBehaviour ? ((PrivateBehaviour) target).dead : target is TankBehaviour ? ((TankBehaviour) target).dead :
			target is HummerBehaviour ? ((HummerBehaviour) target).dead : target is BoxBehaviour && ((BoxBehaviour) target).hit;
		string state = done ? (target is BoxBehaviour ? " hit" : " dead") : "";
		return target.transform.position.y > 0.01f ? state + " in the air" : state;
	}

	// Where a world point shows on screen (GUI pixels from the top left, z = depth), if it is in front of the camera and inside the screen.
	public static bool OnScreen(Vector3 world, out Vector3 point) {
		point = Vector3.zero;
		Camera camera = Camera.main;
		if (camera == null) return false;
		Vector3 p = camera.WorldToScreenPoint(world);
		point = new Vector3(p.x, Screen.height - p.y, p.z);
		return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static string Alpha(Color color) { return color.a < 0.995f ? " alpha " + color.a.ToString("0.00", CultureInfo.InvariantCulture) : ""; }

	static string OneLine(string text) { return text.Replace("\r", "").Replace("\n", " | "); }

	static string Show(Vector3 p) { return "(" + Px(p.x) + ", " + Px(p.y) + ")"; }

	static string Show(Rect r) { return "(" + Px(r.x) + ", " + Px(r.y) + ", " + Px(r.width) + ", " + Px(r.height) + ")"; }

	static int Px(float v) { return (int) Math.Round(v); }
}
