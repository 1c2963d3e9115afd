// Engine stand-in (Unity 4 API): built-in components and assets. No renderer, no audio output, no gravity:
// renderers, sprites, texts and sounds keep their state for the host's screen print. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = Color.white;

		/// <summary>The pixel inset, shifted by the object's viewport position.</summary>
		public Rect screenRect
		{
			get { Vector3 p = transform.position; return new Rect(pixelInset.x + p.x * Screen.width, pixelInset.y + p.y * Screen.height, pixelInset.width, pixelInset.height); }
		}
		public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(screenPosition); }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		/// <summary>
		/// The depth argument is not kept here, while Unity uses it as the depth buffer's bit
		/// count.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		/// <summary>
		/// The format and mipmap arguments are ignored here, while Unity uses them to choose the
		/// pixel layout and whether mipmaps are built.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Reads the active render target; nothing is drawn here, so the frame is blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (x + destX < width && y + destY < height) pixels[(y + destY) * width + x + destX] = Color.black;
		}

		/// <summary>A real 8-bit RGB PNG of the pixels.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						// Alpha is dropped here even for a texture with an alpha channel, which
						// Unity's encoder writes into the PNG.
						z.WriteByte((byte)(Mathf.Clamp01(c.r) * 255)); z.WriteByte((byte)(Mathf.Clamp01(c.g) * 255)); z.WriteByte((byte)(Mathf.Clamp01(c.b) * 255));
					}
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Only the size is read: nothing draws the pixels.</summary>
		internal static Texture2D FromPng(byte[] data, string name)
		{
			int w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			int h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return new Texture2D(w, h) { name = name };
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[4];
			BigEndian(head, 0, data.Length);
			s.Write(head);
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(head, 0, (int)~crc);
			s.Write(head);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Sprite(string name, Texture2D texture) { this.name = name; this.texture = texture; }
		/// <summary>A blank sprite of the given size, for the host's scenes.</summary>
		public Sprite(string name, int width = 70, int height = 70) : this(name, new Texture2D(width, height) { name = name }) { }
		public Rect textureRect { get { return new Rect(0, 0, texture.width, texture.height); } }
		public Rect rect { get { return textureRect; } }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Keeps clip, time, loop and playing state; time runs while playing and reads 0 while not.
	/// A time set while stopped takes effect at the next Play; Stop goes back to the start.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float position, start;
		public float time { get { return isPlaying ? position : 0; } set { if (isPlaying) position = value; else start = value; } }
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { position = start; start = 0; isPlaying = true; }
		public void Stop() { isPlaying = false; start = 0; }
		/// <summary>
		/// Nothing is heard here: the clip's name, or "(none)" for null, is added to a list,
		/// whereas Unity plays the clip once through this source.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { EngineLoop.oneShots.Add(oneShot == null ? "(none)" : oneShot.name); }

		internal void Advance(float dt)
		{
			if (!isPlaying || !enabled) return;
			position += dt;
			if (clip != null && clip.length > 0 && position >= clip.length)
			{
				if (loop) position -= clip.length;
				else { position = 0; isPlaying = false; }
			}
		}
	}

	/// <summary>Play records the state; states the host gave frames play them at frameRate x speed, setting the sprite.</summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, Sprite[]> states = new Dictionary<string, Sprite[]>();
		public float frameRate = 24;
		public float speed = 1;
		public string state { get; private set; }
		float t;

		public void Play(string stateName)
		{
			if (stateName == state) return;
			state = stateName;
			t = 0;
			Show(0);
		}

		void Show(int frame)
		{
			Sprite[] frames;
			SpriteRenderer r = GetComponent<SpriteRenderer>();
			if (r != null && state != null && states.TryGetValue(state, out frames) && frames.Length > 0) r.sprite = frames[Math.Min(frame, frames.Length - 1)];
		}

		internal void Advance()
		{
			if (!enabled || state == null) return;
			t += Time.deltaTime * speed;
			Show((int)(t * frameRate));
		}
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		protected Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
		/// <summary>Half extents of the world-space box (for a circle, its radius on both axes).</summary>
		public abstract Vector2 Extents { get; }
		public Rect worldRect { get { Vector2 c = Center, e = Extents; return new Rect(c.x - e.x, c.y - e.y, e.x * 2, e.y * 2); } }

		public bool OverlapPoint(Vector2 p)
		{
			Vector2 d = p - Center, e = Extents;
			if (this is CircleCollider2D) return d.magnitude <= e.x;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y;
		}

		internal bool Overlaps(Collider2D o)
		{
			Vector2 d = o.Center - Center, e = Extents, f = o.Extents;
			if (this is CircleCollider2D && o is CircleCollider2D) return d.magnitude < e.x + f.x;
			if (this is CircleCollider2D || o is CircleCollider2D)
			{
				Vector2 box = this is CircleCollider2D ? f : e;
				float r = this is CircleCollider2D ? e.x : f.x;
				float dx = Math.Max(Math.Abs(d.x) - box.x, 0), dy = Math.Max(Math.Abs(d.y) - box.y, 0);
				return dx * dx + dy * dy < r * r;
			}
			return Math.Abs(d.x) < e.x + f.x && Math.Abs(d.y) < e.y + f.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override Vector2 Extents { get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); } }
	}

	public static class Physics
	{
		/// <summary>True when the ray's point lies in a collider.</summary>
		public static bool Raycast(Ray ray)
		{
			// Unlike Unity, whose Physics.Raycast casts along the ray's direction against 3D
			// colliders only, this tests just the ray's origin against the enabled 2D colliders of
			// the listed objects.
			foreach (GameObject go in EngineLoop.Objects)
				foreach (Collider2D c in go.components.FindAll(c => c is Collider2D))
					if (c.enabled && c.OverlapPoint(ray.origin)) return true;
			return false;
		}
	}

	/// <summary>Orthographic: orthographicSize is half the view height in world units; viewport (0,0) is bottom-left.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public RenderTexture targetTexture;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineLoop.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get { var l = new List<Camera>(); foreach (GameObject go in EngineLoop.Objects) { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) l.Add(c); } return l.ToArray(); }
		}

		public float aspect { get { return Screen.width / (float)Screen.height; } }
		float ViewW { get { return orthographicSize * 2 * aspect; } }
		float ViewH { get { return orthographicSize * 2; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * ViewW, p.y + (v.y - 0.5f) * ViewH, p.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / ViewW + 0.5f) * Screen.width, ((w.y - p.y) / ViewH + 0.5f) * Screen.height, w.z - p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), new Vector3(0, 0, 1)); }
		/// <summary>
		/// Render does nothing here, while Unity renders the camera's view, into targetTexture when
		/// one is set.
		/// </summary>
		public void Render() { }
	}
}
