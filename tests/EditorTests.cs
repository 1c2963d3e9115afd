/*
 * Tests the map editor scene by clicking its GUI controls and tiles as a person would, each test
 * in a fresh data folder so that one test's saved maps do not reach another. Small helpers find
 * the single MapEditer, turn a tile's world position into a screen click, and retype a text field
 * by backspacing its old contents. PaintAndSave builds one painted 7 by 7 map that three tests
 * start from. The tests check grid building, painting rules, the saved text and picture, the
 * capture frame and loading a map back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 13 to 16: the map editor makes, paints, saves and loads maps in a data folder of the test's own.</summary>
public class EditorTests
{
	/// <summary>
	/// Single throws unless exactly one MapEditer is active, so a test fails at once if the scene
	/// holds none or several.
	/// </summary>
	static MapEditer Editor { get { return Game.All<MapEditer>().Single(); } }

	static ItemEditer Tile(int row, int col) { return Editor.items.Single(i => i.row == row && i.col == col); }

	static void ClickTile(int row, int col)
	{
		// Tile positions are in world space and the click line takes screen pixels, so the camera
		// converts them.
		Vector3 p = Camera.main.WorldToScreenPoint(Tile(row, col).transform.position);
		Game.Do("click " + p.x + " " + p.y);
	}

	/// <summary>Clicks the nth text field, clears it and types the text.</summary>
	static void TypeInto(int nth, string text)
	{
		GUI.Control field = GUI.controls.Where(c => c.kind == "TextField").ElementAt(nth);
		// GUI rects count y down from the top while input counts it up from the bottom, hence the
		// flip by Screen.height.
		Game.Do("click " + field.rect.center.x + " " + (Screen.height - field.rect.center.y), 0.04f);
		// One Backspace per character already in the field empties it before typing.
		for (int i = field.text.Length; i > 0; i--) Game.Do("key Backspace", 0.02f);
		Game.Do("type " + text, 0.04f);
	}

	static void Grid(int rows, int cols)
	{
		TypeInto(0, rows.ToString());
		TypeInto(1, cols.ToString());
		Game.ClickGui("Gen Map");
	}

	/// <summary>A 7 by 7 map: crate kinds, a wall, a kick bonus, players 1 and 2 (1 named Ann), saved as map 1.</summary>
	static string PaintAndSave()
	{
		string data = Game.Data();
		Game.Start("editor", data);
		Grid(7, 7);
		Game.ClickGui("[ItemWood2]");
		ClickTile(1, 1);
		Game.ClickGui("[ItemWall]");
		ClickTile(2, 2);
		Game.ClickGui("[BonusBombKick]");
		ClickTile(3, 3);
		Game.ClickGui("[Player1]");
		ClickTile(1, 2);
		// Placing Player1 again moves it from (1, 2) to (5, 5).
		ClickTile(5, 5);
		Game.ClickGui("[Player2]");
		ClickTile(1, 5);
		TypeInto(2, "Ann");
		// Field 4 takes the map number, so the files are named 1.
		TypeInto(4, "1");
		// The first Save opens the capture frame and the second writes the map, as the tests built
		// on this expect.
		Game.ClickGui("Save");
		Game.ClickGui("Save");
		return data;
	}

	[Fact]
	public void RowAndColMakeAWalledGrid()
	{
		Game.Start("editor", Game.Data());
		Game.ClickGui("Save");                                    // with no grid yet the capture frame still opens, and Back closes it
		Game.ClickGui("Back");
		Assert.False(Editor.capture);
		Grid(9, 11);
		// 9 rows by 11 columns gives 99 tiles.
		Assert.Equal(99, Editor.items.Count);
		// Column 10 is the last of 11, so row 0 and the last column must all be walls.
		Assert.All(Editor.items.Where(i => i.row == 0 || i.col == 10), i => Assert.Equal(ItemEditer.TypeItem.ItemWall, i.typeItem));
		Assert.Equal(ItemEditer.TypeItem.ItemGrass, Tile(4, 5).typeItem);
		Assert.Equal("ItemGrass1", Tile(1, 1)._ren.sprite.name);   // checkerboard grass
		Assert.Equal("ItemGrass", Tile(1, 2)._ren.sprite.name);
		TypeInto(0, "x1");
		Assert.Equal(0, Editor.row);
		TypeInto(1, "123");
		Assert.Equal(0, Editor.col);                              // three digits are not taken: the field was cleared first
		float size = Camera.main.orthographicSize, x = Camera.main.transform.position.x;
		Game.Do("scroll 1");
		// One scroll step enlarges the orthographic size by 50.
		Assert.Equal(size + 50, Camera.main.orthographicSize);
		Game.Do("mousedown 1 600 300");
		Game.Do("move 500 300");
		Game.Do("mouseup 1 500 300");
		// A right-button drag 100 pixels to the left moves the camera 100 units to the right.
		Assert.Equal(x + 100, Camera.main.transform.position.x);
		Game.NoErrors();
	}

	[Fact]
	public void PalettePaintsInnerTilesAndMovesPlayers()
	{
		Game.Start("editor", Game.Data());
		Grid(7, 7);
		Game.ClickGui("[ItemWood3]");
		ClickTile(1, 1);
		ClickTile(0, 3);
		Assert.Equal(ItemEditer.TypeItem.ItemWood3, Tile(1, 1).typeItem);
		Assert.Equal(ItemEditer.TypeItem.ItemWall, Tile(0, 3).typeItem);    // border tiles refuse paint
		Game.ClickGui("[BonusArmor]");
		ClickTile(3, 3);
		Assert.Equal(ItemEditer.TypeItem.ItemWood1, Tile(3, 3).typeItem);  // a bonus turns grass into a crate
		Assert.Equal(ItemEditer.TypeBonus.BonusArmor, Tile(3, 3).typeBonus);
		Game.ClickGui("[Player3]");
		ClickTile(1, 2);
		ClickTile(4, 4);
		Assert.Equal(ItemEditer.TypePlayer.None, Tile(1, 2).typePlayer);
		// Player 3 sits in slot 2 of the zero-based players array.
		Assert.Same(Tile(4, 4), Editor.players[2]);
		TypeInto(2, "Bo");
		Assert.Equal("Bo", Tile(4, 4).name.text);
		Game.NoErrors();
	}

	[Fact]
	public void SaveWritesTheMapAndItsPictureForTheGameAndThePicker()
	{
		string data = PaintAndSave();
		Assert.False(Editor.capture);
		string maps = Path.Combine(data, "Resources", "Maps");
		// Ann stands at 5;5 after her second placement, Player 2 keeps the default name, and the
		// four unused slots are written as null.
		Assert.StartsWith("Players: Ann;5;5-Player 2;1;5-null-null-null-null-\r\nBonus: 3;3;3\r\n0 0 0 0 0 0 0\r\n0 3 1 1 1 1 0\r\n", File.ReadAllText(Path.Combine(maps, "1.txt")));
		byte[] png = File.ReadAllBytes(Path.Combine(maps, "1 capture.png"));
		// The first four bytes of the PNG file signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		GameMap.Level level = GameMap.loadMapResource(1);
		Assert.Equal(new[] { 3, 3, 3 }, level.bonus.Single());
		Assert.Equal(0, level.map[2][2]);
		Game.Start("play", data, map: 1);
		Assert.Equal("Ann", Game.Human.name);
		Assert.Equal(new[] { 5, 5 }, Game.Cell(Game.Human));
		Assert.Equal(GameSetup.ObjBonusDefine.bonusBombKick(), GameSetup.getItemWall(3, 3).GetComponent<WoodScript>().idBonus);
		Game.Start("setup", data);
		// The picker lists captures by file name in ordinal order, so map 0's picture comes before
		// the new one.
		Assert.Equal(new[] { "0 capture", "1 capture" }, Game.Find("MapMini").GetComponent<TargetButton>().arrSprite.Select(s => s.name));
		Game.NoErrors();
	}

	[Fact]
	public void CaptureFrameResizesHidesMarksAndGoesBack()
	{
		PaintAndSave();
		Game.ClickGui("Save");
		Assert.True(Editor.capture);
		GUI.Control slider = GUI.controls.Single(c => c.kind == "VerticalSlider");
		Game.Do("click 20 " + (Screen.height - slider.rect.center.y));
		Assert.Equal(134 * 5.5f, GUI.controls.Single(c => c.kind == "Box").rect.width, 0);
		Game.ClickGui("[x] Show Bonus", 0, "Toggle");
		Game.ClickGui("[x] Show Player", 0, "Toggle");
		Assert.False(Tile(3, 3).transform.Find("bonus").gameObject.activeSelf);
		Assert.False(Tile(5, 5).transform.Find("player").gameObject.activeSelf);
		Game.ClickGui("[ ] Show Bonus", 0, "Toggle");
		Assert.True(Tile(3, 3).transform.Find("bonus").gameObject.activeSelf);
		ClickTile(4, 4);
		Assert.Equal(ItemEditer.TypeItem.ItemGrass, Tile(4, 4).typeItem);  // no painting while capturing
		Game.ClickGui("Back");
		Assert.False(Editor.capture);
		Game.NoErrors();
	}

	[Fact]
	public void LoadRebuildsASavedMap()
	{
		string data = PaintAndSave();
		Game.Start("editor", data);
		Game.ClickGui("0");
		Game.ClickGui("1");
		Game.ClickGui("Load");
		Game.For(0.4f);
		Assert.Equal(7, Editor.items.Count(i => i.row == 0));
		Assert.Equal(ItemEditer.TypeItem.ItemWood2, Tile(1, 1).typeItem);
		Assert.Equal(ItemEditer.TypeBonus.BonusBombKick, Tile(3, 3).typeBonus);
		Assert.Equal(ItemEditer.Type.Player, Tile(5, 5).type);
		Assert.Equal("Ann", Tile(5, 5).name.text);
		// Slots without a name read No Name followed by a count from 1.
		Assert.Equal(new[] { "Ann", "Player 2", "No Name 1", "No Name 2", "No Name 3", "No Name 4" }, Editor.playersNames);
		Game.NoErrors();
	}
}
