/*
 * Drives the main menu, the setup scene and the high-score board through the Game helper by clicks
 * and scene starts, checking time scale, audio flags, panels, pickers and saved scores. The last
 * three facts build single components on a components start and call their methods directly. Each
 * fact begins with Game.Start before it reads static state such as GameSetup, GameSave or
 * HighScore.listHighScore. Scene facts end with Game.NoErrors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10 to 12: the main menu, the setup scene and the high-score board, then their rules.</summary>
public class MenuTests
{
	/// <summary>The shipped data plus a second map, with three start places, and its capture picture, twice as wide as map 0's.</summary>
	static string TwoMaps(string name = "1")
	{
		// Map text: after "Players:" each start is name;row;col joined by "-", with "null" for
		// empty slots, then a "Bonus:" line, then one line of cells per row. Here the starts are
		// (1,1), (1,3) and (2,2) on a 4-row, 5-column grid, so the setup picker may offer at most
		// two opponents on this map.
		string data = Game.Data(name, "Players: Player 1;1;1-Player 2;1;3-Player 3;2;2-null-null-null-\nBonus: \n0 0 0 0 0\n0 1 1 1 0\n0 0 1 0 0\n0 0 0 0 0");
		// A 538-pixel-wide capture picture, which the setup fact expects drawn at half scale.
		File.WriteAllBytes(Path.Combine(data, "Resources", "Maps", name + " capture.png"), new Texture2D(538, 348).EncodeToPNG());
		return data;
	}

	/// <summary>
	/// Several pickers share button names such as btNext, so the button is matched on its target
	/// too, then clicked at the screen point of its collider's centre.
	/// </summary>
	static void ClickNextTo(string picker, string button)
	{
		ButtonNextBack b = Game.All<ButtonNextBack>().First(x => x.name == button && x.target.name == picker);
		Vector3 p = Camera.main.WorldToScreenPoint(b.collider2D.worldRect.center);
		Game.Do("click " + p.x + " " + p.y);
	}

	[Fact]
	public void MainMenuPanelsLinksSoundAndAd()
	{
		Game.Start("main");
		Game.Click("btOptionMain");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Game.Find("btPlayMain").GetComponent<Collider2D>().enabled);   // the panel's buttons alone take clicks
		AudioSource music = Game.Find("AudioBG").GetComponent<AudioSource>();
		// Turning music off must stop the AudioBG source and swap the button to its _off sprite;
		// the second click must restart it.
		Game.Click("btMusic");
		Assert.False(GameSave.audioMusic);
		Assert.False(music.isPlaying);
		Assert.Equal("btMusic_off", Game.Find("btMusic").GetComponent<SpriteRenderer>().sprite.name);
		Game.Click("btMusic");
		Assert.True(music.isPlaying);
		Game.Click("btSound");
		// Queued one-shots are drained first, so the empty check below sees only what the back
		// click played, which with sound off must be nothing.
		EngineLoop.TakeOneShots();
		Game.Click("btBackOptionMain");
		Assert.Empty(EngineLoop.TakeOneShots());
		Assert.Equal(1, Time.timeScale);
		Assert.False(Camera.main.transform.Find("Option").gameObject.activeSelf);
		Game.Click("btCredits");
		Assert.True(Camera.main.transform.Find("Credits").gameObject.activeSelf);
		Game.Click("btBackCredits");
		Assert.False(Camera.main.transform.Find("Credits").gameObject.activeSelf);
		Game.Click("btVisitWeb");
		Game.Click("btMoreGame");
		Assert.Contains("OpenURL: http://studio.example", EngineLoop.log);
		Assert.Contains("OpenURL: http://redirect.example/com.example.game&device=UNITY_ANDROID", EngineLoop.log);
		// Closing the ad removes the www object, and btVisitWeb then sits 80 world units below the
		// top edge of the view.
		Game.Click("close_ads");
		Assert.Null(Game.Find("www"));
		Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector2(0, 1)).y - 80, Game.Find("btVisitWeb").transform.position.y);
		Game.Click("btPlayMain");
		Assert.Equal("setup", Application.loadedLevelName);
		Game.NoErrors();
	}

	[Fact]
	public void SetupPicksMapAndOpponentsWithinTheMapsStartPlaces()
	{
		Game.Start("setup", TwoMaps("5"));                       // numbered 5, second in the picker
		TargetButton map = Game.Find("MapMini").GetComponent<TargetButton>(), enemies = Game.Find("enemies_quantity").GetComponent<TargetButton>();
		Assert.Equal("0 capture", Game.Find("MapMini").GetComponent<SpriteRenderer>().sprite.name);
		ClickNextTo("enemies_quantity", "btNext");
		ClickNextTo("enemies_quantity", "btNext");
		ClickNextTo("enemies_quantity", "btNext");
		Assert.Equal(2, enemies.index);                           // three AI players at most on map 0's four start places
		// The map picker holds two entries, 0 and 5, so the second btNext is held at index 1.
		ClickNextTo("MapMini", "btNext");
		ClickNextTo("MapMini", "btNext");
		Assert.Equal(1, map.index);
		Assert.Equal("5 capture", Game.Find("MapMini").GetComponent<SpriteRenderer>().sprite.name);
		// 100 × 269 / 538 = 50: map 5's picture is twice as wide as map 0's, so it is halved.
		Assert.Equal(50, map.transform.localScale.x, 1);         // drawn as if 269 pixels wide
		ClickNextTo("MapMini", "btPrivew");
		Assert.Equal(100, map.transform.localScale.x, 1);        // map 0's picture is 269 wide
		ClickNextTo("MapMini", "btNext");
		Assert.Equal(0, enemies.index);                           // map 5 has three start places: enemies_3 goes
		// With three start places the opponent picker tops out at index 1, so the second step is
		// held.
		ClickNextTo("enemies_quantity", "btNext");
		ClickNextTo("enemies_quantity", "btNext");
		Assert.Equal(1, enemies.index);
		Game.Click("btPlaySetting");
		Assert.Equal("play", Application.loadedLevelName);
		// A tenth of a second lets the play scene build the human plus the two picked opponents.
		Game.For(0.1f);
		Assert.Equal(3, GameSetup.listPlayers.Count);
		Assert.Equal(5, GameSetup.map[0].Length);
		// A fresh setup scene, this time with map 1, checks the way back to the main menu.
		Game.Start("setup", TwoMaps());
		Game.Click("btBackMain");
		Assert.Equal("main", Application.loadedLevelName);
		Game.NoErrors();
	}

	[Fact]
	public void HighScoreBoardShowsEachMapsBestTimes()
	{
		string data = TwoMaps();
		// Saved scores live under the PlayerPrefs key GameData: maps split by "/", each as
		// name|entries, each entry place-seconds joined by ";". Map 0 holds 30 and 95 seconds, map
		// 1 holds 12.
		string prefs = Path.Combine(data, "prefs");
		File.WriteAllText(prefs, "GameData\t0|1st-30;2nd-95;3rd-0;4th-0;5th-0/1|1st-12;2nd-0;3rd-0;4th-0;5th-0\n");
		Game.Start("main", data, prefs: prefs);
		Game.Click("btOptionMain");
		Game.Click("btHighScore");
		string[] Rows() { return Game.All<ScoreItem>().Select(s => s.stt_.text + " " + s.time_.text).ToArray(); }
		// 95 seconds show as 01:35, and empty places as 00:00.
		Assert.Equal(new[] { "1st 00:30", "2nd 01:35", "3rd 00:00", "4th 00:00", "5th 00:00" }, Rows());
		Game.Click("btNextHighScore");
		Assert.Equal(new[] { "1st 00:12", "2nd 00:00", "3rd 00:00", "4th 00:00", "5th 00:00" }, Rows());
		// The board stops at the last map instead of wrapping: a second Next leaves indexMap at 1.
		Game.Click("btNextHighScore");
		Assert.Equal(1, HighScore._this.indexMap);
		// Two steps back land on map 0 again.
		Game.Click("btPreviewHighScore");
		Game.Click("btPreviewHighScore");
		Assert.Equal("1st 00:30", Rows()[0]);
		Game.Click("btBackHighScore");
		Assert.Null(Game.Find("HighScore(Clone)"));
		Game.Click("btBackOptionMain");                           // the Option panel takes clicks again
		Assert.False(Camera.main.transform.Find("Option").gameObject.activeSelf);
		Game.NoErrors();
	}

	[Fact]
	public void PickerStepsStayWithinTheirBounds()
	{
		Game.Start("components");
		TargetButton enemies = new GameObject("enemies_quantity").AddComponent<TargetButton>();
		enemies.arrSprite = new Sprite[5];
		// ranIndex bounds the index: with (0, 3), five steps forward stop at 2, so the upper bound
		// is excluded even though five sprites exist, and five steps back stop at 0.
		enemies.ranIndex = new Vector2(0, 3);
		for (int i = 0; i < 5; i++) enemies.next();
		Assert.Equal(2, enemies.index);
		for (int i = 0; i < 5; i++) enemies.back();
		Assert.Equal(0, enemies.index);
		TargetButton maps = new GameObject("MapMini").AddComponent<TargetButton>();
		// Without ranIndex set, the sprite count bounds it: two sprites stop at index 1.
		maps.arrSprite = new Sprite[2];
		maps.next();
		maps.next();
		Assert.Equal(1, maps.index);
	}

	[Fact]
	public void OnOffButtonFlipsOnReleaseAndOrderGatesClicks()
	{
		Game.Start("components");
		GameSave.audioSound = false;
		GameObject go = new GameObject("btMusic");
		go.AddComponent<SpriteRenderer>().sprite = new Sprite("on");
		go.AddComponent<BoxCollider2D>();
		ButtonClick b = go.AddComponent<ButtonClick>();
		b.onOff = true;
		b.spriteActive = new Sprite("on_pressed");
		b.spriteOff = new Sprite("off");
		// orderClick 1 gates input: after a tick the collider is off, so the fact calls
		// OnMouseDown and OnMouseUp directly instead of clicking.
		b.orderClick = 1;
		b.orderClickChange = 2;
		Game.For(0.1f);
		Assert.False(go.GetComponent<Collider2D>().enabled);
		// Pressing shows spriteActive and grows the button to 1.1 scale; the state flips only on
		// release.
		b.OnMouseDown();
		Assert.Equal("on_pressed", go.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(1.1f, go.transform.localScale.x, 3);
		// Release turns the toggle off, GameSave.audioMusic follows for this btMusic object, the
		// off sprite shows, and the current order moves to orderClickChange.
		b.OnMouseUp();
		Assert.False(b.isOnOff);
		Assert.False(GameSave.audioMusic);
		Assert.Equal("off", go.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(2, CustomButton.currentOrderClick);
		// A second press and release flips back to the plain on sprite, not the pressed one.
		b.OnMouseDown();
		b.OnMouseUp();
		Assert.Equal("on", go.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ScoresRoundTripThroughPlayerPrefs()
	{
		Game.Start("components", TwoMaps());
		HighScore board = new GameObject("board").AddComponent<HighScore>();
		// Maps are loaded first; loadListHighScore then lists one entry per map, 0 and 1, in that
		// order.
		GameMap.loadAllMap();
		board.loadListHighScore();
		Assert.Equal(new[] { "0", "1" }, HighScore.listHighScore.Select(h => h.name));
		// Two times on map 1 are kept sorted, 17 before 42. Map 5 is not a loaded map but still
		// gets its own entry, appended last.
		board.addWithName("1", 42);
		board.addWithName("1", 17);
		board.addWithName("5", 9);
		// Clearing the static list makes the reload read back what addWithName saved under
		// GameData.
		HighScore.listHighScore = null;
		board.loadListHighScore();
		Assert.Equal(new[] { 17, 42, 0, 0, 0 }, HighScore.listHighScore.Single(h => h.name == "1").score.Select(s => s.time));
		Assert.Equal(9, HighScore.listHighScore.Single(h => h.name == "5").score[0].time);
		Assert.Equal("0|1st-0;2nd-0;3rd-0;4th-0;5th-0/1|1st-17;2nd-42;3rd-0;4th-0;5th-0/5|1st-9;2nd-0;3rd-0;4th-0;5th-0", PlayerPrefs.GetString("GameData"));
	}
}
