// Stand-in for the Unity engine's immediate-mode GUI: GUI, GUILayout, styles, skins, events.
// Each frame every OnGUI runs for each input event and a Repaint, each after a Layout event; Repaint records what is drawn (the screen).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12,
		repaint = 7
	}

	public class Event
	{
		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }
		public char character { get; set; }
		public KeyCode keyCode { get; set; }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public static Event current { get; internal set; }
		internal Event original;

		public void Use()
		{
			type = EventType.Used;
			if (original != null) original.type = EventType.Used;
		}
	}

	public class GUIContent
	{
		public string text { get; set; }
		public string tooltip { get; set; }
		public Texture image { get; set; }
		public GUIContent() { text = ""; tooltip = ""; }
		public GUIContent(string text) { this.text = text ?? ""; tooltip = ""; }
		public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.white;
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public GUIStyleState normal { get; } = new GUIStyleState();
		public GUIStyleState hover { get; } = new GUIStyleState();
		public GUIStyleState active { get; } = new GUIStyleState();
		public Vector2 contentOffset { get; set; }
		public RectOffset padding { get; } = new RectOffset();

		/// <summary>Measures text plainly: 8 pixels a character, 20 a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content.text ?? "").Replace("\r", "").Split('\n');
			return new Vector2(lines.Max(l => l.Length) * GUI.CharWidth + padding.left + padding.right, lines.Length * GUI.LineHeight + padding.top + padding.bottom);
		}

		internal float CalcHeight(GUIContent content, float width)
		{
			float w = Math.Max(GUI.CharWidth, width - padding.left - padding.right);
			int lines = (content.text ?? "").Replace("\r", "").Split('\n').Sum(l => Math.Max(1, (int)Math.Ceiling(l.Length * GUI.CharWidth / w)));
			return lines * GUI.LineHeight + padding.top + padding.bottom;
		}

		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	public class GUISkin : ScriptableObject
	{
		Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public GUIStyle[] customStyles = Enumerable.Range(0, 16).Select(i => new GUIStyle()).ToArray();

		/// <summary>Any name gives a blank style, the same one each time.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			if (!_styles.TryGetValue(styleName, out style))
			{
				style = customStyles.FirstOrDefault(s => s.name == styleName) ?? new GUIStyle { name = styleName };
				_styles[styleName] = style;
			}
			return style;
		}
	}

	public class GUILayoutOption
	{
		internal string kind;
		internal float value;
	}

	public static class GUI
	{
		internal const float CharWidth = 8, LineHeight = 20;

		class Group { public Vector2 offset; public Rect clip; public Rect scrollView; public Vector2 scroll; public Rect content; }

		static GUISkin _defaultSkin = new GUISkin();
		static List<Group> _groups = new List<Group>();
		static int _controlId;
		static MonoBehaviour _script;
		static object _focus;
		static Event _event;

		public static GUISkin skin { get; set; }
		public static Color color { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; }

		internal static void Reset() { _defaultSkin = new GUISkin(); _focus = null; skin = _defaultSkin; color = Color.white; tooltip = ""; }

		internal static void RunFrame(List<Event> input)
		{
			// As in the engine, a Layout pass goes before each input event and before the Repaint.
			List<Event> passes = new List<Event>();
			foreach (Event e in input) { passes.Add(new Event { type = EventType.Layout }); passes.Add(e); }
			passes.Add(new Event { type = EventType.Layout });
			passes.Add(new Event { type = EventType.Repaint });
			foreach (Event pass in passes)
			{
				if (pass.type == EventType.Repaint) Host.LastScreen = new List<ScreenItem>();
				if (pass.type == EventType.MouseDown) _focus = null;
				// Scripts run in object and component order, and GUI.depth is stored but never
				// sorts them, whereas Unity orders OnGUI calls by it.
				foreach (GameObject go in Host.Live())
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b == null || b.destroyed || !b.enabled || !b.awoken || !go.active || !Host.Has(b, "OnGUI")) continue;
						_event = new Event { type = pass.type, mousePosition = pass.isMouse ? pass.mousePosition : Host.mouse, button = pass.button, character = pass.character, keyCode = pass.keyCode, original = pass };
						Event.current = _event;
						_script = b;
						_controlId = 0;
						_groups.Clear();
						_groups.Add(new Group { clip = new Rect(0, 0, Screen.width, Screen.height) });
						GUILayout.Begin();
						skin = _defaultSkin;
						color = Color.white;
						tooltip = "";
						Host.Send(b, "OnGUI");
					}
			}
			Event.current = null;
		}

		static Vector2 Offset { get { return _groups[_groups.Count - 1].offset; } }

		/// <summary>The rect on the screen, and whether the current mouse event hits it (inside every clipping group too).</summary>
		internal static Rect ScreenRect(Rect r) { return new Rect(r.x + Offset.x, r.y + Offset.y, r.width, r.height); }

		static bool Hit(Rect r)
		{
			Event e = Event.current;
			Rect s = ScreenRect(r);
			Vector2 p = e.mousePosition + Offset;
			return r.Contains(e.mousePosition) && _groups.All(g => g.clip.Contains(p)) && s.Contains(p);
		}

		static void Record(string kind, Rect r, string text)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint) return;
			Rect s = ScreenRect(r);
			// What lies wholly outside a group or scroll view is not on the screen.
			if (_groups.Any(g => s.xMax <= g.clip.x || s.x >= g.clip.xMax || s.yMax <= g.clip.y || s.y >= g.clip.yMax)) return;
			text = text ?? "";
			// Outline and shadow copies of the same text are one thing on the screen.
			if (text != "" && Host.LastScreen.Any(i => i.kind == kind && i.text == text && Math.Abs(i.rect.x - s.x) <= 5 && Math.Abs(i.rect.y - s.y) <= 5)) return;
			Host.LastScreen.Add(new ScreenItem { kind = kind, rect = s, text = text });
		}

		static void Tooltip(Rect r, GUIContent content)
		{
			if (!string.IsNullOrEmpty(content.tooltip) && r.Contains(Event.current.mousePosition)) tooltip = content.tooltip;
		}

		static object NextControl() { return Tuple.Create(_script, ++_controlId); }

		public static void BeginGroup(Rect r)
		{
			Rect s = ScreenRect(r);
			_groups.Add(new Group { offset = new Vector2(s.x, s.y), clip = s });
			_event.mousePosition = _event.mousePosition - new Vector2(r.x, r.y);
		}

		public static void EndGroup()
		{
			if (_groups.Count < 2) return;
			Group g = _groups[_groups.Count - 1];
			_groups.RemoveAt(_groups.Count - 1);
			_event.mousePosition = _event.mousePosition + (g.offset - Offset);
		}

		/// <summary>A click or drag on the scroll bar (the last 16 pixels across or along) moves the view.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			Event e = Event.current;
			if ((e.type == EventType.MouseDown || e.type == EventType.MouseDrag) && Hit(position))
			{
				if (viewRect.height > position.height && e.mousePosition.x >= position.xMax - 16)
				{
					// A click on the bar jumps the view to that proportion of the content, whereas
					// Unity drags the thumb and also scrolls with the mouse wheel, which this stub
					// does not handle.
					scrollPosition.y = Mathf.Clamp01((e.mousePosition.y - position.y) / position.height) * (viewRect.height - position.height);
					e.Use();
				}
				else if (viewRect.width > position.width && e.mousePosition.y >= position.yMax - 16)
				{
					scrollPosition.x = Mathf.Clamp01((e.mousePosition.x - position.x) / position.width) * (viewRect.width - position.width);
					e.Use();
				}
			}
			if (viewRect.height > position.height) Record("scrollbar", new Rect(position.xMax - 16, position.y, 16, position.height), "vertical");
			if (viewRect.width > position.width) Record("scrollbar", new Rect(position.x, position.yMax - 16, position.width, 16), "horizontal");
			BeginGroup(position);
			Group g = _groups[_groups.Count - 1];
			g.offset = g.offset - scrollPosition;
			g.scroll = scrollPosition;
			_event.mousePosition = _event.mousePosition + scrollPosition;
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }

		public static void Box(Rect r, string text) { Record("box", r, text); }
		/// <summary>A styled box without text shows its style's name (a table's selected row, a slider's fill).</summary>
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", r, string.IsNullOrEmpty(text) ? style.name : text); }
		public static void Label(Rect r, string text, GUIStyle style) { if (!string.IsNullOrEmpty(text)) Record("label", r, text); }
		public static void Label(Rect r, GUIContent content, GUIStyle style) { Tooltip(r, content); Label(r, content.text, style); }
		public static void DrawTexture(Rect r, Texture image) { if (color.a > 0) Record("texture", r, image == null ? "" : image.name); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(r, image); }

		/// <summary>Answers a mouse-up inside it.</summary>
		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Record("button", r, text);
			// Any left mouse-up inside the rect counts as a click, whereas Unity's button also
			// needs the mouse-down to have started on it.
			if (Event.current.type == EventType.MouseUp && Event.current.button == 0 && Hit(r))
			{
				Event.current.Use();
				return true;
			}
			return false;
		}

		public static bool Toggle(Rect r, bool value, string text, GUIStyle style)
		{
			Record("toggle", r, (value ? "[x] " : "[ ] ") + text);
			// As with Button, no earlier mouse-down on the toggle is needed, unlike Unity.
			if (Event.current.type == EventType.MouseUp && Event.current.button == 0 && Hit(r))
			{
				Event.current.Use();
				return !value;
			}
			return value;
		}

		public static string TextField(Rect r, string text, int maxLength) { return Field("textfield", r, text, maxLength, false, '\0'); }
		public static string PasswordField(Rect r, string password, char maskChar, int maxLength) { return Field("password", r, password, maxLength, false, maskChar); }
		public static string TextArea(Rect r, string text, GUIStyle style) { return Field("textarea", r, text, -1, true, '\0'); }

		/// <summary>A click gives the field the keyboard; typed characters then go in, Backspace takes one out, up to the length limit.</summary>
		static string Field(string kind, Rect r, string text, int maxLength, bool multiline, char mask)
		{
			object id = NextControl();
			Event e = Event.current;
			text = text ?? "";
			if ((e.type == EventType.MouseDown || e.type == EventType.MouseUp) && Hit(r))
			{
				_focus = id;
				e.Use();
			}
			else if (e.type == EventType.KeyDown && Equals(_focus, id))
			{
				// There is no caret or selection here: characters are only added at the end and
				// Backspace removes the last one, whereas Unity edits at the cursor.
				if (e.keyCode == KeyCode.Backspace || e.character == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
				else if (e.character == '\n') { if (multiline) text += "\n"; }
				else if (e.character >= ' ' && (maxLength <= 0 || text.Length < maxLength)) text += e.character;
				e.Use();
			}
			Record(kind + (Equals(_focus, id) ? "*" : ""), r, mask != '\0' ? new string(mask, text.Length) : text);
			return text;
		}
	}

	public static class GUILayout
	{
		class LayoutGroup { public bool horizontal; public float x, y, width, cursor, extentW, extentH; public float fixedW = -1, fixedH = -1, minH = -1; public bool area; }

		static List<LayoutGroup> _stack = new List<LayoutGroup>();
		static Rect _last;

		internal static void Begin()
		{
			_stack.Clear();
			_stack.Add(new LayoutGroup { width = Screen.width });
			_last = new Rect();
		}

		static LayoutGroup Top { get { return _stack[_stack.Count - 1]; } }

		static float Option(GUILayoutOption[] options, string kind, float fallback)
		{
			GUILayoutOption o = options == null ? null : options.LastOrDefault(x => x.kind == kind);
			return o == null ? fallback : o.value;
		}

		/// <summary>Places a control of the given size after the previous one in the current group.</summary>
		internal static Rect Place(float w, float h)
		{
			LayoutGroup g = Top;
			Rect r = g.horizontal ? new Rect(g.x + g.cursor, g.y, w, h) : new Rect(g.x, g.y + g.cursor, w, h);
			g.cursor += g.horizontal ? w : h;
			if (g.horizontal) { g.extentW = g.cursor; g.extentH = Math.Max(g.extentH, h); }
			else { g.extentH = g.cursor; g.extentW = Math.Max(g.extentW, w); }
			_last = r;
			return r;
		}

		static float Available { get { LayoutGroup g = Top; float w = g.fixedW >= 0 ? g.fixedW : g.width; return Math.Max(0, g.horizontal ? w - g.cursor : w); } }

		public static void Space(float pixels)
		{
			LayoutGroup g = Top;
			g.cursor += pixels;
			if (g.horizontal) g.extentW = g.cursor; else g.extentH = g.cursor;
		}

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { kind = "w", value = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { kind = "h", value = h }; }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption { kind = "minh", value = h }; }
		public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption { kind = "maxw", value = w }; }

		static Rect Control(GUIContent content, GUIStyle style, GUILayoutOption[] options, float extraW, float extraH)
		{
			Vector2 size = style.CalcSize(content);
			// A control takes its content's width unless a Width is given, whereas in Unity styles
			// such as button stretch to fill a vertical group's width.
			float w = Option(options, "w", Math.Min(Math.Max(size.x + extraW, 1), Option(options, "maxw", float.MaxValue)));
			float h = Option(options, "h", Math.Max(size.y + extraH, Option(options, "minh", 0)));
			if (w < size.x) h = Option(options, "h", Math.Max(style.CalcHeight(content, w), Option(options, "minh", 0)));
			return Place(w, h);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.Button(Control(new GUIContent(text), GUI.skin.GetStyle("button"), options, 16, 6), text, GUI.skin.GetStyle("button"));
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Toggle(Control(new GUIContent(text), GUI.skin.GetStyle("toggle"), options, 20, 0), value, text, GUI.skin.GetStyle("toggle"));
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Label(Control(new GUIContent(text), style, options, 0, 0), text, style);
		}

		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.DrawTexture(Control(new GUIContent(""), style, options, 0, 0), image);
		}

		public static void BeginArea(Rect r)
		{
			GUI.BeginGroup(r);
			_stack.Add(new LayoutGroup { width = r.width, fixedW = r.width, area = true });
		}

		public static void EndArea()
		{
			if (_stack.Count > 1) _stack.RemoveAt(_stack.Count - 1);
			GUI.EndGroup();
		}

		static void BeginGroup(bool horizontal, GUILayoutOption[] options)
		{
			LayoutGroup parent = Top;
			float w = Option(options, "w", -1);
			Rect start = parent.horizontal ? new Rect(parent.x + parent.cursor, parent.y, 0, 0) : new Rect(parent.x, parent.y + parent.cursor, 0, 0);
			_stack.Add(new LayoutGroup { horizontal = horizontal, x = start.x, y = start.y, width = w >= 0 ? w : Available, fixedW = w, fixedH = Option(options, "h", -1), minH = Option(options, "minh", -1) });
		}

		static void EndGroup()
		{
			if (_stack.Count < 2 || Top.area) return;
			LayoutGroup g = Top;
			_stack.RemoveAt(_stack.Count - 1);
			float w = g.fixedW >= 0 ? g.fixedW : g.extentW;
			float h = g.fixedH >= 0 ? g.fixedH : Math.Max(g.extentH, g.minH);
			Place(w, h);
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(true, options); }
		/// <summary>
		/// The style is ignored, so its padding and background change nothing, unlike Unity.
		/// </summary>
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, options); }
		public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(false, options); }
		public static void EndHorizontal() { EndGroup(); }
		public static void EndVertical() { EndGroup(); }

		internal static Rect Last { get { return _last; } }

		internal static Rect GetRect(GUIContent content, GUIStyle style)
		{
			float available = Available;
			Vector2 size = style.CalcSize(content);
			float w = Math.Min(size.x, available > 0 ? available : size.x);
			return Place(w, w < size.x ? style.CalcHeight(content, w) : size.y);
		}
	}

	public static class GUILayoutUtility
	{
		public static Rect GetRect(GUIContent content, GUIStyle style) { return GUILayout.GetRect(content, style); }
		public static Rect GetLastRect() { return GUILayout.Last; }
	}
}
