// Host: the map editor scene and its tile prefab, as the scene file would hold them.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Host
{
	/// <summary>
	/// The camera has size 400 and sits at z -100.
	/// </summary>
	static void EditorScene()
	{
		MainCamera(400, -100);
		MapEditer editor = Obj("MapEditer").AddComponent<MapEditer>();
		editor.items = new List<ItemEditer>();                   // Unity gives a scene object's public lists empty
		editor.bonus = new List<ItemEditer>();
		editor.layerMap = Obj("layerMap");
		// The tile prefab "item" has a grass sprite, a 70 by 70 click collider, bonus and player
		// children with no sprites, and a name text 25 below. It is handed to the editor as
		// itemObj.
		GameObject tile = Prefab("item");
		Spr(tile, "ItemGrass");
		tile.AddComponent<BoxCollider2D>().size = new Vector2(70, 70);
		Spr(Obj("bonus", tile.transform), null);
		Spr(Obj("player", tile.transform), null);
		ItemEditer item = tile.AddComponent<ItemEditer>();
		item.type = ItemEditer.Type.Grass;
		// ItemEditer's own name field takes the TextMesh.
		item.name = Text(Obj("name", tile.transform, 0, -25));
		editor.itemObj = tile;
	}

	static void PrintEditor(StringBuilder sb)
	{
		// Uses the first MapEditer found and prints nothing if there is none.
		MapEditer editor = EngineLoop.Objects.Select(g => g.GetComponent<MapEditer>()).FirstOrDefault(m => m != null);
		if (editor == null) return;
		sb.AppendLine("editor: row " + editor.row + ", col " + editor.col + ", map " + editor.level + (editor.capture ? ", capture frame open" : "")
			+ "; painting " + editor.type + " (crate " + editor.woodType + ", bonus " + editor.typeBonus + ", player " + editor.typePlayer + ")");
		var items = editor.items.Where(i => i != null).ToList();
		if (items.Count == 0) return;
		// The grid size comes from the largest row and column plus one, so a largest row of 10 and
		// column of 14 give 11 by 15 cells.
		int rows = items.Max(i => i.row) + 1, cols = items.Max(i => i.col) + 1;
		var grid = Enumerable.Range(0, rows).Select(r => new string(' ', cols).ToCharArray()).ToArray();
		const string tiles = "#.abc", bonuses = " SCKRAF";
		foreach (ItemEditer i in items)
		{
			// typeItem 0 to 4 indexes "#.abc". An active bonus overlay replaces that mark, and an
			// active player overlay replaces both with '0' plus the player number, so 3 prints
			// '3'.
			char c = tiles[(int)i.typeItem];
			if (i.typeBonus != ItemEditer.TypeBonus.None && i.transform.Find("bonus").gameObject.activeSelf) c = bonuses[(int)i.typeBonus];
			if (i.typePlayer != ItemEditer.TypePlayer.None && i.transform.Find("player").gameObject.activeSelf) c = (char)('0' + (int)i.typePlayer);
			grid[i.row][i.col] = c;
		}
		Camera cam = Camera.main;
		// The printed click formula takes items[0]'s screen point as origin and the screen length
		// of 70 world units, the tile collider size, as the step per column and row.
		Vector3 a = cam.WorldToScreenPoint(items[0].transform.position), b = cam.WorldToScreenPoint(items[0].transform.position + new Vector3(70, 70, 0));
		sb.AppendLine("tiles (top row first; # wall, . grass, a b c crates, bonuses S strength C count K kick R remote A armour F speed, 1-6 players);");
		sb.AppendLine("  a click at (" + a.x.ToString("0") + " + col x " + (b.x - a.x).ToString("0.#") + ", " + a.y.ToString("0") + " + row x " + (b.y - a.y).ToString("0.#") + ") paints tile (row, col):");
		// Rows print highest first, so row 0 is at the bottom as on screen.
		for (int r = rows - 1; r >= 0; r--) sb.AppendLine("  " + r.ToString().PadLeft(2) + "  " + new string(grid[r]));
		sb.AppendLine("player names: " + string.Join(", ", editor.playersNames));
	}
}
