// Stand-in for the ComboBox GUI helper script: a button that shows the selected entry and opens the
// list; a click on an entry selects it and closes the list. Written from the game's calls.
using UnityEngine;

public class ComboBox
{
	Rect rect;
	GUIContent buttonContent;
	GUIContent[] listContent;
	GUIStyle listStyle;
	bool open;
	int selected;

	public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		this.rect = rect;
		this.buttonContent = buttonContent;
		this.listContent = listContent;
		this.listStyle = listStyle;
	}

	/// <summary>Draws the combo box and returns the selected index.</summary>
	public int Show()
	{
		bool pressed = GUI.Button(rect, buttonContent);
		bool picked = false;
		if (open)
			for (int i = 0; i < listContent.Length; i++)
				if (GUI.Button(new Rect(rect.x, rect.y + rect.height * (i + 1), rect.width, rect.height), listContent[i]))
				{
					selected = i;
					buttonContent = listContent[i];
					open = false;
					picked = true;
				}
		if (pressed && !picked) open = !open;
		return selected;
	}
}
