/*
 * Shows a "Lv.N" unlock label. When the character's level reaches UnlockLevel, N is colored yellow
 * in white text and the frame is shown. Otherwise the label is gray and the frame is hidden.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCharacterTraitUnlockLevel : XBehaviour
	{
		public int UnlockLevel;

		public UCBaseText Text;
		public UCBaseImage Frame;

		private int CurrentCharacterTID
		{
			get
			{
				return GameApp.data.character.CurrentCharacterTID;
			}
		}

		public void Setup()
		{
			// Equal levels count as unlocked; for example, UnlockLevel 10 at character level 10
			// activates.
			if (GameApp.data.character.Level >= UnlockLevel)
			{
				Activate();
			}
			else
			{
				Deactive();
			}
		}

		private void Activate()
		{
			// Only the number is colored yellow; the "Lv." prefix takes the white text color set
			// next.
			string contentLv = string.Format("Lv.{0}", StringGetter.ToColorString(UnlockLevel.ToString(), Color.yellow));

			SetText(contentLv);
			SetTextColor(Color.white);
			ActivateFrame();
		}

		private void Deactive()
		{
			string contentLv = string.Format("Lv.{0}", UnlockLevel.ToString());

			SetText(contentLv);
			SetTextColor(Color.gray);
			DeactivateFrame();
		}

		private void SetText(string content)
		{
			if (Text != null)
			{
				Text.SetText(content);
			}
		}

		private void SetTextColor(Color color)
		{
			if (Text != null)
			{
				Text.SetColor(color);
			}
		}

		private void ActivateFrame()
		{
			if (Frame != null)
			{
				Frame.SetActive(true);
			}
		}

		private void DeactivateFrame()
		{
			if (Frame != null)
			{
				Frame.SetActive(false);
			}
		}
	}
}
