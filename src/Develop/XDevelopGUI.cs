using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix.Develop
{
	/// <summary>
	/// Base of the developer windows (IMGUI). While isShow is set, every OnGUI pass draws
	/// ShowWindow inside a box. The helpers below draw labels, buttons, toggles and selection
	/// grids at the shared button size.
	/// </summary>
	public abstract class XDevelopGUI : XBehaviour
	{
		protected float buttonWidth = 150f;
		protected float buttonHeight = 30f;

		protected Vector2 scrollPosition;

		/// <summary>
		/// Set by a window when one of its commands changed game data during the current pass.
		/// </summary>
		protected bool isChanged;

		protected bool isShow;

		protected abstract DevelopGUINames Name { get; }

		protected override void OnInit()
		{
			base.OnInit();
			Initialize();
		}

		/// <summary>
		/// Runs once, when the component is initialised.
		/// </summary>
		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// Opens the window when closed and closes it when open (the development canvas's button for it).
		/// </summary>
		public void Switch()
		{
			isShow = !isShow;
			OnSwitch();
		}

		/// <summary>
		/// The windows' hook for being opened or closed (isShow tells which); the base does nothing.
		/// </summary>
		protected virtual void OnSwitch()
		{
		}

		private void OnGUI()
		{
			if (!isShow)
			{
				return;
			}

			GUILayout.BeginVertical("Box");
			ShowWindow(BitConvert.Enum32ToInt(Name));
			GUILayout.EndVertical();
		}

		/// <summary>
		/// Draws the window's content; the base draws its title.
		/// </summary>
		protected virtual void ShowWindow(int windowID)
		{
			TitleLabel(Name.ToString());
		}

		/// <summary>
		/// Ends a window pass: the changes it reported are taken as handled.
		/// </summary>
		protected void OnShowWindow()
		{
			isChanged = false;
		}

		#region Controls

		/// <summary>
		/// Bold text. fixedWidth and fixedHeight give it the button size instead of the text's size.
		/// </summary>
		protected void TitleLabel(string text, bool fixedWidth = false, bool fixedHeight = false)
		{
			Label("<b>" + text + "</b>", fixedWidth, fixedHeight);
		}

		protected void TitleLabel(string text, Color color, bool fixedWidth, bool fixedHeight)
		{
			TitleLabel(text.ToColorString(color), fixedWidth, fixedHeight);
		}

		protected void ContentLabel(string text, bool fixedWidth = false, bool fixedHeight = false)
		{
			Label(text, fixedWidth, fixedHeight);
		}

		protected void ContentLabel(string text, Color color, bool fixedWidth, bool fixedHeight)
		{
			Label(text.ToColorString(color), fixedWidth, fixedHeight);
		}

		protected void ContentLabel(string text, int width, int height)
		{
			GUILayout.Label(text, GUILayout.Width(width), GUILayout.Height(height));
		}

		/// <summary>
		/// Runs listener when clicked. fixedWidth and fixedHeight give it width and height, which
		/// default to buttonWidth and buttonHeight when 0.
		/// </summary>
		protected void Button(string contentText, UnityAction listener = null, bool fixedWidth = true, bool fixedHeight = true,
			float width = 0f, float height = 0f)
		{
			GUILayoutOption[] options = Options(fixedWidth, fixedHeight,
				width > 0f ? width : buttonWidth, height > 0f ? height : buttonHeight);

			if (GUILayout.Button(contentText, options) && listener != null)
			{
				listener.Invoke();
			}
		}

		protected bool Toggle(bool value, string text)
		{
			return GUILayout.Toggle(value, text, GUILayout.Height(buttonHeight));
		}

		protected int SelectionGrid(int selected, string[] texts, int xCount)
		{
			return GUILayout.SelectionGrid(selected, texts, xCount);
		}

		private void Label(string text, bool fixedWidth, bool fixedHeight)
		{
			GUILayout.Label(text, Options(fixedWidth, fixedHeight, buttonWidth, buttonHeight));
		}

		private static GUILayoutOption[] Options(bool fixedWidth, bool fixedHeight, float width, float height)
		{
			if (fixedWidth && fixedHeight)
			{
				return new GUILayoutOption[] { GUILayout.Width(width), GUILayout.Height(height) };
			}
			if (fixedWidth)
			{
				return new GUILayoutOption[] { GUILayout.Width(width) };
			}
			if (fixedHeight)
			{
				return new GUILayoutOption[] { GUILayout.Height(height) };
			}
			return new GUILayoutOption[0];
		}

		#endregion
	}
}
