// Host: one example scene for the components a scene designer attaches and no game scene holds.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Host
{
	/// <summary>
	/// Builds one scene for components that no game scene holds. Its camera size of 5 means
	/// positions here are small world units, unlike the 360 to 400 of the game scenes.
	/// </summary>
	static void ComponentsScene()
	{
		GameObject cam = MainCamera(5);
		GameObject label = Obj("label", null, 0, 2);
		Text(label, "drag me");
		// The 2 by 1 collider gives lb_drag's object a mouse area. The camera's
		// MainCameraController is then aimed at this label, with minXAndY set to (-9, -5).
		label.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		label.AddComponent<lb_drag>();
		MainCameraController follow = cam.AddComponent<MainCameraController>();
		follow.player = label;
		follow.minXAndY = new Vector2(-9, -5);

		// The player the stick and the bomb button drive: not in a match, so no bomb is on the board.
		GameObject player = Obj("player", null, 0, -3);
		PlayerScript ps = player.AddComponent<PlayerScript>();
		// GameSetup.listBomb is static and no GameSetup exists in this scene, so it is set to a
		// new empty list. This also drops any list left by an earlier play scene in the same
		// process, which Start does not reset.
		GameSetup.listBomb = new List<BombScript>();
		GameObject stick = Obj("stick", null, -5, -1);
		// Makes four child sprites, stick_bg, stick_roundel, stick_move and stick_anolog.
		// PrintComponents reads the "anolog" child's position as the knob.
		foreach (string part in new[] { "bg", "roundel", "move", "anolog" }) Spr(Obj(part, stick.transform), "stick_" + part);
		stick.AddComponent<CircleCollider2D>();
		stick.AddComponent<JoystickController>().player = ps;
		GameObject bomb = Obj("bomb button", null, 5, -1);
		Spr(bomb, "bomb_button");
		bomb.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		bomb.AddComponent<BombingController>().player = ps;

		Obj("touch area", null, 0, -0.5f).AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
		GameObject joy = Obj("JoyJoy");
		joy.AddComponent<GUIText>().text = "touch the area";
		joy.AddComponent<JoyJoy>();

		GameObject elsa = Obj("elsa", null, 3, 1);
		elsa.AddComponent<Animator>();
		elsa.AddComponent<Rigidbody2D>();
		elsa.AddComponent<BoxCollider2D>();
		elsa.AddComponent<nv_temp>();
		// The spider, tagged "16_spider", sits 0.5 above elsa at (3, 1). Its collider is a
		// trigger.
		GameObject spider = Obj("16_spider", null, 3, 1.5f, 0, "16_spider");
		spider.AddComponent<Animator>();
		BoxCollider2D web = spider.AddComponent<BoxCollider2D>();
		web.isTrigger = true;

		Obj("MoveJoinStick").AddComponent<MoveJoinStick>();
		string[] directions = { "LEFT", "UP", "RIGHT", "DOWN" };
		// Four buttons spaced 1.2 apart give x = -0.4, 0.8, 2.0 and 3.2. Each index is cast to
		// DirecButton, so the enum must run LEFT, UP, RIGHT, DOWN like the array.
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Obj("btn" + directions[i], null, -0.4f + i * 1.2f, -2);
			Spr(b, "btn" + directions[i]);
			b.AddComponent<BoxCollider2D>();
			b.AddComponent<BottomBtnDirec>().btnDirec = (DirecButton)i;
		}

		GameObject text = Obj("layered text", null, -3, 3);
		Text(text, "sorted text");
		// PrintComponents reads back the MeshRenderer's sorting layer and order, showing what
		// MeshTextLayer applied from "UI" and 5.
		MeshTextLayer layer = text.AddComponent<MeshTextLayer>();
		layer.layer = "UI";
		layer.order = 5;
	}

	static void PrintComponents(StringBuilder sb)
	{
		// Get returns the first object with the name, or null. The lines below dereference it, so
		// the names must match those ComponentsScene builds.
		GameObject Get(string name) { return EngineLoop.Objects.FirstOrDefault(g => g.name == name); }
		PlayerScript ps = Get("player").GetComponent<PlayerScript>();
		sb.AppendLine("player move: " + ps.move + "; stick knob at " + P(Get("stick").transform.Find("anolog").position) + "; bomb button alpha " + Get("bomb button").GetComponent<SpriteRenderer>().color.a.ToString("0.0"));
		sb.AppendLine("label at " + P(Get("label").transform.position));
		GameObject spider = Get("16_spider"), elsa = Get("elsa");
		sb.AppendLine("spider at (" + spider.transform.position.x.ToString("0.0") + ", " + spider.transform.position.y.ToString("0.0") + ") animation " + spider.GetComponent<Animator>().state
			+ "; elsa at (" + elsa.transform.position.x.ToString("0.0") + ", " + elsa.transform.position.y.ToString("0.0") + ") gravity " + elsa.GetComponent<Rigidbody2D>().gravityScale);
		// inst is the instance MoveJoinStick stores in its Awake.
		MoveJoinStick keys = MoveJoinStick.inst;
		sb.AppendLine("MoveJoinStick keys: left " + keys.key_left + ", up " + keys.key_up + ", right " + keys.key_right + ", down " + keys.key_down);
		MeshRenderer mr = Get("layered text").GetComponent<MeshRenderer>();
		sb.AppendLine("layered text: sorting layer " + mr.sortingLayerName + ", order " + mr.sortingOrder);
	}
}
