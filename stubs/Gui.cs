// Stands in for the engine (UnityEngine): input, screen, camera and the immediate-mode GUI, headless.
// The host sets keys, the mouse and typed text (Host.Press, Host.MouseDown, Host.Type); GUI keeps the
// texts of the labels, buttons and fields drawn in the last frame (GUI.shown), for the host to print.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable sizes here, whereas in Unity width and height are read-only
		/// and follow the real window.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static string typed = "";
		public static Vector3 mousePosition;
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => down.Contains(name);
		/// <summary>
		/// Only button 0 is ever down here, whereas Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		internal static void EndFrame() { down.Clear(); mouseDown = mouseUp = false; typed = ""; }
		internal static void Clear() { EndFrame(); held.Clear(); mouseHeld = false; mousePosition = Vector3.zero; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.camera).FirstOrDefault(c => c && c.enabled);
		float Tan => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position,
			transform.rotation * new Vector3((p.x / Screen.width * 2 - 1) * Tan * Aspect, (p.y / Screen.height * 2 - 1) * Tan, 1));

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * Tan * Aspect) + 1) / 2, (l.y / (l.z * Tan) + 1) / 2, l.z);
		}
	}

	public class GUIStyleState { public Texture2D background; }
	public class GUIStyle { public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(); }
	public class GUISkin : Object { public GUIStyle button = new GUIStyle(); }

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static bool enabled = true;
		public static int depth;
		/// <summary>The texts drawn in the last frame, in order.</summary>
		public static readonly List<string> shown = new List<string>();
		static Vector2 origin;
		static Rect? focus;

		internal static void Clear() { shown.Clear(); origin = Vector2.zero; enabled = true; }
		static Rect OnScreen(Rect r) => new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
		static bool Pressed(Rect r) => Input.mouseDown && OnScreen(r).Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));

		public static void Label(Rect position, string text) => shown.Add(text);
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DragWindow() { }

		public static bool Button(Rect position, string text)
		{
			shown.Add(text);
			// This returns true on the frame the mouse is pressed over the button, whereas Unity's
			// GUI.Button reports the click on release.
			return enabled && Pressed(position);
		}

		public static string TextField(Rect position, string text)
		{
			if (Pressed(position)) focus = OnScreen(position);
			if (focus.Equals(OnScreen(position))) text += Input.typed;
			shown.Add(text);
			return text;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Vector2 outer = origin;
			origin = new Vector2(clientRect.x, clientRect.y);
			func(id);
			origin = outer;
			return clientRect;
		}
	}
}
