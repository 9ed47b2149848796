/*
 * Represents one volume row in a settings list and shows the master, music or effects volume,
 * picked by AudioType, as a progress bar fill. SoundUp and SoundDown step the stored volume and
 * call Refresh, which reads the value back from settings into the bar. Decide returns false and
 * Cancel and Execute do nothing, so only the step methods change anything.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class UCSettingSound : UCSettingControlItem
	{
		public UCBaseImage Focus;
		public UCBaseText Text;
		public UIProgressBar ProgressBar;
		public AudioTypes AudioType;

		protected bool m_isDecided;

		public override Types Type
		{
			get { return Types.ProgressBar; }
		}

		public override void Setup()
		{
			Refresh();
		}

		public override void Refresh()
		{
			// Without a bar there is nothing to update. Otherwise the stored volume is passed
			// straight through as the fill amount.
			if (ProgressBar != null)
			{
				switch (AudioType)
				{
					case AudioTypes.Master:
						ProgressBar.SetFillAmount(GameApp.data.setting.MasterVolume);
						break;
					case AudioTypes.Music:
						ProgressBar.SetFillAmount(GameApp.data.setting.MusicVolume);
						break;
					case AudioTypes.SFX:
						ProgressBar.SetFillAmount(GameApp.data.setting.SfxVolume);
						break;
				}
			}
		}

		public override void Select()
		{
			if (Focus != null)
			{
				Focus.SetActive(true);
			}

			if (Text != null)
			{
				Text.RefreshSelectColor(TextStates.Selected);
			}
		}

		public override void Deselect()
		{
			if (Focus != null)
			{
				Focus.SetActive(false);
			}

			if (Text != null)
			{
				Text.RefreshSelectColor(TextStates.Enabled);
			}
		}

		public override bool Decide()
		{
			return false;
		}

		public override void Cancel()
		{
		}

		public override void Execute()
		{
		}

		public void SoundUp()
		{
			switch (AudioType)
			{
				case AudioTypes.Master:
					// Each step moves the volume by 0.1 and clamps it to 0..1, so stepping up from
					// 0.95 gives 1.0, not 1.05. The setter then stores the value and Refresh
					// redraws the bar.
					var volumeValueMaster = Mathf.Clamp01(GameApp.data.setting.MasterVolume + 0.1f);
					GameApp.data.setting.SetMasterVolume(volumeValueMaster);
					Refresh();
					break;
				case AudioTypes.Music:
					var volumeValueMusic = Mathf.Clamp01(GameApp.data.setting.MusicVolume + 0.1f);
					GameApp.data.setting.SetMusicVolume(volumeValueMusic);
					Refresh();
					break;
				case AudioTypes.SFX:
					var volumeValueSfx = Mathf.Clamp01(GameApp.data.setting.SfxVolume + 0.1f);
					GameApp.data.setting.SetSFXVolume(volumeValueSfx);
					Refresh();
					break;
			}
		}

		public void SoundDown()
		{
			switch (AudioType)
			{
				case AudioTypes.Master:
					// Stepping down clamps the same way: 0.05 minus 0.1 gives 0, not -0.05.
					var volumeValueMaster = Mathf.Clamp01(GameApp.data.setting.MasterVolume - 0.1f);
					GameApp.data.setting.SetMasterVolume(volumeValueMaster);
					Refresh();
					break;
				case AudioTypes.Music:
					var volumeValueMusic = Mathf.Clamp01(GameApp.data.setting.MusicVolume - 0.1f);
					GameApp.data.setting.SetMusicVolume(volumeValueMusic);
					Refresh();
					break;
				case AudioTypes.SFX:
					var volumeValueSfx = Mathf.Clamp01(GameApp.data.setting.SfxVolume - 0.1f);
					GameApp.data.setting.SetSFXVolume(volumeValueSfx);
					Refresh();
					break;
			}
		}
	}
}
