// The save-slot card, the pause panels, the language, the menu's core and gear lists and play by pad, each from the
// game's start by keys (and a pad fed to the stand-in's input): what each keeps is read again from the save.
using ObmeRix.Data.Game;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.MenuTests;

namespace ObmeRix.Tests
{
	public class SaveSlotPadTests : EngineTest
	{
		[Fact]
		public void ChosenLanguageIsSavedWhenThePanelCloses()
		{
			OpenTitleSetting(2);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Space);
			Press(KeyCode.Escape);

			GameApp.LoadGameData();
			Assert.Equal(GameLanguages.Korean, GameApp.data.setting.GetLanguage());
		}

		[Fact]
		public void EscapeInAPausePanelClosesThatPanelAndSavesIt()
		{
			Start(GameMainScene.SCENE_NAME);
			Press(KeyCode.Escape);
			BattleScene.Frames(60);
			Press(KeyCode.Space);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Escape);

			Assert.IsType<DialogPause>(DialogManager.OpenedDialog);
			GameApp.LoadGameData();
			Assert.Equal(0.8f, GameApp.data.setting.MasterVolume, 3);
		}
	}
}
