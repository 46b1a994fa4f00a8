// Stand-in for the Unity engine: the immediate-mode GUI. Every draw is recorded with its rectangle and
// its text or texture name into the frame's draw list; Button answers a mouse-up inside its rectangle.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public bool richText, wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset border = new RectOffset(), padding = new RectOffset();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
			richText = other.richText; wordWrap = other.wordWrap;
			normal.background = other.normal.background; normal.textColor = other.normal.textColor;
			border = new RectOffset { left = other.border.left, right = other.border.right, top = other.border.top, bottom = other.border.bottom };
			padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
		}

		/// <summary>Half the font size a character, 1.2 font sizes a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			// Size is estimated from character count and font size, with the font and style
			// ignored; Unity measures the real glyphs, so widths and heights here differ from
			// Unity's.
			int size = fontSize > 0 ? fontSize : 12, longest = 0;
			string[] lines = (content.text ?? "").Split('\n');
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2((float)System.Math.Ceiling(longest * size * 0.5f) + padding.left + padding.right,
				(float)System.Math.Ceiling(lines.Length * size * 1.2f) + padding.top + padding.bottom);
		}
	}

	public static class GUI
	{
		static Stack<Vector2> _groups = new Stack<Vector2>();
		public static int depth;

		internal static void begin() { _groups.Clear(); depth = 0; }

		static Rect record(string kind, Rect r, string text)
		{
			Rect screen = r;
			foreach (Vector2 g in _groups) { screen.x += g.x; screen.y += g.y; }
			EngineHost.draws.Add(new GuiDraw { kind = kind, rect = screen, text = text });
			return screen;
		}

		static bool clicked(Rect screen)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && screen.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static void Label(Rect position, string text) { record("Label", position, text); }
		/// <summary>
		/// The style is ignored, so only the text and rectangle are recorded, while Unity draws the
		/// label with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { record("Label", position, text); }
		public static void Box(Rect position, string text) { record("Box", position, text); }
		public static void Box(Rect position, string text, GUIStyle style) { record("Box", position, text); }
		public static bool Button(Rect position, string text) { return clicked(record("Button", position, text)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return clicked(record("Button", position, image == null ? "" : image.name)); }
		public static void DrawTexture(Rect position, Texture image) { record("Texture", position, image == null ? "" : image.name); }
		/// <summary>Recorded with the part of the texture shown.</summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			record("Texture", position, (image == null ? "" : image.name) + " " + texCoords);
		}

		/// <summary>Returns the text with what the host typed this frame added.</summary>
		public static string TextField(Rect position, string text)
		{
			text = (text ?? "") + Input.typed;
			Input.typed = "";
			record("TextField", position, text);
			return text;
		}

		/// <summary>
		/// Groups here only offset the rectangles drawn after them; Unity also clips what is drawn
		/// inside to the group's rectangle.
		/// </summary>
		public static void BeginGroup(Rect position) { record("Group", position, ""); _groups.Push(new Vector2(position.x, position.y)); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position); }
		public static void EndGroup() { if (_groups.Count > 0) _groups.Pop(); }
	}
}
