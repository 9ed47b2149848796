// Plain stand-in for Unity's immediate-mode GUI (UnityEngine): GUILayout, GUIStyle and GUILayoutOption,
// used by the game's develop windows. Nothing is drawn and there is no pointer: the host clicks a button, toggle or
// selection grid cell by its text with GUILayout.Click, which lands in the next OnGUI pass (EngineLoop runs one a
// frame); the labels of the last pass are kept in GUILayout.Labels. The host moves the n-th slider drawn (from 0) to a
// value with GUILayout.Slide, in the next pass too. Every other field returns the value it was given.
using System.Collections.Generic;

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
		static string s_Clicked;
		static string s_Clicking;
		static int s_Slid = -1;
		static int s_Sliding = -1;
		static int s_Sliders;
		static float s_SlidValue;

		// The label texts of the last OnGUI pass, in the order drawn.
		public static readonly List<string> Labels = new List<string>();

		// Host: the user clicks the first button, toggle or grid cell showing that text in the next OnGUI pass.
		public static void Click(string text)
		{
			s_Clicked = text;
		}

		// Host: the user moves the slider drawn at that index to the value in the next OnGUI pass.
		public static void Slide(int slider, float value)
		{
			s_Slid = slider;
			s_SlidValue = value;
		}

		internal static void BeginPass()
		{
			Labels.Clear();
			s_Clicking = s_Clicked;
			s_Clicked = null;
			s_Sliding = s_Slid;
			s_Slid = -1;
			s_Sliders = 0;
		}

		internal static void EndPass()
		{
			s_Clicking = null;
			s_Sliding = -1;
		}

		static bool Clicked(string text)
		{
			if (s_Clicking != text)
				return false;
			s_Clicking = null;
			return true;
		}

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
			Labels.Add(text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return Clicked(text);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return Clicked(text) ? !value : value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return s_Sliders++ == s_Sliding ? s_SlidValue : value;
		}

		// The cell the host clicks by its text becomes the selection.
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
			{
				if (Clicked(texts[i]))
					return i;
			}
			return selected;
		}
	}
}
