// The host: plays Unity's part for the game's scripts. It builds each scene the way its scene file and
// prefabs would hold it (Scenes*.cs), reads the input file, runs the frame loop and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Host
{
	static readonly List<(float at, string action)> queue = new List<(float, string)>();
	static int releaseAt = -1;
	public static bool quit;

	/// <summary>Game clock of the host: frames x 0.02 s, running on while the game is paused.</summary>
	public static float Clock { get { return EngineLoop.frame * EngineLoop.fixedStep; } }

	public static int Main(string[] args)
	{
		string input = null;
		float seconds = -1;
		var platform = RuntimePlatform.WindowsEditor;
		if (args.Length == 0) { Console.WriteLine("usage: host SCENE [--input FILE] [--platform NAME] [--seconds N]"); return 2; }
		for (int i = 1; i + 1 < args.Length; i += 2)
			if (args[i] == "--input") input = args[i + 1];
			else if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true);
			else if (args[i] == "--seconds") seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
		Start(args[0], platform);
		float last = 0;
		if (input != null)
			foreach (string line in File.ReadAllLines(input))
				if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
				{
					string[] p = line.Trim().Split(new[] { ' ' }, 2);
					float at = float.Parse(p[0], CultureInfo.InvariantCulture);
					queue.Add((at, p.Length > 1 ? p[1] : ""));
					last = Math.Max(last, at);
				}
		Run(seconds >= 0 ? seconds : last + 1);
		Console.Write(ScreenPrint());
		return EngineLoop.errors.Count == 0 ? 0 : 1;
	}

	/// <summary>A new run: the engine's state as at program start, then the first scene.</summary>
	public static void Start(string firstScene, RuntimePlatform platform = RuntimePlatform.WindowsEditor)
	{
		EngineLoop.Clear();
		EngineLoop.frame = 0;
		EngineLoop.errors.Clear();
		EngineLoop.log.Clear();
		EngineLoop.TakeOneShots();
		queue.Clear();
		releaseAt = -1;
		quit = false;
		Input.Reset();
		Time.time = 0;
		Time.timeScale = 1;
		UnityEngine.Random.seed = 1;
		Application.platform = platform;
		Application.sceneLoader = Build;
		CustomButton.currentOrderClick = 0;
		GameMap.Levels.Clear();
		Resources.prefabs.Clear();
		Resources.prefabs["Prefabs/HighScore/HighScore"] = HighScorePrefab();
		Application.loadedLevelName = firstScene;
		Build(firstScene);
	}

	static void Build(string name)
	{
		switch (name)
		{
			case "play": PlayScene(); break;
			case "main": MainScene(); break;
			case "setup": SetupScene(); break;
			case "editor": EditorScene(); break;
			case "components": ComponentsScene(); break;
			default: throw new ArgumentException("no scene named " + name);
		}
	}

	/// <summary>Queues an input line ("SECONDS ACTION ARGS" without the seconds) at a host time.</summary>
	public static void At(float seconds, string action) { queue.Add((seconds, action)); }

	/// <summary>Runs frames until the host clock reaches the time, applying due input lines first.</summary>
	public static void Run(float until)
	{
		while (Clock < until - 1e-4f && !quit)
		{
			if (releaseAt == EngineLoop.frame) Input.MouseUp(0, Input.mousePosition.x, Input.mousePosition.y);
			foreach (var item in queue.Where(q => q.at <= Clock + 1e-4f).ToList())
			{
				queue.Remove(item);
				Apply(item.action);
			}
			if (quit) break;
			EngineLoop.Step();
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Apply(string action)
	{
		string[] a = action.Split(' ');
		switch (a[0])
		{
			case "keydown": Input.KeyDown(Key(a[1])); break;
			case "keyup": Input.KeyUp(Key(a[1])); break;
			case "key": Input.Press(Key(a[1])); break;
			case "click": Input.MouseDown(0, F(a[1]), F(a[2])); releaseAt = EngineLoop.frame + 1; break;
			case "mousedown": Input.MouseDown(int.Parse(a[1]), F(a[2]), F(a[3])); break;
			case "mouseup": Input.MouseUp(int.Parse(a[1]), F(a[2]), F(a[3])); break;
			case "move": Input.mousePosition = new Vector3(F(a[1]), F(a[2]), 0); break;
			case "scroll": Input.Scroll(F(a[1])); break;
			case "type": Input.Type(action.Substring(5)); break;
			case "touch": Input.TouchEvent((TouchPhase)Enum.Parse(typeof(TouchPhase), a[1], true), int.Parse(a[2]), F(a[3]), F(a[4])); break;
			case "screen": Console.Write(ScreenPrint()); break;
			case "quit": quit = true; break;
			default: Console.WriteLine("unknown input line: " + action); break;
		}
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
}
