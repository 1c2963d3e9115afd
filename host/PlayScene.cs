// Host: the play scene and its prefabs, as the scene file would hold them.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Host
{
	/// <summary>
	/// Each name becomes an Animator state filled with 12 frames, boom_NAME_0 to boom_NAME_11.
	/// </summary>
	static readonly string[] flameStates = { "center", "midle_horizontal", "midle_vertical", "end_left", "end_right", "end_up", "end_down" };

	/// <summary>
	/// The camera carries CameraFollow, GameSetup and ButtonGUI. Every prefab GameSetup uses is
	/// built here and handed to it.
	/// </summary>
	static void PlayScene()
	{
		GameObject cam = MainCamera(400);
		cam.AddComponent<CameraFollow>();
		GameSetup setup = cam.AddComponent<GameSetup>();
		cam.AddComponent<ButtonGUI>();
		setup.layerWall = Obj("layerWall");
		// Grass has two sprite variants and the wall has one. The three border pieces are plain
		// sprites.
		setup.objGrass = Tile("grass", "grass_0", "grass_1");
		setup.objWall = Tile("wall", "wall_0");
		setup.objBoderVertical = Plain("border_vertical");
		setup.objBoderHorizontal = Plain("border_horizontal");
		setup.objBoderButtom = Plain("border_bottom");
		setup.objWood = Crate();
		setup.objPlayer = PlayerPrefab();
		// Index 0 holds Player1Animation and index 5 holds Player6Animation. Each is tagged
		// AnimationPlayer, sits 10 above its origin and shows player1 to player6.
		setup.animatorPlayer = Enumerable.Range(1, 6).Select(i =>
		{
			GameObject anim = Prefab("Player" + i + "Animation", "AnimationPlayer");
			anim.transform.localPosition = new Vector3(0, 10, 0);
			anim.AddComponent<Animator>();
			Spr(anim, "player" + i);
			return anim;
		}).ToArray();

		// The button layer: HUD counters, next player and option, pinned to the screen edges by BonusTop.
		Transform button = Obj("Button", cam.transform, 0, 0, 5).transform;
		BonusTop top = button.gameObject.AddComponent<BonusTop>();
		top.topAlign = true;
		top.marginTop = 80;
		// The six counters sit 130 apart from -350, at camera-relative x = -350, -220, -90, 40,
		// 170 and 300.
		Transform hud = Obj("bonus", button, -350, 0).transform;
		string[] counters = { "BonusBombMax", "BonusBombStrong", "BonusSpeed", "BonusArmor", "BonusKickBomb", "BonusBombArlam" };
		for (int i = 0; i < counters.Length; i++) Counter(counters[i], hud, i * 130);
		// The next-player holder is pinned 100 from the left edge and the option holder 100 from
		// the right. Both have top margin 0, while the parent layer uses 80.
		GameObject next = Obj("ButtonNextPlayer", button);
		next.AddComponent<BonusTop>().leftAlign = true;
		next.GetComponent<BonusTop>().marginLeft = 100;
		next.GetComponent<BonusTop>().marginTop = 0;
		Btn("btNextPlayer", next.transform, 0, 0);
		GameObject option = Obj("ButtonOption", button);
		option.AddComponent<BonusTop>().rightAlign = true;
		option.GetComponent<BonusTop>().marginRight = 100;
		option.GetComponent<BonusTop>().marginTop = 0;
		Btn("btOptionPlay", option.transform, 0, 0, 0, 1);

		// The result panel, shown by PlayerScript.WIN.
		Transform lose = Obj("Lose", cam.transform, 0, 0, 4).transform;
		// This "bg" is what ScreenPrint reports as the background of Lose once the panel is shown.
		Spr(Obj("bg", lose), "lose_bg", 5);
		Transform loseBonus = Obj("bonus", lose, -100, 40).transform;
		// The result panel repeats only the first three counters, bomb max, bomb strength and
		// speed, 100 apart.
		for (int i = 0; i < 3; i++) Counter(counters[i], loseBonus, i * 100);
		GameObject txtLose = Obj("TxtLose", lose, 0, -40);
		Text(txtLose);
		txtLose.AddComponent<TxtLose>();
		Btn("btReplay", lose, -80, -150);
		Btn("btDone", lose, 80, -150);
		lose.gameObject.SetActive(false);

		// OptionPanel returns the hidden panel, so a play-only back button is added to it at order
		// 1 and change 0.
		Btn("btBackPlay", OptionPanel(cam, "btBackOption"), 0, -120, 1, 0);

		GameObject click = Obj("Click Window");
		click.AddComponent<GUITexture>();
		// ClickWindow gets its own joystick prefab, separate from the one each player receives.
		click.AddComponent<ClickWindow>().objJoystickPrefab = JoystickPrefab();
		Sounds();
	}

	/// <summary>
	/// The icon sits 40 left of the counter, and AmountBonus.txt is a TextMesh on the counter
	/// object itself.
	/// </summary>
	static void Counter(string name, Transform parent, float x)
	{
		GameObject counter = Obj(name, parent, x, 0);
		Spr(Obj("icon", counter.transform, -40, 0), name, 10);
		counter.AddComponent<AmountBonus>().txt = Text(counter);
	}

	static GameObject Plain(string name)
	{
		GameObject go = Prefab(name);
		Spr(go, name);
		return go;
	}

	static GameObject Tile(string name, params string[] sprites)
	{
		GameObject go = Plain(name);
		// WallScript receives one Sprite per name passed, in the given order.
		go.AddComponent<WallScript>().sprites = sprites.Select(s => new Sprite(s)).ToArray();
		return go;
	}

	/// <summary>
	/// The crate has a 60 by 60 collider, three sprites, a debris prefab and a bonus prefab. The
	/// bonus is tagged "Bonus" with a 40 by 40 trigger and has six sprites in the order speed,
	/// strong, count, armor, alarm, kick.
	/// </summary>
	static GameObject Crate()
	{
		GameObject wood = Plain("wood");
		wood.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
		WoodScript ws = wood.AddComponent<WoodScript>();
		ws.sprites = new[] { new Sprite("wood_1"), new Sprite("wood_2"), new Sprite("wood_3") };
		ws.objWoodExplosion = Plain("wood_debris");
		ws.objWoodExplosion.AddComponent<WoodExplosionScript>();
		ws.objBonus = Prefab("bonus", "Bonus");
		BoxCollider2D area = ws.objBonus.AddComponent<BoxCollider2D>();
		area.size = new Vector2(40, 40);
		area.isTrigger = true;
		ws.objBonus.AddComponent<BonusScrpit>().spriteBonus = new[] { "speed", "strong", "count", "armor", "alarm", "kick" }.Select(s => new Sprite("bonus_" + s)).ToArray();
		Spr(Obj("icon", ws.objBonus.transform), "bonus");
		return wood;
	}

	static GameObject PlayerPrefab()
	{
		// The player is tagged "Player" and has a 40 by 40 collider and zero gravity. Its children
		// are the name text at 45, armor, the huong arrow at 35 that PrintBoard reports, and the
		// muiten marker at 60.
		GameObject player = Prefab("player", "Player");
		player.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
		player.AddComponent<Rigidbody2D>().gravityScale = 0;
		PlayerScript ps = player.AddComponent<PlayerScript>();
		Text(Obj("name", player.transform, 0, 45));
		Spr(Obj("armor", player.transform), "armor", 3);
		Spr(Obj("huong", player.transform, 0, 35), "arrow", 3);
		Spr(Obj("muiten", player.transform, 0, 60), "marker", 3);
		GameObject anim = Obj("Player1Animation", player.transform, 0, 10, 0, "AnimationPlayer");
		anim.AddComponent<Animator>();
		Spr(anim, "player1");
		ps.winBG = new Sprite("win_bg");
		ps.closeBG = new Sprite("lose_bg");

		GameObject bomb = Plain("bomb");
		// Every bomb made from this prefab starts with TimeExplosion 3.
		bomb.AddComponent<BombScript>().TimeExplosion = 3;
		ps.objBomb = bomb;

		GameObject flame = Prefab("explosion", "Explosion");
		Spr(flame, "boom");
		flame.AddComponent<ExplosionScript>();
		Animator animator = flame.AddComponent<Animator>();
		foreach (string state in flameStates)
			animator.states[state] = Enumerable.Range(0, 12).Select(i => new Sprite("boom_" + state + "_" + i)).ToArray();
		// The flame's 50 by 50 trigger collider is its hit area.
		BoxCollider2D fire = flame.AddComponent<BoxCollider2D>();
		fire.size = new Vector2(50, 50);
		fire.isTrigger = true;
		ps.objExplosion = flame;

		ps.objJoystickPrefab = JoystickPrefab();
		ps.objBtBombingPrefab = Prefab("bomb button");
		ps.objBtBombingPrefab.AddComponent<GUITexture>();
		ps.objBtBombingPrefab.AddComponent<Joystick>();
		return player;
	}

	/// <summary>The touch stick ClickWindow makes: a GUITexture with CustomJoystick and its knob.</summary>
	static GameObject JoystickPrefab()
	{
		// The stick is 194 pixels square and its knob 80. CustomJoystick divides a touch offset by
		// half the inset, 97 pixels, so a touch 97 pixels right of centre reads 1.
		GameObject stick = Prefab("joystick");
		stick.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 194, 194);
		stick.AddComponent<CustomJoystick>();
		GameObject knob = Obj("knob", stick.transform);
		knob.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 80, 80);
		knob.AddComponent<JoystickAnalog>();
		return stick;
	}

	static void PrintBoard(StringBuilder sb)
	{
		int[][] map = GameSetup.map;
		if (map == null) return;
		// Map value 0 prints '#' and 1 prints '.'; any other value prints '+'. With no map yet,
		// nothing is printed.
		var grid = map.Select(r => r.Select(v => v == 0 ? '#' : v == 1 ? '.' : '+').ToArray()).ToArray();
		// Mark ignores cells outside the grid instead of throwing.
		void Mark(int r, int c, char ch) { if (r >= 0 && r < grid.Length && c >= 0 && c < grid[r].Length) grid[r][c] = ch; }
		const string pickups = "SCKRAF";
		foreach (GameObject go in EngineLoop.Objects)
			if (go.GetComponent<BonusScrpit>() is BonusScrpit b) { int[] rc = GameSetup.getRowColByObj(go); Mark(rc[0], rc[1], b.idBonus >= 3 && b.idBonus <= 8 ? pickups[b.idBonus - 3] : '?'); }
		foreach (BombScript bomb in GameSetup.listBomb.Where(x => x != null)) { int[] rc = GameSetup.getRowColByObj(bomb.gameObject); Mark(rc[0], rc[1], 'o'); }
		foreach (ExplosionScript f in GameSetup.listBombExplosion.Where(x => x != null)) Mark(f.row, f.col, '*');
		var players = EngineLoop.Objects.Select(g => g.GetComponent<PlayerScript>()).Where(p => p != null).ToList();
		foreach (PlayerScript p in players)
		{
			int[] rc = GameSetup.getRowColByObj(p.gameObject);
			Mark(rc[0], rc[1], Symbol(p));
		}
		sb.AppendLine("board (top row first; # wall, + crate, . grass, o bomb, * flame, pickups S strength C bomb count K kick R remote A armour F speed; @ you, 1-5 AI):");
		// The column header prints i % 10, so column 12 shows '2'. It takes its width from row 0.
		sb.AppendLine("      " + new string(Enumerable.Range(0, grid[0].Length).Select(i => (char)('0' + i % 10)).ToArray()));
		for (int r = grid.Length - 1; r >= 0; r--) sb.AppendLine("  " + r.ToString().PadLeft(2) + "  " + new string(grid[r]));
		foreach (PlayerScript p in players)
		{
			int[] rc = GameSetup.getRowColByObj(p.gameObject);
			string state = p.animator == null ? "" : p.animator.state;
			sb.Append("  " + Symbol(p) + " " + p.name + (p is Boot ? " (AI)" : " (you)") + ": row " + rc[0] + " col " + rc[1] + " at " + P(p.transform.localPosition) + ", " + (p.alive ? "alive" : "dead") + ", animation " + state);
			sb.Append(", bombs " + p.countBomb + "/" + p.maxBomb + ", strength " + p.bombStrong + ", speed " + p.speed.ToString("0"));
			if (p.isArmor) sb.Append(", armour");
			if (p.kickBomb) sb.Append(", kick");
			if (p.bombArlam) sb.Append(", remote bomb");
			Transform arrow = p.transform.Find("huong");
			if (arrow != null && arrow.gameObject.activeSelf)
				sb.Append(", arrow at " + P(arrow.localPosition) + " turned " + arrow.eulerAngles.z.ToString("0") + " deg, alpha " + arrow.GetComponent<SpriteRenderer>().color.a.ToString("0.0"));
			sb.AppendLine();
		}
	}

	/// <summary>
	/// The human player prints '@'. A Boot prints its index in GameSetup.namePlayer when that is 1
	/// to 9, and 'x' for index 0, a missing name (-1) or 10 and above.
	/// </summary>
	static char Symbol(PlayerScript p)
	{
		if (!(p is Boot)) return '@';
		int i = System.Array.IndexOf(GameSetup.namePlayer, p.name);
		return i > 0 && i < 10 ? (char)('0' + i) : 'x';
	}
}
