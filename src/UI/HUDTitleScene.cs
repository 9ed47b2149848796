/*
 * Title menu screen. Each frame it feeds navigation input into a toggle group unless input is
 * blocked or a choice has been decided. Its public actions open the save-slot and settings
 * dialogs, cycle the language, change or quit the scene and open web pages. Opening a dialog
 * blocks input until that dialog's close callback restores it.
 */
using UnityEngine;

namespace ObmeRix.UI
{
	public class HUDTitleScene : XUIInputModule
	{
		public GameTitleScene Scene;

		public UIToggleGroup ToggleGroup;

		public override void Activate()
		{
			base.Activate();
			if (this.ToggleGroup != null)
			{
				// Restores the highlighted entry from the stored selection index whenever the
				// screen is activated.
				this.ToggleGroup.Select(this.m_selectedIndex);
			}
		}

		protected void LateUpdate()
		{
			if (this.InputBlock || this.m_isDecided)
			{
				return;
			}

			this.UpdateInput();
		}

		protected override void MoveUp()
		{
			this.ToggleGroup.MoveUp();
		}

		protected override void MoveDown()
		{
			this.ToggleGroup.MoveDown();
		}

		protected override void Decide()
		{
			base.Decide();
			this.ToggleGroup.Decide();
		}

		public void OpenDialogSelectSaveSlot()
		{
			// A dialog opens only when no other dialog is open, so repeated presses cannot stack
			// dialogs.
			if (DialogManager.OpenedDialog == null)
			{
				XDialog dialog = DialogManager.Get(DialogNames.SelectSaveSlot);
				if (dialog != null)
				{
					object[] objects = new object[0];
					dialog.Open();
					dialog.Setup(objects);
					// Any earlier close callback is reset before this screen's handler is
					// attached.
					dialog.ResetClosedCallback();
					dialog.SetClosedCallback(OnClosedDialogSelectSaveSlot);
					this.SetInputBlock(true);
				}
			}
		}

		private void OnClosedDialogSelectSaveSlot()
		{
			// After the save-slot dialog closes, the toggle selection is cancelled and the scene
			// change always follows with no delay.
			this.ToggleGroup.Cancel();
			this.ChangeScene();

			this.SetInputBlock(false);
		}

		public void OpenDialogSetting()
		{
			if (DialogManager.OpenedDialog == null)
			{
				XDialog dialog = DialogManager.Get(DialogNames.TitleScene);
				if (dialog != null)
				{
					object[] objects = new object[0];
					dialog.Open();
					dialog.Setup(objects);
					dialog.ResetClosedCallback();
					dialog.SetClosedCallback(OnClosedDialogSetting);
					this.SetInputBlock(true);
				}
			}
		}

		private void OnClosedDialogSetting()
		{
			this.ToggleGroup.Cancel();
			this.SetInputBlock(false);
		}

		public void ChangeLanguage()
		{
			GameApp.data.setting.NextLanguage();
			// The new language is saved immediately, so it persists in the stored game data.
			GameApp.SaveGameData();
		}

		public void ChangeScene()
		{
			this.Scene.ChangeSceneWithDelay(0.0f);
		}

		public void ChangeSceneWithDelay(float delay)
		{
			// Marks the choice as decided so LateUpdate stops reading input during the delay; the
			// no-delay ChangeScene does not set this flag.
			this.m_isDecided = true;
			this.Scene.ChangeSceneWithDelay(delay);
		}

		public void GameQuit()
		{
			this.Scene.GameQuit();
		}

		public void GoToSteam()
		{
			Application.OpenURL("https://store.example/app/game");
		}

		public void GoToKickStarter()
		{
			Application.OpenURL("https://crowdfunding.example/projects/game");
		}

		public void GoToFeedback()
		{
			Application.OpenURL("https://feedback.example/form");
		}
	}
}
