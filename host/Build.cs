// Host helpers: what a scene file or prefab would hold (objects, components, Inspector values, blank
// sprites), and the screen print.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Host
{
	/// <summary>
	/// Sets the parent before localPosition, so x, y and z are relative to the parent when one is
	/// given and are scene coordinates otherwise. The tag is assigned only when one is passed, so
	/// other objects keep the tag they were created with.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// Wraps GameObject.Prefab and optionally tags the result. The other helpers then add
	/// components and children to it the way a prefab asset would carry them.
	/// </summary>
	static GameObject Prefab(string name, string tag = null)
	{
		var go = GameObject.Prefab(name);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// A null sprite name gives a renderer with no sprite, as the editor tile's bonus and player
	/// overlays use. Otherwise a Sprite is made from the name. order becomes sortingOrder, so
	/// buttons at 10 draw over panel backgrounds at 5 and the menu background at -10.
	/// </summary>
	static SpriteRenderer Spr(GameObject go, string sprite, int order = 0)
	{
		var r = go.AddComponent<SpriteRenderer>();
		r.sprite = sprite == null ? null : new Sprite(sprite);
		r.sortingOrder = order;
		return r;
	}

	/// <summary>
	/// The MeshRenderer is added before the TextMesh so the text has a renderer. The default empty
	/// text keeps the object out of ScreenPrint's text list until something writes into it.
	/// </summary>
	static TextMesh Text(GameObject go, string text = "")
	{
		go.AddComponent<MeshRenderer>();
		var t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The "MainCamera" tag is what lets Camera.main, and so ScreenPrint, find this camera. z
	/// defaults to -10, in front of sprites at z 0. orthographicSize is half the visible height in
	/// world units, so 360 shows 720 units top to bottom.
	/// </summary>
	static GameObject MainCamera(float size, float z = -10)
	{
		var cam = Obj("Main Camera", null, 0, 0, z, "MainCamera");
		cam.AddComponent<Camera>().orthographicSize = size;
		return cam;
	}

	/// <summary>A sprite button with a collider: orderClick and orderClickChange as set in the Inspector.</summary>
	static T Btn<T>(string name, Transform parent, float x, float y, int order = 0, int change = -1, float w = 100, float h = 100, bool onOff = false) where T : CustomButton
	{
		var go = Obj(name, parent, x, y);
		// The idle sprite carries the button's own name and draws at order 10, above panel
		// backgrounds.
		Spr(go, name, 10);
		// The w by h collider, 100 by 100 by default, is the click area that ScreenPrint measures.
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		var b = go.AddComponent<T>();
		// order and change are copied unchanged; change defaults to -1.
		b.orderClick = order;
		b.orderClickChange = change;
		// Sprite names derive from the button name: btMusic gets btMusic_active and, as an onOff
		// button, btMusic_off.
		b.spriteActive = new Sprite(name + "_active");
		if (onOff) { b.onOff = true; b.spriteOff = new Sprite(name + "_off"); }
		return b;
	}

	/// <summary>
	/// Forwards every argument unchanged to Btn&lt;T&gt; with ButtonClick, the type most buttons
	/// use.
	/// </summary>
	static ButtonClick Btn(string name, Transform parent, float x, float y, int order = 0, int change = -1, float w = 100, float h = 100, bool onOff = false)
	{
		return Btn<ButtonClick>(name, parent, x, y, order, change, w, h, onOff);
	}

	/// <summary>The inactive Option panel under the camera: its buttons take clicks at order 1.</summary>
	static Transform OptionPanel(GameObject cam, string back)
	{
		// Parenting the panel to the camera at z 3 keeps it on screen wherever the camera moves.
		Transform panel = Obj("Option", cam.transform, 0, 0, 3).transform;
		Spr(Obj("bgOption", panel), "option_bg", 5);
		// The back button's name differs per scene. It and the three other buttons take clicks at
		// order 1, and the back button and high-score button set orderClickChange to 0 and 2.
		Btn(back, panel, 0, 150, 1, 0);
		Btn("btMusic", panel, -120, 20, 1, -1, 100, 100, true);
		Btn("btSound", panel, 0, 20, 1, -1, 100, 100, true);
		Btn("btHighScore", panel, 120, 20, 1, 2);
		// The panel is deactivated only after all its children exist, so it starts hidden with
		// them inside it.
		panel.gameObject.SetActive(false);
		return panel;
	}

	/// <summary>
	/// SoundController and AudioBG each get their own AudioSource. SoundController holds the click
	/// and bomb clips; AudioBG holds the two music clips.
	/// </summary>
	static void Sounds()
	{
		var sound = Obj("SoundController");
		sound.AddComponent<AudioSource>();
		var sc = sound.AddComponent<SoundController>();
		sc.Button = new AudioClip("click", 0.2f);
		sc.Bomb = new AudioClip("bomb", 1f);
		var music = Obj("AudioBG");
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioBG>().AudiosClip = new[] { new AudioClip("music_1", 120), new AudioClip("music_2", 150) };
	}

	static bool Clickable(GameObject go)
	{
		// For each script, this walks up the type chain to MonoBehaviour, excluding MonoBehaviour
		// itself, and asks each level for a declared OnMouseDown, OnMouseUp or OnMouseDrag, public
		// or not. A handler inherited from a base class therefore counts. It returns true at the
		// first match.
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				if (new[] { "OnMouseDown", "OnMouseUp", "OnMouseDrag" }.Any(m => t.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)) return true;
		return false;
	}

	/// <summary>
	/// Rounds x and y to whole numbers and drops z, so (12.6, -3.4, 5) prints "(13, -3)".
	/// </summary>
	static string P(Vector3 v) { return "(" + v.x.ToString("0") + ", " + v.y.ToString("0") + ")"; }

	/// <summary>What a person would see: the scene's own view, texts, clickable objects (centre and size
	/// in mouse pixels, bottom-left origin), GUI controls of the last frame, touch textures and audio.</summary>
	public static string ScreenPrint()
	{
		var sb = new StringBuilder();
		sb.AppendLine("==== screen: scene " + Application.loadedLevelName + ", time " + Clock.ToString("0.00") + " s, timeScale " + Time.timeScale);
		Camera cam = Camera.main;
		if (cam != null) sb.AppendLine("camera at " + P(cam.transform.position) + ", orthographic size " + cam.orthographicSize.ToString("0"));
		// At most one scene-specific section is added, chosen by the loaded scene name; the main
		// scene gets none.
		if (Application.loadedLevelName == "play") PrintBoard(sb);
		if (Application.loadedLevelName == "editor") PrintEditor(sb);
		if (Application.loadedLevelName == "components") PrintComponents(sb);
		if (Application.loadedLevelName == "setup") PrintSetup(sb);
		// Lists only active direct children of the camera that have children or a sprite, so
		// hidden panels such as Option or Lose appear only while shown.
		if (cam != null)
			sb.AppendLine("panels under the camera: " + string.Join(", ", cam.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && (t.childCount > 0 || t.GetComponent<SpriteRenderer>() != null)).Select(t => t.gameObject.name)));
		// Every object named "bg" with a sprite is reported under its parent's name, such as
		// "background of stick: stick_bg" in the components scene.
		foreach (GameObject go in EngineLoop.Objects)
			if (go.name == "bg" && go.GetComponent<SpriteRenderer>() is SpriteRenderer bg && bg.sprite != null)
				sb.AppendLine("background of " + go.transform.parent.gameObject.name + ": " + bg.sprite.name);
		sb.AppendLine("texts:");
		foreach (GameObject go in EngineLoop.Objects)
		{
			// Empty TextMesh texts are skipped, but GUIText is printed even when empty.
			if (go.GetComponent<TextMesh>() is TextMesh tm && tm.text.Length > 0) sb.AppendLine("  " + go.name + ": " + tm.text);
			if (go.GetComponent<GUIText>() is GUIText gt) sb.AppendLine("  " + go.name + " (GUIText): " + gt.text);
		}
		sb.AppendLine("clickable objects (centre, size in pixels):");
		// Only objects with an enabled Collider2D and a mouse handler are listed. Editor tiles are
		// left out because PrintEditor shows them as a grid.
		foreach (GameObject go in EngineLoop.Objects)
			if (cam != null && go.GetComponent<Collider2D>() is Collider2D c && c.enabled && Clickable(go) && go.GetComponent<ItemEditer>() == null)
			{
				Rect r = c.worldRect;
				// The collider's world-space lower-left and upper-right corners are turned into
				// screen pixels. The printed centre is their midpoint and the size is their
				// difference.
				Vector3 a = cam.WorldToScreenPoint(new Vector3(r.x, r.y, 0)), b = cam.WorldToScreenPoint(new Vector3(r.xMax, r.yMax, 0));
				string sprite = go.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.sprite != null ? "  sprite " + sr.sprite.name : "";
				sb.AppendLine("  " + go.name + " at " + P((a + b) / 2) + " size " + (b.x - a.x).ToString("0") + "x" + (b.y - a.y).ToString("0") + sprite);
			}
		if (GUI.controls.Count > 0) sb.AppendLine("GUI controls (text or value, centre in pixels, top-left rect):");
		foreach (GUI.Control g in GUI.controls)
			sb.AppendLine("  " + g.kind + " \"" + g.text + "\" at (" + g.rect.center.x.ToString("0") + ", " + (Screen.height - g.rect.center.y).ToString("0") + ") " + g.rect);
		foreach (GameObject go in EngineLoop.Objects)
			if (go.GetComponent<GUITexture>() is GUITexture gt && gt.enabled)
				sb.AppendLine("touch texture " + go.name + " " + gt.screenRect + " alpha " + gt.color.a.ToString("0.0"));
		foreach (GameObject go in EngineLoop.Objects)
			if (go.GetComponent<AudioSource>() is AudioSource au && au.clip != null)
				sb.AppendLine("audio " + go.name + ": " + au.clip.name + (au.isPlaying ? " playing" : " stopped") + " at " + au.time.ToString("0.0") + " s" + (au.loop ? ", loop" : ""));
		// The shots returned by TakeOneShots, the same call Start makes when resetting, are
		// printed only when there are any.
		var shots = EngineLoop.TakeOneShots();
		if (shots.Count > 0) sb.AppendLine("sounds played: " + string.Join(", ", shots));
		return sb.ToString();
	}
}
