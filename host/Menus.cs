// Host: the main menu, the setup scene and the high-score prefab, as their scene files would hold them.
using System.Linq;
using System.Text;
using UnityEngine;

public static partial class Host
{
	static void MainScene()
	{
		GameObject cam = MainCamera(360);
		Spr(Obj("background"), "main_bg", -10);
		// Play, option and credits are 240 by 90 buttons stacked 110 apart. Option and credits
		// both set orderClickChange to 1.
		Btn("btPlayMain", null, 0, 60, 0, -1, 240, 90);
		Btn("btOptionMain", null, 0, -50, 0, 1, 240, 90);
		Btn("btCredits", null, 0, -160, 0, 1, 240, 90);
		// The web and more-games buttons are built at (0, 0) and carry marginTopLeft and
		// marginTopRight components.
		Btn("btVisitWeb", null, 0, 0, 0, -1, 120, 60).gameObject.AddComponent<marginTopLeft>();
		ButtonClick more = Btn("btMoreGame", null, 0, 0, 0, -1, 120, 60);
		more.gameObject.AddComponent<more>();
		more.gameObject.AddComponent<marginTopRight>();
		// The ad at z -1 draws at order 5. Its close button is a child 90 right and 60 up, with a
		// 40 by 40 collider and order 6 so it draws above the ad.
		GameObject ad = Obj("www", null, 400, -200, -1);
		Spr(ad, "www", 5);
		GameObject close = Obj("close_ads", ad.transform, 90, 60);
		Spr(close, "close_ads", 6);
		close.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
		close.AddComponent<close_ads>();

		OptionPanel(cam, "btBackOptionMain");
		// The Credits panel hangs under the camera like Option and also starts inactive. Its back
		// button uses order 1 and change 0, the same as Option's.
		Transform credits = Obj("Credits", cam.transform, 0, 0, 5).transform;
		Spr(Obj("bgCredits", credits), "credits_bg", 5);
		Btn("btBackCredits", credits, 0, -150, 1, 0);
		credits.gameObject.SetActive(false);
		Sounds();
	}

	static void SetupScene()
	{
		MainCamera(360);
		Obj("SetUp").AddComponent<SetUpScript>();
		// The map picker starts with no sprites at index 0. The enemies picker holds enemies_1 to
		// enemies_5 and starts at index 2, which is enemies_3.
		Picker("MapMini", 120, new Sprite[0], 0);
		Picker("enemies_quantity", -120, Enumerable.Range(1, 5).Select(i => new Sprite("enemies_" + i)).ToArray(), 2);
		Btn("btPlaySetting", null, 200, -260, 0, -1, 200, 80);
		Btn("btBackMain", null, -200, -260, 0, -1, 200, 80);
		Sounds();
	}

	/// <summary>A picture that steps through its sprites, with btNext and btPrivew beside it.</summary>
	static void Picker(string name, float y, Sprite[] sprites, int index)
	{
		// The picture is scaled by 100. Next and previous sit 250 to either side on the same y,
		// and both point at the same TargetButton.
		GameObject go = Obj(name, null, 0, y);
		go.transform.localScale = new Vector3(100, 100, 1);
		go.AddComponent<SpriteRenderer>();
		TargetButton target = go.AddComponent<TargetButton>();
		target.arrSprite = sprites;
		target.index = index;
		Btn<ButtonNextBack>("btNext", null, 250, y, 0, -1, 80, 80).target = target;
		Btn<ButtonNextBack>("btPrivew", null, -250, y, 0, -1, 80, 80).target = target;
	}

	static void PrintSetup(StringBuilder sb)
	{
		// A picker whose renderer has no sprite fails the "is Sprite" test and is not listed.
		foreach (GameObject go in EngineLoop.Objects)
			if (go.GetComponent<TargetButton>() is TargetButton t && go.GetComponent<SpriteRenderer>().sprite is Sprite s)
				sb.AppendLine("picker " + go.name + ": index " + t.index + ", showing " + s.name);
	}

	/// <summary>Prefabs/HighScore/HighScore: the board, its rows' prefab and its three buttons.</summary>
	static GameObject HighScorePrefab()
	{
		// Start builds this board once per run and registers it under
		// "Prefabs/HighScore/HighScore". Each row prefab shows stt and time texts 100 to either
		// side of centre.
		GameObject board = Prefab("HighScore");
		Spr(Obj("BG_HighScore", board.transform), "BG_HighScore", 20);
		GameObject row = Prefab("ScoreItem");
		ScoreItem item = row.AddComponent<ScoreItem>();
		item.stt_ = Text(Obj("stt", row.transform, -100, 0));
		item.time_ = Text(Obj("time", row.transform, 100, 0));
		board.AddComponent<HighScore>().objHighScore = row;
		Btn("btNextHighScore", board.transform, 300, 0);
		Btn("btPreviewHighScore", board.transform, -300, 0);
		Btn("btBackHighScore", board.transform, 0, -300);
		return board;
	}
}
