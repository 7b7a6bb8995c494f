// Stand-in for the Unity engine (Unity 3/4): assets (textures, text assets, audio clips, materials)
// and the built-in components that only keep their state (renderers, audio, particles, lights,
// GUIText/GUITexture, colliders), plus Camera with its screen-to-world math.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>
		/// Unlike Unity, where the size comes from the image, every texture here is 128 by 128
		/// unless set.
		/// </summary>
		public int width = 128, height = 128;
		public TextureWrapMode wrapMode;
	}
	public class Texture2D : Texture { }
	public enum TextureWrapMode { Repeat, Clamp }
	public class TextAsset : Object { public string text { get; internal set; } }
	public class AudioClip : Object { public bool isReadyToPlay { get { return true; } } }
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity gives null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Font : Object { public Material material = new Material(); }
	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Shader shader;
		internal System.Collections.Generic.Dictionary<string, object> properties = new System.Collections.Generic.Dictionary<string, object>();
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; else properties[propertyName] = texture; }
		public void SetColor(string propertyName, Color color) { if (propertyName == "_Color") this.color = color; else properties[propertyName] = color; }
	}

	// Resources.Load reads TextAssets from plain files under the resources root; other assets are blank placeholders.
	public static class Resources
	{
		/// <summary>Host: the folder holding the game's Resources.</summary>
		public static string root = "Resources";
		static string file(string path)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? ""), stem = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).OrderBy(f => f).FirstOrDefault(f => Path.GetFileName(f) == stem || Path.GetFileNameWithoutExtension(f) == stem);
		}
		static TextAsset text(string file) { return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) }; }
		public static Object Load(string path)
		{
			string f = file(path);
			if (f != null) return text(f);
			// a folder of text assets without that name: nothing; anything else is art, which is not shipped
			if (Directory.Exists(Path.Combine(root, Path.GetDirectoryName(path) ?? "")) && Path.GetDirectoryName(path) != "") return null;
			// Unity gives null for a missing asset; this stub gives a blank Texture2D named after
			// the path.
			return new Texture2D { name = Path.GetFileName(path) };
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset)) { string f = file(path); return f == null ? null : text(f); }
			var o = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Texture) ? typeof(Texture2D) : systemTypeInstance);
			o.name = Path.GetFileName(path);
			return o;
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(root, path);
			if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(text).ToArray();
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		[NonSerialized] bool own;
		// Like Unity, the first access gives this renderer its own copy of a shared material.
		public Material material
		{
			get {
				if (_material == null) { _material = new Material(); own = true; }
				if (!own) { var m = (Material)Object.Instantiate(_material); m.name = _material.name; _material = m; own = true; }
				return _material;
			}
			set { _material = value; own = true; }
		}
	}
	public class ParticleRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		internal float simulated;
		public void Simulate(float deltaTime) { simulated += deltaTime; }
	}
	public class Collider : Component { public bool enabled = true; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		internal AudioClip lastOneShot;
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
		/// does not loop ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}
	public class AudioListener : Behaviour { }

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = new Color(1, 1, 1);
	}

	public class TextMesh : Component { public string text = ""; }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
		public Font font;
		// Placed at the transform's viewport position, its size estimated from the text (10 x 20 pixels a character).
		public Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			float w = lines.Max(l => l.Length) * 10, h = lines.Length * 20;
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height - h, w, h);
		}
	}
	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Texture texture;
	}
	public class GUILayer : Behaviour { }

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		internal float fieldOfView = 60;

		public static Camera main
		{
			get {
				var cams = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
				// Unity picks an enabled camera tagged MainCamera and gives null if there is none;
				// this stub matches by name, then falls back to any enabled camera.
				return cams.FirstOrDefault(c => c.name == "Main Camera" || c.name == "MainCamera") ?? cams.FirstOrDefault();
			}
		}
		public static Camera mainCamera { get { return main; } }

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		// A perspective camera: a screen point at distance z in front of it.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			float halfH = position.z * (float)Math.Tan(fieldOfView * Math.PI / 360), halfW = halfH * Screen.width / Screen.height;
			return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * halfW, (v.y * 2 - 1) * halfH, position.z);
		}
	}
}
