// Stand-in for the Unity engine (Unity 3/4): the immediate-mode GUI (GUI, GUILayout, styles, skins,
// Event) recorded as numbered text widgets, and Input and Screen. Clicks, typing, slider values and
// keys come from the host and reach the game in the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A recorded GUI widget of the last frame.</summary>
	public class Widget
	{
		static readonly string[] plain = { "button", "label", "box", "textfield", "toggle", "window" };
		public int index;
		public string kind, text, style, value;
		internal Rect at;   // where on the screen (a layout widget: its group's rect); the screen settles when nothing moves
		public override string ToString()
		{
			return "[" + index + "] " + kind + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", " | ") + "\"")
				+ (value == null ? "" : " = " + value) + (string.IsNullOrEmpty(style) || style == kind || plain.Contains(style) ? "" : " (" + style + ")");
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyle
	{
		public string name = "";
		public TextAnchor alignment;
		public int fontSize;
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName)
		{
			// A name the skin lacks gets a new empty style here, where Unity logs an error and
			// gives GUIStyle.none.
			if (!styles.TryGetValue(styleName ?? "", out GUIStyle s)) styles[styleName ?? ""] = s = new GUIStyle { name = styleName ?? "" };
			return s;
		}
		/// <summary>
		/// Unity's FindStyle gives null for an unknown name; this stub creates the style, as
		/// GetStyle does.
		/// </summary>
		public GUIStyle FindStyle(string styleName) { return GetStyle(styleName); }
	}

	public sealed class GUILayoutOption
	{
		internal string kind; internal float value;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin defaultSkin = new GUISkin();
		static GUISkin _skin;
		public static GUISkin skin { get { return _skin ?? defaultSkin; } set { _skin = value; } }
		public static Color color = new Color(1, 1, 1);
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static List<Widget> recording = new List<Widget>();
		/// <summary>The widgets of the last frame.</summary>
		public static List<Widget> widgets = new List<Widget>();
		internal static Rect lastRect;
		// Host input for the next frame, by widget number.
		internal static Dictionary<int, string> input = new Dictionary<int, string>(), nextInput = new Dictionary<int, string>();

		// Groups, areas and windows move and clip what is inside them; a widget wholly off the screen is not seen.
		struct Clip { public float x, y; public Rect rect; }
		static Stack<Clip> clips = new Stack<Clip>();
		static Clip clip;

		internal static void beginFrame() { recording = new List<Widget>(); input = nextInput; nextInput = new Dictionary<int, string>(); }
		internal static void resetState()
		{
			_skin = null; matrix = Matrix4x4.identity; color = new Color(1, 1, 1); depth = 0;
			clips.Clear(); clip = new Clip { rect = new Rect(0, 0, Screen.width, Screen.height) };
		}
		internal static void endFrame() { widgets = recording; }
		internal static void reset() { recording.Clear(); widgets = new List<Widget>(); input.Clear(); nextInput.Clear(); defaultSkin = new GUISkin(); resetState(); }

		static Rect intersect(Rect a, Rect b)
		{
			float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
			return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, b.xMax) - x), Math.Max(0, Math.Min(a.yMax, b.yMax) - y));
		}
		static bool seen(Rect r) { return r.width > 0 && r.height > 0; }
		internal static void push(Rect r, bool screenSpace)
		{
			clips.Push(clip);
			var abs = screenSpace ? r : new Rect(clip.x + r.x, clip.y + r.y, r.width, r.height);
			clip = new Clip { x = abs.x, y = abs.y, rect = intersect(screenSpace ? new Rect(0, 0, Screen.width, Screen.height) : clip.rect, abs) };
		}
		internal static void pop() { if (clips.Count > 0) clip = clips.Pop(); }

		// Records a widget that can be seen (a rect relative to the current group, or null for a layout widget);
		// returns the host's input for it in this frame (null when none).
		internal static string record(string kind, string text, GUIStyle style, string value, Rect? rect)
		{
			Rect at = rect == null ? clip.rect : intersect(clip.rect, new Rect(clip.x + rect.Value.x, clip.y + rect.Value.y, rect.Value.width, rect.Value.height));
			if (!seen(at)) return null;
			var w = new Widget { index = recording.Count + 1, kind = kind, text = text ?? "", style = style?.name, value = value, at = at };
			recording.Add(w);
			return input.TryGetValue(w.index, out string v) ? v : null;
		}
		internal static Rect? layoutRect(GUILayoutOption[] options)
		{
			float w = 100, h = 20;
			foreach (GUILayoutOption o in options ?? new GUILayoutOption[0]) {
				if (o.kind == "width") w = o.value;
				if (o.kind == "height") h = o.value;
			}
			// no layout is computed: the last rect lies at the area's origin, seen whenever its area is
			lastRect = new Rect(0, 0, w, h);
			return null;
		}
		static string name(Texture t) { return t == null ? "" : t.name; }

		public static bool Button(Rect position, string text) { return Button(position, text, "button"); }
		/// <summary>
		/// True only when the host sent input for this widget's number in this frame, not on a real
		/// mouse click as in Unity.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return record("button", text, style, null, position) != null; }
		public static bool Button(Rect position, Texture image) { return Button(position, image, "button"); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return record("button", name(image), style, null, position) != null; }
		public static void Label(Rect position, string text) { Label(position, text, "label"); }
		public static void Label(Rect position, string text, GUIStyle style) { record("label", text, style, null, position); }
		public static void Label(Rect position, Texture image) { record("image", name(image), null, null, position); }
		public static void Box(Rect position, string text) { Box(position, text, "box"); }
		public static void Box(Rect position, string text, GUIStyle style) { record("box", text, style, null, position); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, "textfield"); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			// Host input replaces the text wholly rather than editing it keystroke by keystroke as
			// in Unity, and is then cut to maxLength.
			string typed = record("field", text, style, null, position) ?? text;
			return typed != null && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return slider(value, leftValue, rightValue, position);
		}
		internal static float slider(float value, float left, float right, Rect? rect)
		{
			string set = record("slider", "", null, value.ToString("0.##") + " of " + left + ".." + right, rect);
			if (set == null || !float.TryParse(set, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v)) return value;
			return Math.Max(Math.Min(left, right), Math.Min(Math.Max(left, right), v));
		}
		internal static bool toggle(bool value, string text, GUIStyle style, Rect? rect)
		{
			return record("toggle", text, style, value ? "on" : "off", rect) != null ? !value : value;
		}
		// Art is never drawn: a texture shows as an image widget with its name.
		public static void DrawTexture(Rect position, Texture image) { if (image != null) record("image", image.name, null, null, position); }
		/// <summary>
		/// The scale mode is ignored, since nothing is drawn.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			push(clientRect, true);
			if (seen(clip.rect)) {
				record("window", text, "window", null, null);
				func(id);
			}
			pop();
			// The rect comes back unchanged; in Unity it is the window's rect after dragging,
			// which DragWindow, empty here, cannot change.
			return clientRect;
		}
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void BringWindowToFront(int windowID) { }
		public static void BeginGroup(Rect position) { push(position, false); }
		public static void EndGroup() { pop(); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption { kind = "width", value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { kind = "height", value = height }; }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption { kind = "maxwidth", value = maxWidth }; }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, "button", options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.record("button", text, style, null, GUI.layoutRect(options)) != null; }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(image, "button", options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.record("button", image == null ? "" : image.name, style, null, GUI.layoutRect(options)) != null; }
		public static void Label(string text, params GUILayoutOption[] options) { Label(text, "label", options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.record("label", text, style, null, GUI.layoutRect(options)); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.record("image", image == null ? "" : image.name, null, null, GUI.layoutRect(options)); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUI.record("image", image == null ? "" : image.name, style, null, GUI.layoutRect(options)); }
		public static void Box(string text, params GUILayoutOption[] options) { Box(text, "box", options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.record("box", text, style, null, GUI.layoutRect(options)); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, text, "toggle", options); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.toggle(value, text, style, GUI.layoutRect(options)); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return GUI.slider(value, leftValue, rightValue, GUI.layoutRect(options));
		}
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.record("field", text, "textfield", null, GUI.layoutRect(options)) ?? text; }
		/// <summary>
		/// These calls lay out nothing, unlike Unity's automatic layout, so every layout widget in
		/// a group or area is recorded at that group's whole rect.
		/// </summary>
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { GUI.push(screenRect, false); }
		public static void EndArea() { GUI.pop(); }
		/// <summary>
		/// The scroll position comes back unchanged, and nothing is clipped to a scroll view as
		/// Unity would.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GUI.lastRect; }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS2D(pivotPoint.x, pivotPoint.y, angle) * Matrix4x4.TRS2D(-pivotPoint.x, -pivotPoint.y, 0) * GUI.matrix;
		}
	}

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
		[Obsolete] keyDown = 4
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse2
	}

	public sealed class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type, rawType;
		public KeyCode keyCode;
		public char character;
		public int button;
		public bool control;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>(), holding = new HashSet<KeyCode>();
		static int clickButton = -1, nextClick = -1;
		static bool axesReset;
		public static Vector3 mousePosition;
		/// <summary>Host: axis values (e.g. "Mouse ScrollWheel") for the next frame.</summary>
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, float> frameAxes = new Dictionary<string, float>();

		public static KeyCode keyCode(string name)
		{
			switch (name.ToLowerInvariant()) {
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "enter": case "return": return KeyCode.Return;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
		}

		/// <summary>Host: a key press; down in the next frame, up in the one after.</summary>
		public static void press(KeyCode key) { nextDown.Add(key); pendingUp.Add(key); }
		static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
		public static void hold(KeyCode key) { if (holding.Add(key)) nextDown.Add(key); }
		public static void release(KeyCode key) { if (holding.Remove(key)) nextUp.Add(key); }
		internal static void clickMouse(int button) { nextClick = button; }

		internal static void beginFrame()
		{
			down = nextDown; up = nextUp; clickButton = nextClick; frameAxes = axes;
			nextDown = new HashSet<KeyCode>(); nextUp = new HashSet<KeyCode>(); nextClick = -1; axes = new Dictionary<string, float>();
			axesReset = false;
			foreach (KeyCode k in pendingUp.Where(k => !down.Contains(k)).ToArray()) { pendingUp.Remove(k); up.Add(k); }
			held = new HashSet<KeyCode>(holding.Concat(down));
			bool ctrl = held.Contains(KeyCode.LeftControl) || held.Contains(KeyCode.RightControl);
			// A frame carries one event: the first pressed or released key other than Ctrl or
			// Shift, else a click as MouseUp, else Repaint; Unity sends OnGUI separate Layout,
			// Repaint and input events, and a MouseDown before a MouseUp.
			var e = new Event { type = EventType.Repaint, rawType = EventType.Repaint, control = ctrl };
			KeyCode key = down.Concat(up).FirstOrDefault(k => k != KeyCode.LeftControl && k != KeyCode.RightControl && k != KeyCode.LeftShift && k != KeyCode.RightShift);
			if (key != KeyCode.None) {
				e.type = e.rawType = down.Contains(key) ? EventType.KeyDown : EventType.KeyUp;
				e.keyCode = key;
				if (e.type == EventType.KeyDown) e.character = key == KeyCode.Return ? '\n' : key >= KeyCode.A && key <= KeyCode.Z ? (char)key : key == KeyCode.Space ? ' ' : '\0';
			} else if (clickButton >= 0) {
				e.type = e.rawType = EventType.MouseUp;
				e.button = clickButton;
			}
			Event.current = e;
		}
		internal static void endFrame() { Event.current = new Event { type = EventType.Repaint, rawType = EventType.Repaint }; }
		internal static void reset()
		{
			held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); holding.Clear(); pendingUp.Clear();
			clickButton = nextClick = -1; axes.Clear(); frameAxes.Clear(); mousePosition = new Vector3();
			Event.current = new Event { type = EventType.Repaint, rawType = EventType.Repaint };
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name) { return held.Contains(keyCode(name)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool anyKey { get { return held.Count > 0 || clickButton >= 0; } }
		public static bool GetMouseButtonDown(int button) { return clickButton == button; }
		/// <summary>
		/// Only Fire1 is known here, as a left click or a Left Ctrl release; other names give
		/// false, where Unity reads the buttons set in its Input Manager.
		/// </summary>
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && (clickButton == 0 || up.Contains(KeyCode.LeftControl)); }
		public static float GetAxis(string axisName) { return !axesReset && frameAxes.TryGetValue(axisName, out float v) ? v : 0; }
		public static void ResetInputAxes() { axesReset = true; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		static Resolution current;
		public static int width { get { return current.width; } }
		public static int height { get { return current.height; } }
		public static bool fullScreen;
		public static Resolution[] resolutions
		{
			// A fixed list, unlike Unity, which gives the modes the monitor supports.
			get { return new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
		}
		public static Resolution currentResolution { get { return current; } }
		// The player keeps the screen it was last given, as Unity's player does, in its own keys.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			current = new Resolution { width = width, height = height }; fullScreen = fullscreen;
			PlayerPrefs.SetInt("Screenmanager Resolution Width", width); PlayerPrefs.SetInt("Screenmanager Resolution Height", height); PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", fullscreen ? 1 : 0);
		}
		internal static void reset() { current = new Resolution { width = 1024, height = 768 }; fullScreen = false; }
		/// <summary>Host: the screen the player was last given.</summary>
		public static void restore() { SetResolution(PlayerPrefs.GetInt("Screenmanager Resolution Width", width), PlayerPrefs.GetInt("Screenmanager Resolution Height", height), PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 0) == 1); }
		static Screen() { reset(); }
	}
}
