/*
 * Sets up an interaction prompt that follows a world point and shows a command icon with text. The
 * text can be raw, come from a string key, or come from the command's name. Each text change asks
 * the background to resize to the new text.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	/// <summary>
	/// UIInteraction
	///
	/// 상호작용 대사창
	/// </summary>
	public class UIInteraction : XBehaviour
	{
		public UIFollowObject FollowObject;
		public UIInputIcon InputIcon;
		public UCBaseText Text;
		public Animator Animator;
		public UITextBackground TextBackground;

		public void SetFollowObject(Transform point)
		{
			this.FollowObject.Setup(point);
		}

		public void SetTextStringKey(string key)
		{
			if (Text != null)
			{
				Text.StringKey = key;
				Text.RefreshText();
				TextBackground.ResizeBackground();
			}
		}

		public void SetText(string content)
		{
			if (Text != null)
			{
				Text.SetText(content);
				Text.RefreshText();
				TextBackground.ResizeBackground();
			}
		}

		public void SetCommandIcon(CommandNames commandName)
		{
			if (InputIcon != null)
			{
				InputIcon.CommandName = commandName;
				InputIcon.LoadIcon();
			}
		}

		public void SetCommandText(CommandNames commandName)
		{
			if (Text != null)
			{
				// The key is built from the enum name, so Attack gives Command_Attack, and the
				// string table needs a matching entry.
				Text.StringKey = string.Format("Command_{0}", commandName);
				Text.RefreshText();
				TextBackground.ResizeBackground();
			}
		}
	}
}
