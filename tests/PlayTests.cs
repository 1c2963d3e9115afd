/*
 * Plays whole rounds in the play scene with held keys and timed waits, checking cells, the bomb
 * and flame lists, HUD text and saved scores. Map cells read 0 for wall, 1 for open ground and 2
 * for a crate, a blasted crate turns to 1, and "up" raises the row index. CrateMap, BreakCrate and
 * TakePickup run in that order to lay one bomb, shelter and walk onto the dropped bonus. The later
 * facts skip the scene: Arena, Bomb and Flame hand-build GameSetup's map and lists so bomb and AI
 * rules can be called directly. Waits add up across calls, so changing one shifts the rest.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 9 through the host's play scene, then the rules they rest on.</summary>
public class PlayTests
{
	/// <summary>A small arena: you at (1,3) beside a crate at (1,4) holding the given bonus; the AI is walled in at (4,6).</summary>
	static string CrateMap(int bonus)
	{
		// The bonus id is the third value for the crate at (1,4). The AI's cell (4,6) is open but
		// has walls on all four sides, so it never reaches you.
		return Game.Data("0", "Players: Player 1;1;3-Player 2;4;6-null-null-null-null-\nBonus: 1;4;" + bonus +
			"\n0 0 0 0 0 0 0 0\n0 1 1 1 2 1 0 0\n0 1 0 1 0 1 0 0\n0 1 1 1 1 1 0 0\n0 0 0 0 0 0 1 0\n0 0 0 0 0 0 0 0");
	}

	/// <summary>Bomb the crate from (1,3), wait at (3,3) until the flames are gone.</summary>
	static void BreakCrate(int bonus)
	{
		// Space lays the bomb at (1,3). Holding up for 0.9 s walks two rows to (3,3), beyond the
		// one cell its blast reaches upward, and 2.2 s more lets the fuse run out, 3.2 s after the
		// Space.
		Game.Start("play", CrateMap(bonus));
		Game.Do("key Space", 0.1f);
		Game.Hold("UpArrow", 0.9f);
		Game.For(2.2f);
	}

	/// <summary>After BreakCrate: walk down and right onto the pickup.</summary>
	static void TakePickup()
	{
		// 0.6 s more lets the flames clear, then down for 0.8 s back to (1,3) and right for 0.4 s
		// onto (1,4).
		Game.For(0.6f);
		Game.Hold("DownArrow", 0.8f);
		Game.Hold("RightArrow", 0.4f);
	}

	[Fact]
	public void ArenaIsBuiltFromTheMapWithTheChosenOpponents()
	{
		Game.Start("play", enemies: 2);
		Assert.Equal(3, GameSetup.listPlayers.Count);
		Assert.Equal("Player 1", Game.Human.name);
		// On the shipped map 0 the human starts at (1,1).
		Assert.Equal(new[] { 1, 1 }, Game.Cell(Game.Human));
		Assert.All(GameSetup.listPlayers.Skip(1), p => Assert.IsType<Boot>(p));
		Assert.Equal(15, GameSetup.map[0].Length);
		WoodScript crate = GameSetup.getItemWall(1, 3).GetComponent<WoodScript>();
		Assert.Equal(GameSetup.ObjBonusDefine.bonusBombCount(), crate.idBonus);
		Assert.True(Camera.main.transform.Find("Button").localScale.x < 1);
		Game.NoErrors();
	}

	[Fact]
	public void WalkingStopsAtCratesAndSlidesRoundCorners()
	{
		Game.Start("play", enemies: 1);
		// A full second to the right would carry past (1,2) on open ground, so ending there shows
		// that the crate blocks.
		Game.Hold("RightArrow", 1.0f);
		Assert.Equal(new[] { 1, 2 }, Game.Cell(Game.Human));      // the crate at (1,3) stops it
		Assert.True(Game.Human.transform.localPosition.x < 153);
		Game.Hold("LeftArrow", 0.1f);
		Game.Hold("UpArrow", 1.0f);                               // (2,2) is a wall: slides to column 1, then up
		Assert.Equal(1, Game.Cell(Game.Human)[1]);
		Assert.True(Game.Cell(Game.Human)[0] >= 2);
		Assert.Same(Game.Human.transform, Camera.main.GetComponent<CameraFollow>().player);
		Game.NoErrors();
	}

	[Fact]
	public void BombGoesOffAfterItsFuseBreaksTheCrateAndItsFlamesGo()
	{
		Game.Start("play", CrateMap(2));
		// The second Space comes 0.3 s later on the same cell and adds nothing.
		Game.Do("key Space", 0.3f);
		Game.Do("key Space", 0.1f);
		Assert.Single(GameSetup.listBomb);                         // one bomb per cell
		Game.Hold("UpArrow", 0.9f);
		// 2.8 s after the first Space the crate is still 2; by 3.4 s it is 1, with a flame on its
		// cell.
		Game.For(1.5f);
		Assert.Equal(2, GameSetup.map[1][4]);                     // the fuse has not run out
		Game.For(0.6f);
		Assert.Equal(1, GameSetup.map[1][4]);
		Assert.Contains(GameSetup.listBombExplosion, e => e.row == 1 && e.col == 4);
		// At (3,3) the human stands outside the one-cell blast.
		Assert.True(Game.Human.alive);
		// 0.6 s later the flames and bombs are gone, and the crate has left a pickup carrying its
		// bonus id.
		Game.For(0.6f);
		Assert.Empty(GameSetup.listBombExplosion);
		Assert.Empty(GameSetup.listBomb);
		Assert.Equal(GameSetup.ObjBonusDefine.bonusBombCount(), Game.All<BonusScrpit>().Single().idBonus);
		Game.NoErrors();
	}

	[Fact]
	public void PickupRaisesTheBombCountOnThePlayerAndTheHud()
	{
		BreakCrate(2);
		TakePickup();
		// Bonus id 2 raises maxBomb from 1 to 2, and the HUD's BonusBombMax shows it.
		Assert.Equal(2, Game.Human.maxBomb);
		Assert.Empty(Game.All<BonusScrpit>());
		Assert.Equal("2", Game.Text("BonusBombMax"));
		Game.NoErrors();
	}

	[Fact]
	public void RemoteBombWaitsForTheNextSpace()
	{
		BreakCrate(4);
		TakePickup();
		// Bonus id 4 sets bombArlam, and the HUD then reads 20.
		Assert.True(Game.Human.bombArlam);
		Assert.Equal("20", Game.Text("BonusBombArlam"));
		// The bomb is laid at (1,4) and the human walks clear. 3.5 s is past the normal fuse, yet
		// the bomb stays alive.
		Game.Do("key Space", 0.3f);
		Game.Hold("LeftArrow", 0.4f);
		Game.Hold("UpArrow", 0.9f);
		Game.For(3.5f);
		BombScript bomb = GameSetup.listBomb.Single();
		Assert.True(bomb.alive);
		// The next Space sets it off at once.
		Game.Do("key Space", 0.1f);
		Assert.False(bomb.alive);
		Assert.NotEmpty(GameSetup.listBombExplosion);
		Game.NoErrors();
	}

	[Fact]
	public void KickSlidesTheBombUntilTheWall()
	{
		BreakCrate(3);
		TakePickup();
		// Bonus id 3 sets kickBomb.
		Assert.True(Game.Human.kickBomb);
		// Lay a bomb on (1,4), step back to (1,3), then walk right into it. It slides to (1,5) and
		// stops there because (1,6) is wall, leaving dirX at 0.
		Game.Do("key Space", 0.3f);
		Game.Hold("LeftArrow", 0.4f);
		Game.Hold("RightArrow", 0.5f);
		Game.For(0.3f);
		BombScript bomb = GameSetup.listBomb.Single();
		Assert.Equal(new[] { 1, 5 }, Game.Cell(bomb));
		Assert.Equal(0, bomb.dirX);
		Game.NoErrors();
	}

	[Fact]
	public void AiPlayersWalkBombAndKeepOutOfTheirBlasts()
	{
		Game.Start("play");
		// Each AI's start position, so the check after a second can show that every one has moved.
		var start = GameSetup.listPlayers.Skip(1).ToDictionary(p => p, p => p.transform.localPosition);
		Game.For(1.0f);
		// Within a second, at least one AI has laid a bomb.
		Assert.Contains(GameSetup.listBomb, b => b.parent is Boot);
		Assert.All(start, s => Assert.NotEqual(s.Value, s.Key.transform.localPosition));
		Game.For(3.0f);                                           // their first bombs have gone off
		// None of the four players has left listPlayers.
		Assert.Equal(4, GameSetup.listPlayers.Count);
		Game.NoErrors();
	}

	[Fact]
	public void AiTakesARemotePickupAndSetsItsBombOffOnceClear()
	{
		// The AI at (1,1) bombs the crate at (1,2), which holds a remote, then takes it and bombs the crate at (1,3).
		Game.Start("play", Game.Data("0", "Players: Player 1;3;5-Player 2;1;1-null-null-null-null-\nBonus: 1;2;4\n" +
			"0 0 0 0 0 0 0\n0 1 2 2 0 0 0\n0 1 0 0 0 0 0\n0 1 0 0 0 1 0\n0 0 0 0 0 0 0"), enemies: 1);
		Boot ai = (Boot)GameSetup.listPlayers[1];
		// Waits at most 200 × 0.05 s = 10 s for a bomb with bombArlam set, which needs the remote
		// picked up from (1,2).
		for (int i = 0; i < 200 && !GameSetup.listBomb.Any(b => b.bombArlam); i++) Game.For(0.05f);
		Assert.True(ai.bombArlam);
		Assert.Equal(new[] { 1, 2 }, Game.Cell(ai));
		Game.For(1.5f);                                           // well inside the 3 s fuse
		// The crate at (1,3) is gone 1.5 s later, sooner than a fuse, so the AI set its remote
		// bomb off itself and cleared bombArlamObj.
		Assert.Equal(1, GameSetup.map[1][3]);
		Assert.Null(ai.bombArlamObj);
		Assert.True(ai.alive);
		Game.NoErrors();
	}

	[Fact]
	public void DyingShowsTheLosePanelAndReplayRestarts()
	{
		Game.Start("play", CrateMap(2));
		// Standing on your own bomb for 4.6 s, past the fuse, kills the human.
		Game.Do("key Space", 4.6f);
		Transform lose = Camera.main.transform.Find("Lose");
		Assert.True(lose.gameObject.activeSelf);
		// The lose panel hides the HUD button strip and shows the elapsed time and the bonus
		// counts.
		Assert.False(Camera.main.transform.Find("Button").gameObject.activeSelf);
		Assert.Equal("lose_bg", lose.Find("bg").GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("Time: 00:0", Game.Text("TxtLose"));
		Assert.Equal("1", lose.Find("bonus").Find("BonusBombMax").GetComponent<TextMesh>().text);
		// Replay reloads play with a living human. A second death, then Done, leads to setup.
		Game.Click("btReplay");
		Assert.Equal("play", Application.loadedLevelName);
		Assert.True(Game.Human.alive);
		Game.Do("key Space", 4.6f);
		Game.Click("btDone");
		Assert.Equal("setup", Application.loadedLevelName);
		Game.NoErrors();
	}

	[Fact]
	public void LastOneStandingWinsAndTheTimeGoesOnTheBoard()
	{
		// Three players in a 7-by-9 arena with a few crates; the fact waits for the round to end
		// by itself.
		string data = Game.Data("0", "Players: Player 1;1;1-Player 2;1;7-Player 3;5;7-null-null-null-\nBonus: \n0 0 0 0 0 0 0 0 0\n0 1 0 1 1 1 1 1 0\n0 0 0 2 0 1 0 1 0\n0 1 1 1 1 1 1 1 0\n0 1 0 1 0 2 0 1 0\n0 1 1 1 2 1 1 1 0\n0 0 0 0 0 0 0 0 0");
		string prefs = Path.Combine(data, "prefs");
		Game.Start("play", data, prefs: prefs);
		// Up to 60 one-second steps. The round's end sets the time scale to 0, which stops the
		// loop.
		for (int i = 0; i < 60 && Time.timeScale > 0; i++) Game.For(1);
		Assert.Equal("win_bg", Camera.main.transform.Find("Lose").Find("bg").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Contains("Debug.Log: Chien thang", EngineLoop.log);
		// The win stores the play time, cut to whole seconds, as map 0's first place in GameData.
		Assert.Equal("0|1st-" + (int)GameSetup.timePlay + ";2nd-0;3rd-0;4th-0;5th-0", PlayerPrefs.GetString("GameData"));
		Game.NoErrors();
	}

	[Fact]
	public void NextPlayerOptionPauseAndMusicButtons()
	{
		Game.Start("play");
		CameraFollow follow = Camera.main.GetComponent<CameraFollow>();
		// btNextPlayer and the GUI Next button each move the camera on to the next player in
		// listPlayers.
		Game.Click("btNextPlayer");
		Assert.Same(GameSetup.listPlayers[1].transform, follow.player);
		Game.ClickGui("Next");
		Assert.Same(GameSetup.listPlayers[2].transform, follow.player);
		Game.ClickGui("Pause");
		Assert.Equal(0, Time.timeScale);
		Game.ClickGui("Pause");
		Assert.Equal(1, Time.timeScale);
		Game.Click("btOptionPlay");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Camera.main.transform.Find("Option").gameObject.activeSelf);
		AudioSource music = Game.Find("AudioBG").GetComponent<AudioSource>();
		// The clip and its time are kept, so the fact can show that turning music back on resumes
		// the same clip within 0.2 s of where it stopped.
		AudioClip clip = music.clip;
		float at = music.time;
		Game.Click("btMusic");
		Assert.False(music.isPlaying);
		Game.Click("btMusic");
		Assert.True(music.isPlaying);
		Assert.Same(clip, music.clip);                            // the same clip resumes where it stopped
		Assert.InRange(music.time, at, at + 0.2f);
		Game.Click("btSound");
		Assert.False(GameSave.audioSound);
		// Queued one-shots are drained, so the empty check after Space sees only new sounds.
		EngineLoop.TakeOneShots();
		Game.Click("btBackOption");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Camera.main.transform.Find("Button").gameObject.activeSelf);
		Game.Do("key Space", 3.5f);
		Assert.Empty(EngineLoop.TakeOneShots());                 // no click, no bomb sound with sound off
		Game.NoErrors();
	}

	/// <summary>
	/// A flame prefab carrying ExplosionScript, given to each hand-built bomb as its objExplosion.
	/// </summary>
	static GameObject Flame()
	{
		GameObject flame = GameObject.Prefab("flame");
		flame.AddComponent<ExplosionScript>();
		return flame;
	}

	/// <summary>
	/// A live bomb owned by owner and added to GameSetup.listBomb, so that blasts and the AI checks
	/// see it.
	/// </summary>
	static BombScript Bomb(int row, int col, PlayerScript owner)
	{
		BombScript b = Game.Bomb(row, col, 1);
		b.alive = true;
		b.parent = owner;
		b.objExplosion = Flame();
		GameSetup.listBomb.Add(b);
		return b;
	}

	/// <summary>
	/// A 5-by-7 grid of open ground inside walls, with wall pillars at (2,2) and (2,4).
	/// </summary>
	static readonly int[][] open = {
		new[] { 0, 0, 0, 0, 0, 0, 0 },
		new[] { 0, 1, 1, 1, 1, 1, 0 },
		new[] { 0, 1, 0, 1, 0, 1, 0 },
		new[] { 0, 1, 1, 1, 1, 1, 0 },
		new[] { 0, 0, 0, 0, 0, 0, 0 } };

	static Boot Arena()
	{
		Game.Start("components");
		// Rows are cloned, so changes to GameSetup.map stay out of the shared open grid.
		GameSetup.map = open.Select(r => (int[])r.Clone()).ToArray();
		GameSetup.listBomb = new List<BombScript>();
		GameSetup.listBombExplosion = new List<ExplosionScript>();
		// The Boot is the only player in listPlayers.
		Boot ai = new GameObject("ai").AddComponent<Boot>();
		GameSetup.listPlayers = new List<PlayerScript> { ai };
		return ai;
	}

	[Fact]
	public void BlastSetsOffBombsWhoseCrossReachesIt()
	{
		Boot owner = Arena();
		BombScript first = Bomb(1, 1, owner), inRange = Bomb(1, 2, owner), behindWall = Bomb(3, 1, owner), far = Bomb(1, 5, owner);
		owner.countBomb = 4;
		behindWall.length = 3;
		// first at (1,1) reaches (1,2), so inRange goes off with it, but inRange's blast does not
		// reach far at (1,5). behindWall at (3,1) is two rows off. Two bombs went off, taking
		// owner.countBomb from 4 to 2.
		first.explosion();
		Assert.False(inRange.alive);
		Assert.True(behindWall.alive);                            // its own reach covers (1,1), the first's stops at (2,1)
		Assert.True(far.alive);
		Assert.Equal(2, owner.countBomb);

		owner = Arena();
		BombScript strong = Bomb(1, 1, owner), weak = Bomb(3, 1, owner);
		// With length 2, the blast from (1,1) covers (2,1) and (3,1).
		strong.length = 2;
		strong.explosion();
		Assert.False(weak.alive);                                 // inside the strong blast, though its own reach is 1
	}

	[Fact]
	public void AiSafetyFollowsBombLinesAndFlames()
	{
		Boot ai = Arena();
		Bomb(1, 3, ai);
		// Cells one step along the bomb's row or column are unsafe. (1,5) and (3,3), two cells
		// off, are safe.
		Assert.False(ai.checkIsSafeWithBomb(1, 2));
		Assert.False(ai.checkIsSafeWithBomb(2, 3));
		Assert.True(ai.checkIsSafeWithBomb(1, 5));
		Assert.True(ai.checkIsSafeWithBomb(3, 3));
		ExplosionScript fire = new GameObject("fire").AddComponent<ExplosionScript>();
		fire.row = 3;
		fire.col = 1;
		GameSetup.listBombExplosion.Add(fire);
		// Only the flame's own cell counts for checkIsSafeWithBombExplosion, so (3,2) next to it
		// is safe.
		Assert.False(ai.checkIsSafeWithBombExplosion(3, 1));
		Assert.True(ai.checkIsSafeWithBombExplosion(3, 2));
	}

	[Fact]
	public void AiMovesAvoidBombsUnlessItKicks()
	{
		Boot ai = Arena();
		ai.row = 1;
		ai.col = 2;
		Bomb(1, 3, ai);
		// From (1,2) the bomb at (1,3) blocks right, and the walls at (0,2) and (2,2) block the
		// rest, which leaves left.
		Assert.Equal(new[] { "left" }, ai.getMove().Select(m => m.direction));
		ai.kickBomb = true;
		// With kickBomb, the bomb's cell is a move again, listed before left.
		Assert.Equal(new[] { "right", "left" }, ai.getMove().Select(m => m.direction));
		ai.row = 3;
		ai.col = 3;
		// At (3,3) the open neighbours are (3,4), (3,2) and (2,3), listed as right, left and down.
		// (4,3) is wall, so down lowers the row index.
		Assert.Equal(new[] { "right", "left", "down" }, ai.getMove().Select(m => m.direction));
	}

	[Fact]
	public void CentreRectsOverlapWhenEdgesTouch()
	{
		Game.Start("components");
		var player = new GameObject("p").AddComponent<PlayerScript>();
		var bomb = new GameObject("b").AddComponent<BombScript>();
		var probe = new GameObject("t").AddComponent<test>();
		// The same four cases must hold for the collision2Obj of the player, the bomb and the
		// probe.
		foreach (System.Func<Rect, Rect, bool> overlap in new System.Func<Rect, Rect, bool>[] { player.collision2Obj, bomb.collision2Obj, probe.collision2Obj })
		{
			// The cases fit only if x and y are each rect's centre: (0,0,10,10) spans -5 to 5, so
			// a rect at 10 touches at 5 and counts, (3,-4,2,2) lies inside, and a shift of 10.5
			// leaves a 0.5 gap.
			Assert.True(overlap(new Rect(0, 0, 10, 10), new Rect(10, 0, 10, 10)));
			Assert.True(overlap(new Rect(0, 0, 10, 10), new Rect(3, -4, 2, 2)));
			Assert.False(overlap(new Rect(0, 0, 10, 10), new Rect(0, 10.5f, 10, 10)));
			Assert.False(overlap(new Rect(0, 0, 10, 10), new Rect(-10.5f, 0, 10, 10)));
		}
	}
}
