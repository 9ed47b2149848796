// Plain stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUIStyle, GUIContent and
// GUILayoutOption, used by the game's develop windows. Nothing is drawn and there is no pointer, so
// buttons are never pressed and every field returns the value it was given.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool richText;
		public bool wordWrap;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState();
			normal.textColor = other.normal.textColor;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			richText = other.richText;
			wordWrap = other.wordWrap;
		}

		public static implicit operator GUIStyle(string styleName)
		{
			return new GUIStyle();
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	/// <summary>
	/// A fixed width or height for a layout element.
	/// </summary>
	public sealed class GUILayoutOption
	{
		internal enum Type
		{
			Width,
			Height
		}

		internal readonly Type type;
		internal readonly float value;

		internal GUILayoutOption(Type type, float value)
		{
			this.type = type;
			this.value = value;
		}
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>
		/// Set when a control changed its value; no control changes here, so it only holds what
		/// the caller sets.
		/// </summary>
		public static bool changed { get; set; }

		/// <summary>
		/// The window is not drawn, so its function is not called; the rect comes back as given.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return clientRect;
		}

		public static void DragWindow()
		{
		}

		public static void Box(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption(GUILayoutOption.Type.Width, width);
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption(GUILayoutOption.Type.Height, height);
		}

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return screenRect;
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return text;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			return selected;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
		{
			return selected;
		}
	}
}
