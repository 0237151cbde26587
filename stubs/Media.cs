// Stands in for the engine (UnityEngine): sound, animation, rendering, particles, lights, GUI
// elements and settings, as state only: nothing is heard or drawn. A sound or an animation clip
// plays for its length in game time (unless it loops), so isPlaying can be asked as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { public float length = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		double startedAt = double.NaN;
		public bool isPlaying => clip != null && !double.IsNaN(startedAt) && (loop || Time.now - startedAt < clip.length);
		/// <summary>
		/// Volume, pitch and timeScale play no part here: isPlaying ends after clip.length seconds
		/// of scaled game time. In Unity, pitch changes the playback speed and audio runs on
		/// regardless of timeScale.
		/// </summary>
		public void Play() => startedAt = Time.now;
		public void Stop() => startedAt = double.NaN;
		/// <summary>Clips played at a point, for the host to see.</summary>
		public static readonly List<AudioClip> playedAtPoint = new List<AudioClip>();
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => playedAtPoint.Add(clip);
	}

	public class AudioListener : Behaviour { public static float volume = 1; }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object { public float length = 1; }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1, normalizedTime;
		public WrapMode wrapMode;
		public float length => clip.length;
		public static implicit operator bool(AnimationState s) => s != null;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState playing;
		double startedAt;
		public AnimationClip clip;
		public WrapMode wrapMode;

		/// <summary>Adds a clip under a name; the first one added becomes the default clip.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public int GetClipCount() => states.Count;
		public IEnumerator GetEnumerator() => states.GetEnumerator();

		public bool Play() => Play(states.FirstOrDefault(s => s.clip == clip)?.name);
		public bool Play(string name)
		{
			var s = name == null ? null : this[name];
			if (s == null) return false;
			playing = s;
			startedAt = Time.now;
			return true;
		}
		/// <summary>
		/// This switches at once and ignores fadeLength, whereas Unity blends the clips over that
		/// time.
		/// </summary>
		public bool CrossFade(string name, float fadeLength) => Play(name);
		public void Stop() => playing = null;
		public void Rewind() => startedAt = Time.now;
		public bool IsPlaying(string name) => isPlaying && playing.name == name;
		public bool isPlaying
		{
			get
			{
				if (playing == null) return false;
				WrapMode w = playing.wrapMode != WrapMode.Default ? playing.wrapMode : wrapMode;
				return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || (Time.now - startedAt) * playing.speed < playing.length;
			}
		}
		internal override void Copied()
		{
			string current = playing?.name;
			states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode }).ToList();
			playing = this[current ?? ""];
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class MovieTexture : Texture
	{
		public bool loop, isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
	public class Font : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public void SetColor(string property, Color color) => colors[property] = color;
		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default;
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
		public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var o) ? o : default;
		internal Material Clone()
		{
			var m = new Material { name = name, mainTexture = mainTexture };
			foreach (var c in colors) m.colors[c.Key] = c.Value;
			foreach (var o in offsets) m.offsets[o.Key] = o.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		Material shared, own;
		/// <summary>In the main camera's view at the last frame; the host sends OnBecameVisible and OnBecameInvisible when it changes.</summary>
		[System.NonSerialized] internal bool visible;
		public bool enabled = true, castShadows = true;
		public Material sharedMaterial { get => own ?? (shared = shared ?? new Material()); set { shared = value; own = null; } }
		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material { get => own = own ?? sharedMaterial.Clone(); set => own = value; }
		internal override void Copied() => own = null;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Color[] vertexColors = new Color[0];
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
		public Color[] colors { get => (Color[])vertexColors.Clone(); set => vertexColors = (Color[])value.Clone(); }
		public int[] triangles;
		public Vector2[] uv;
		public int vertexCount => verts.Length;
		/// <summary>
		/// The body is empty: this mesh keeps no bounds.
		/// </summary>
		public void RecalculateBounds() { }
	}
	public class MeshFilter : Component { public Mesh mesh; }

	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public float range = 10, intensity = 1;
		public LightShadows shadows;
	}
	public class LensFlare : Behaviour { }

	public struct Particle { public Vector3 position; }
	public class ParticleEmitter : Component
	{
		Particle[] live = new Particle[0];
		public bool emit = true;
		public float minEmission, maxEmission;
		/// <summary>Particles emitted by Emit calls so far, for the host to see.</summary>
		public int emitted;
		public void Emit() => Emit(1);
		/// <summary>
		/// This only counts; no particle is created, so particles stays as last set, whereas Unity
		/// adds live particles.
		/// </summary>
		public void Emit(int count) => emitted += count;
		public Particle[] particles { get => (Particle[])live.Clone(); set => live = (Particle[])value.Clone(); }
	}

	public class GUIText : Behaviour { public string text = ""; }
	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		/// <summary>The screen area in pixels that takes mouse presses; empty (the default) means the whole screen.</summary>
		public Rect pixelArea;
		public bool HitTest(Vector3 p) => pixelArea.width <= 0 || pixelArea.Contains(new Vector2(p.x, p.y));
	}
	public class Skybox : Behaviour { public Material material = new Material(); }

	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	/// <summary>Settings kept in memory for this run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T fallback) => values.TryGetValue(key, out var v) && v is T t ? t : fallback;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	/// <summary>The machine's graphics, as the host sets them.</summary>
	public static class SystemInfo
	{
		public static int graphicsMemorySize = 256;
		public static string graphicsDeviceVendor = "";
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
	public static class QualitySettings { public static QualityLevel currentLevel = QualityLevel.Good; }
}
