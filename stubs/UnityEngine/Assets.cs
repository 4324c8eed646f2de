// Stand-in for the Unity engine's assets and engine components: textures, sounds, clips, materials, meshes,
// renderers, cameras, colliders, GUI textures and texts, Resources. Nothing is drawn; state is kept for the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum WrapMode { Once = 1, Loop = 2, Default = 0 }
	public enum CollisionFlags { None = 0 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Color[] pixels;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Blank placeholder art is opaque white.</summary>
		public Color GetPixel(int x, int y)
		{
			if (pixels == null || width <= 0 || height <= 0) return Color.white;
			x = Math.Max(0, Math.Min(width - 1, x));
			// Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps
			// or repeats them by the texture's wrap mode, which defaults to repeat.
			y = Math.Max(0, Math.Min(height - 1, y));
			return pixels[y * width + x];
		}

		/// <summary>A texture of an image file's size, read from its PNG or JPEG header.</summary>
		internal static Texture2D FromBytes(string name, byte[] data)
		{
			int w = 1, h = 1;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length; )
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + ((data[i + 2] << 8) | data[i + 3]);
				}
			}
			return new Texture2D(w, h) { name = name };
		}
	}

	public class RenderTexture : Texture
	{
		internal Texture source;
		internal Material material;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class MovieTexture : Texture
	{
		float _time = -1;
		public float duration = 1;
		public bool loop { get; set; }
		public AudioClip audioClip { get; internal set; }
		public bool isPlaying { get { return _time >= 0; } }

		public void Play()
		{
			if (isPlaying) return;
			_time = 0;
			Host.movies.Add(this);
		}

		public void Stop() { _time = -1; Host.movies.Remove(this); }

		internal void Advance()
		{
			_time += Time.deltaTime;
			if (_time >= duration) { if (loop) _time -= duration; else Stop(); }
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Font : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader with that name and never null, whereas Unity's Shader.Find
		/// returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		/// <summary>
		/// The copy takes the colours, textures and name but not the floats or vectors, so its
		/// ToString lists neither; Unity's copy constructor copies every property.
		/// </summary>
		public Material(Material source) : this(source.shader)
		{
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			name = source.name;
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { Texture t; _textures.TryGetValue("_MainTex", out t); return t; } set { SetTexture("_MainTex", value); } }
		public Color GetColor(string property) { Color c; return _colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetColor(string property, Color value) { _colors[property] = value; }
		public void SetTexture(string property, Texture value) { _textures[property] = value; }
		public void SetFloat(string property, float value) { floats[property] = value; }
		public void SetVector(string property, Vector4 value) { vectors[property] = value; }

		/// <summary>The shader's name and the values set on the material, as the Player's screen lists them.</summary>
		public override string ToString()
		{
			return string.Join(" ", new[] { shader == null ? "no shader" : shader.name }
				.Concat(floats.Select(f => f.Key + " " + f.Value.ToString(CultureInfo.InvariantCulture)))
				.Concat(vectors.Select(v => string.Format(CultureInfo.InvariantCulture, "{0} ({1}, {2}, {3}, {4})", v.Key, v.Value.x, v.Value.y, v.Value.z, v.Value.w))));
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public class Mesh : Object
	{
		List<int[]> _subMeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		public int[] triangles
		{
			get { return _subMeshes.SelectMany(t => t).ToArray(); }
			set { _subMeshes = new List<int[]> { value ?? new int[0] }; }
		}

		public int subMeshCount
		{
			get { return _subMeshes.Count; }
			set { while (_subMeshes.Count < value) _subMeshes.Add(new int[0]); if (value > 0 && _subMeshes.Count > value) _subMeshes.RemoveRange(value, _subMeshes.Count - value); }
		}

		public int[] GetTriangles(int subMesh) { return _subMeshes[subMesh]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Gives and replaces the shared mesh itself, whereas Unity's mesh getter gives the object
		/// its own copy on first read, so edits here reach every filter holding that mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; } }

		public Material material
		{
			// Hands out the shared material itself and makes a Diffuse one only when none is set,
			// whereas Unity's getter gives the renderer its own copy, so changes here reach every
			// renderer holding the same material.
			get { if (sharedMaterial == null) sharedMaterial = new Material(Shader.Find("Diffuse")); return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		internal override void Cloned() { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); }
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioSource : Behaviour
	{
		float _time = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public bool isPlaying { get { return _time >= 0; } }

		public void Play() { _time = 0; }
		public void Stop() { _time = -1; }

		internal override void EngineUpdate()
		{
			if (_time < 0) return;
			_time += Time.deltaTime;
			float length = clip == null ? 0 : clip.length;
			if (_time >= length) { if (loop && length > 0) _time -= length; else _time = -1; }
		}
	}

	/// <summary>A named clip with a length and events: the method name is sent as a message at its time.</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Once;
		public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
		AnimationClip _playing;
		float _time;

		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string name)
		{
			clip.name = name;
			_clips[name] = clip;
			if (this.clip == null) this.clip = clip;
		}

		public bool Play() { return Play(clip == null ? null : clip.name); }

		public bool Play(string name)
		{
			AnimationClip c;
			if (name == null || !_clips.TryGetValue(name, out c)) return false;
			if (_playing != c) { _playing = c; _time = -1e-4f; }
			return true;
		}

		public bool IsPlaying(string name) { return _playing != null && _playing.name == name; }
		public bool isPlaying { get { return _playing != null; } }
		public void Rewind() { _time = -1e-4f; }
		public void Stop() { _playing = null; _time = 0; }

		internal override void Cloned() { _clips = new Dictionary<string, AnimationClip>(_clips); }

		internal override void EngineUpdate()
		{
			if (_playing == null || !enabled) return;
			AnimationClip c = _playing;
			float from = _time, to = _time + Time.deltaTime;
			_time = to;
			foreach (KeyValuePair<float, string> e in c.events.ToList())
				if (e.Key > from && e.Key <= to || e.Key >= c.length && from < c.length && to >= c.length && e.Key <= to)
					gameObject.SendMessage(e.Value, null, SendMessageOptions.DontRequireReceiver);
			if (_playing == c && _time >= c.length)
			{
				if (c.wrapMode == WrapMode.Loop) _time -= c.length;
				else _playing = null;
			}
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class GUIText : Behaviour
	{
		Material _material;
		public string text { get; set; } = "";
		public Material material { get { if (_material == null) _material = new Material(Shader.Find("GUI/Text Shader")); return _material; } set { _material = value; } }
		internal override void Cloned() { if (_material != null) _material = new Material(_material); }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// A new Unity camera is perspective with an orthographic size of 5; here it is
		/// orthographic with size 384, so on a screen 768 high one world unit is one pixel.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize { get; set; } = 384;
		public int cullingMask { get; set; } = -1;
		public float depth;

		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		public static Camera[] allCameras
		{
			get { return Host.Live().Where(go => go.active).SelectMany(go => go.components.OfType<Camera>()).Where(c => !c.destroyed && c.enabled).OrderBy(c => c.depth).ToArray(); }
		}

		float Scale { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>Orthographic, looking along +z: screen pixels (bottom-left origin) to world units.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// The camera's rotation is ignored and it always looks along +z, unlike Unity, which
			// uses the transform's rotation.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / Scale + Screen.width / 2f, (p.y - c.y) / Scale + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}
	}

	/// <summary>A box collider: size and centre in the object's local units, axis aligned.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			Vector3 c = transform.position + Vector3.Scale(center, transform.lossyScale);
			min = c - new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			max = c + new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>The front-most collider along the ray (nearest along +z), with the hit's coordinate inside its bounds.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Host.Live())
			{
				if (!go.active) continue;
				foreach (Collider c in go.components.OfType<Collider>())
				{
					Vector3 min, max;
					if (c.destroyed || !c.enabled || !c.Bounds(out min, out max)) continue;
					Vector3 o = ray.origin;
					if (o.x < min.x || o.x > max.x || o.y < min.y || o.y > max.y) continue;
					float d = Math.Max(0, min.z - o.z);
					if (max.z < o.z || d >= best) continue;
					best = d;
					hit = new RaycastHit
					{
						collider = c,
						distance = d,
						point = new Vector3(o.x, o.y, o.z + d),
						textureCoord = new Vector2(max.x > min.x ? (o.x - min.x) / (max.x - min.x) : 0, max.y > min.y ? (o.y - min.y) / (max.y - min.y) : 0)
					};
				}
			}
			return hit.collider != null;
		}
	}

	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion)
		{
			// Moves by the whole motion with no collision test and always reports None, whereas
			// Unity's controller stops at colliders and reports the sides touched.
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Sets the position at once, whereas Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public static class Graphics
	{
		/// <summary>Not a renderer: the destination records what it was made from.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (dest == null) return;
			dest.source = source;
			dest.material = mat;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

		internal static void Reset() { _cache.Clear(); }

		/// <summary>Looks in the data folder's Resources for path.*: .txt becomes a TextAsset, images a Texture2D.</summary>
		public static Object Load(string path)
		{
			Object found;
			if (_cache.TryGetValue(path, out found)) return found;
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (Path.GetFileNameWithoutExtension(file) != name) continue;
					string ext = Path.GetExtension(file).ToLowerInvariant();
					if (ext == ".txt") found = new TextAsset(File.ReadAllText(file)) { name = name };
					else if (ImageExtensions.Contains(ext)) found = Texture2D.FromBytes(name, File.ReadAllBytes(file));
					if (found != null) break;
				}
			_cache[path] = found;
			return found;
		}
	}
}
