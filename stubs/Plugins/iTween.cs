// Stand-in for the iTween tweening plug-in: only the calls the game makes (FadeTo, MoveTo, MoveBy, Hash),
// doing real tweens over game time. Written from the game's calls; not the plug-in's code.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool fade;
	float fromAlpha, toAlpha;
	Vector3 from, to;
	float duration, elapsed;

	/// <summary>Keys and values in turn, e.g. Hash("alpha", 0.5f, "time", 0).</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }

	/// <summary>Fades the alpha of the sprite, text and GUITexture colours of the target and its children.</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = Convert.ToSingle(args["alpha"]);
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		Launch(target, true, time, t => { t.fromAlpha = Alpha(target); t.toAlpha = alpha; });
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, false, time, t => { t.from = target.transform.position; t.to = position; });
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, false, time, t => { t.from = target.transform.position; t.to = target.transform.position + amount; });
	}

	/// <summary>A new tween of one kind replaces the running one on that target; time 0 applies at once.</summary>
	static void Launch(GameObject target, bool fade, float time, Action<iTween> setup)
	{
		if (target == null) return;
		iTween running;
		while ((running = Find(target, fade)) != null) { running.enabled = false; Destroy(running); }
		iTween tween = target.AddComponent<iTween>();
		tween.fade = fade;
		tween.duration = time;
		setup(tween);
		if (time <= 0) { tween.Apply(1); tween.enabled = false; Destroy(tween); }
	}

	static iTween Find(GameObject target, bool fade)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			if (t.enabled && t.fade == fade) return t;
		return null;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		Apply(k);
		if (k >= 1) { enabled = false; Destroy(this); }
	}

	void Apply(float k)
	{
		if (fade) SetAlpha(transform, fromAlpha + (toAlpha - fromAlpha) * k);
		else transform.position = from + (to - from) * k;
	}

	static float Alpha(GameObject go)
	{
		var s = go.GetComponent<SpriteRenderer>();
		if (s != null) return s.color.a;
		var m = go.GetComponent<TextMesh>();
		if (m != null) return m.color.a;
		var g = go.GetComponent<GUITexture>();
		if (g != null) return g.color.a;
		foreach (Transform child in go.transform) return Alpha(child.gameObject);
		return 1;
	}

	static void SetAlpha(Transform t, float a)
	{
		var s = t.GetComponent<SpriteRenderer>();
		if (s != null) s.color = new Color(s.color.r, s.color.g, s.color.b, a);
		var m = t.GetComponent<TextMesh>();
		if (m != null) m.color = new Color(m.color.r, m.color.g, m.color.b, a);
		var g = t.GetComponent<GUITexture>();
		if (g != null) g.color = new Color(g.color.r, g.color.g, g.color.b, a);
		var x = t.GetComponent<GUIText>();
		if (x != null) x.color = new Color(x.color.r, x.color.g, x.color.b, a);
		foreach (Transform child in t) SetAlpha(child, a);
	}
}
