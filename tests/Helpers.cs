using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host's scenes in this process, as a person would through the start command.</summary>
static class Game
{
	static Game() { EngineLoop.output = line => { }; }

	/// <summary>A data folder of the test's own: the shipped resources plus the given maps ("name", "text", ...).</summary>
	public static string Data(params string[] maps)
	{
		string dir = Path.Combine(Path.GetTempPath(), "arena-" + Guid.NewGuid().ToString("N"));
		foreach (string f in Directory.GetFiles(Shipped, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(dir, "Resources", Path.GetRelativePath(Shipped, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		for (int i = 0; i + 1 < maps.Length; i += 2) File.WriteAllText(Path.Combine(dir, "Resources", "Maps", maps[i] + ".txt"), maps[i + 1].Replace("\n", "\r\n"));
		return dir;
	}

	static string Shipped
	{
		get
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
			return Path.Combine(Application.dataPath, "Resources");
		}
	}

	public static void Start(string scene, string data = null, int enemies = 3, int map = 0, RuntimePlatform platform = RuntimePlatform.WindowsEditor, string prefs = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Environment.SetEnvironmentVariable("GAME_PREFS", prefs ?? Path.Combine(Path.GetTempPath(), "arena-prefs-" + Guid.NewGuid().ToString("N")));
		GameSave.enemyQuatity = enemies;
		GameSave.indexMap = map;
		GameSave.audioMusic = GameSave.audioSound = true;
		Host.Start(scene, platform);
		For(0.1f);
	}

	public static void For(float seconds) { Host.Run(Host.Clock + seconds); }

	/// <summary>Input lines as in the host's input file, each followed by the given wait.</summary>
	public static void Do(string action, float wait = 0.1f) { Host.Apply(action); For(wait); }

	public static void Hold(string key, float seconds) { Do("keydown " + key, seconds); Do("keyup " + key, 0.02f); }

	/// <summary>Clicks the centre of the active collider of the named object, as the screen print gives it.</summary>
	public static void Click(string name)
	{
		Collider2D c = EngineLoop.Objects.Where(g => g.name == name).Select(g => g.GetComponent<Collider2D>()).First(x => x != null && x.enabled);
		Vector3 p = Camera.main.WorldToScreenPoint(c.worldRect.center);
		Do("click " + p.x + " " + p.y, 0.1f);
	}

	/// <summary>Clicks the GUI control drawn last frame with the given text.</summary>
	public static void ClickGui(string text, int nth = 0, string kind = "Button")
	{
		GUI.Control g = GUI.controls.Where(x => x.text == text && x.kind == kind).ElementAt(nth);
		Do("click " + g.rect.center.x + " " + (Screen.height - g.rect.center.y), 0.06f);
	}

	public static GameObject Find(string name) { return EngineLoop.Objects.FirstOrDefault(g => g.name == name); }

	/// <summary>A bomb on a cell of the board, its position as BombScript.Start sets it.</summary>
	public static BombScript Bomb(int row, int col, int length)
	{
		var go = new GameObject("bomb");
		go.transform.localPosition = new Vector3(col * 70, row * 70, 0);
		BombScript b = go.AddComponent<BombScript>();
		b.row = row;
		b.col = col;
		b.length = length;
		return b;
	}

	public static T[] All<T>() where T : Component { return EngineLoop.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }

	public static PlayerScript Human { get { return EngineLoop.Objects.Select(g => g.GetComponent<PlayerScript>()).FirstOrDefault(p => p != null && !(p is Boot)); } }

	public static int[] Cell(Component c) { return GameSetup.getRowColByObj(c.gameObject); }

	public static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }

	public static void NoErrors() { Assert.Empty(EngineLoop.errors); }
}
