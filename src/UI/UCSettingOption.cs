/*
 * Represents one on/off row in a settings list, bound to one of four settings by Option. Refresh
 * first decides whether the row should be visible. It then shows SelectedImage when the setting is
 * on (Execute) and hides it when the setting is off (Cancel). Decide flips the setting, refreshes
 * the row and returns the new value.
 */
namespace ObmeRix.UI
{
	public class UCSettingOption : UCSettingControlItem
	{
		public UCBaseImage	Focus;
		public UCBaseText	Text;

		public UCSettingControl	SettingControl;

		public UCBaseImage SelectedImage;

		public Options Option;

		public override Types Type
		{
			get { return Types.Option; }
		}

		public override void Setup()
		{
			Refresh();
		}

		public enum Options
		{
			Vibration,
			CameraShake,
			DamageText,
			EasyMode,
		}

		/// <summary>
		/// True only for the easy-mode row while the active scene is GameMain, game data is loaded
		/// and the stage difficulty is above 0. In every other case the row stays shown.
		/// </summary>
		private bool TryDeactivate()
		{
			if (Option != Options.EasyMode)
			{
				return false;
			}

			if (XGameApp.ActiveSceneName != "GameMain")
			{
				return false;
			}

			if (GameApp.data == null)
			{
				return false;
			}

			return GameApp.data.stage.Difficulty > 0;
		}

		public override void Refresh()
		{
			if (TryDeactivate())
			{
				// Changing visibility alters the list, so after each show or hide the parent
				// control rebuilds its items and reinitializes. When the row is already in the
				// wanted state, this step is skipped.
				if (this.ActiveInHierarchy)
				{
					this.SetActive(false);
					SettingControl.RefreshItems();
					SettingControl.Initialize();
				}
				return;
			}
			else if (this.ActiveInHierarchy == false)
			{
				this.SetActive(true);
				SettingControl.RefreshItems();
				SettingControl.Initialize();
			}

			if (Check())
			{
				Execute();
			}
			else
			{
				Cancel();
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

		public bool Check()
		{
			if (GameApp.data != null)
			{
				switch (Option)
				{
					case Options.Vibration:
						return GameApp.data.setting.Vibration;
					case Options.CameraShake:
						return GameApp.data.setting.CameraShake;
					case Options.DamageText:
						return GameApp.data.setting.ShowFloatyText;
					case Options.EasyMode:
						return GameApp.data.setting.EasyMode;
				}
			}
			// Without game data, every option reads as off.
			return false;
		}

		public override bool Decide()
		{
			bool result = false;
			if (GameApp.data != null)
			{
				switch (Option)
				{
					case Options.Vibration:
						GameApp.data.setting.SetVibration(!GameApp.data.setting.Vibration);
						result = GameApp.data.setting.Vibration;
						break;
					case Options.CameraShake:
						GameApp.data.setting.SetCameraShake(!GameApp.data.setting.CameraShake);
						result = GameApp.data.setting.CameraShake;
						break;
					case Options.DamageText:
						GameApp.data.setting.SetShowFloatyText(!GameApp.data.setting.ShowFloatyText);
						result = GameApp.data.setting.ShowFloatyText;
						break;
					case Options.EasyMode:
						GameApp.data.setting.SetEasyMode(!GameApp.data.setting.EasyMode);
						result = GameApp.data.setting.EasyMode;
						break;
				}
			}
			// Refresh runs even when no data was present. The image then shows the off state and
			// the method returns false.
			Refresh();
			return result;
		}

		public override void Cancel()
		{
			if (SelectedImage != null)
			{
				SelectedImage.SetActive(false);
			}
		}

		public override void Execute()
		{
			if (SelectedImage != null)
			{
				SelectedImage.SetActive(true);
			}
		}
	}
}
