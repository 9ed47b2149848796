// Plain stand-in for Unity's immediate-mode GUI (UnityEngine): GUILayout, GUIStyle and GUILayoutOption,
// used by the game's develop windows. Nothing is drawn and there is no pointer, so
// buttons are never pressed and every field returns the value it was given.
namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle()
		{
		}

		public static implicit operator GUIStyle(string styleName)
		{
			return new GUIStyle();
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

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			return selected;
		}
	}
}
