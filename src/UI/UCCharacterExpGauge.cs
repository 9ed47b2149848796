/*
 * Rebuilds an experience bar from the character data whenever the object is enabled or started:
 * fill comes from the EXP rate, the label shows the level, and the value text shows current
 * against that level's maximum.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCCharacterExpGauge : XBehaviour
	{
		public UIProgressBar ProgressBarEXP;

		protected override void OnEnabled()
		{
			base.OnEnabled();
			SetUp();
		}

		protected override void OnStart()
		{
			base.OnStart();
			SetUp();
		}

		public void SetUp()
		{
			if (ProgressBarEXP != null)
			{
				int level = GameApp.data.character.Level;
				int value = GameApp.data.character.ExperiencePoint;
				int valueMax = GameApp.data.character.GetMaxEXP(level);

				float fillAmount = GameApp.data.character.GetEXPRate();
				ProgressBarEXP.SetFillAmount(fillAmount);

				string levelText = string.Format("LEVEL {0}", level);
				ProgressBarEXP.SetLevelText(levelText);

				ProgressBarEXP.SetValueText(value, valueMax);
			}
		}
	}
}
