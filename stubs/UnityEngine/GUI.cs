// Engine stand-in (Unity 4 API): the immediate-mode GUI. Nothing is drawn: every control of a frame is
// recorded (for the host's screen print) and answers the mouse and the typed characters. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text = string.Empty;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState { public Color textColor; public Texture2D background; }
	public class RectOffset { public int bottom; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();
		public RectOffset padding = new RectOffset();
	}
	public class GUISkin : Object { }

	public static class GUI
	{
		/// <summary>A control drawn in the last frame: its kind, text or value, and rect (top-left origin, groups applied).</summary>
		public class Control { public string kind, text; public Rect rect; }

		public static GUISkin skin;
		public static List<Control> controls = new List<Control>();
		static List<Control> drawing = new List<Control>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static string focus, buffer;
		static string sliding;

		internal static void BeginFrame()
		{
			controls = drawing;
			drawing = new List<Control>();
			groups.Clear();
			offset = Vector2.zero;
			if (Input.GetMouseButtonDown(0)) focus = null;
			if (!Input.GetMouseButton(0)) sliding = null;
		}

		internal static void Reset() { focus = null; sliding = null; drawing.Clear(); controls.Clear(); }

		static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		static Rect Place(string kind, Rect r, string text)
		{
			var abs = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			drawing.Add(new Control { kind = kind, text = text, rect = abs });
			return abs;
		}

		static bool Clicked(Rect abs) { return Input.GetMouseButtonDown(0) && abs.Contains(Mouse); }

		public static bool Button(Rect position, string text) { return Clicked(Place("Button", position, text)); }
		public static bool Button(Rect position, Texture image) { return Clicked(Place("Button", position, image == null ? "" : "[" + image.name + "]")); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(Place("Button", position, content.text)); }
		public static void Label(Rect position, string text) { Place("Label", position, text); }
		public static void Box(Rect position, string text) { Place("Box", position, text); }

		/// <summary>Takes focus on a click; while focused, typed characters and Backspace edit its own text.</summary>
		public static string TextField(Rect position, string text)
		{
			Rect abs = Place("TextField", position, text);
			string key = abs.ToString();
			if (Clicked(abs)) { focus = key; buffer = text; }
			if (focus != key) return text;
			if (Input.GetKeyDown(KeyCode.Backspace) && buffer.Length > 0) buffer = buffer.Substring(0, buffer.Length - 1);
			buffer += Input.inputString;
			drawing[drawing.Count - 1].text = buffer + "|";
			return buffer;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Rect abs = Place("Toggle", position, (value ? "[x] " : "[ ] ") + text);
			return Clicked(abs) ? !value : value;
		}

		/// <summary>A click or drag that starts inside sets the value by the pointer's height (top value at the top).</summary>
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Rect abs = Place("VerticalSlider", position, "");
			string key = abs.ToString();
			if (Clicked(abs)) sliding = key;
			if (sliding == key && Input.GetMouseButton(0))
				value = topValue + (bottomValue - topValue) * Mathf.Clamp01((Mouse.y - abs.y) / abs.height);
			drawing[drawing.Count - 1].text = value.ToString("0.00");
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset += new Vector2(position.x, position.y);
		}

		public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }
	}
}
