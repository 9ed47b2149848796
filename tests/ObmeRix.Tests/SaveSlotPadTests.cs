// The save-slot card, the pause panels, the language, the menu's core and gear lists and play by pad, each from the
// game's start by keys (and a pad fed to the stand-in's input): what each keeps is read again from the save.
using ObmeRix.Data;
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
		public void SlotCardShowsEmptyThenTheSavedGameAfterAPlay()
		{
			Start(GameTitleScene.SCENE_NAME);
			UCSelectSaveSlotCard card = OpenSaveSlot();
			Assert.True(card.EmptyText.gameObject.activeSelf);
			Assert.False(card.LevelText.gameObject.activeSelf);

			// The slot chosen, the first stage starts; the pause's title choice goes back.
			Press(KeyCode.Space);
			BattleScene.Frames(150);
			Press(KeyCode.Escape);
			BattleScene.Frames(60);
			for (int i = 0; i < 5; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);
			BattleScene.Frames(30);

			card = OpenSaveSlot();
			Assert.False(card.EmptyText.gameObject.activeSelf);
			Assert.Equal(StringGetter.GetStageName(GameApp.data.stage.CurrentStageTID), card.LocationText.Text.text);
			Assert.Equal("ASSAULT LEVEL " + GameApp.data.stage.GetDifficulty(), card.DifficultyText.Text.text);
			Assert.NotEmpty(card.LastSaveTimeText.Text.text);
		}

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

		[Fact]
		public void MenuListsAHeldCoreAndGearWithTheirDetails()
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, () =>
			{
				GameApp.data.core.Add(CoreNames.FlareBlitz, Grades.Normal);
				GameApp.data.gear.Add(GearNames.Calculator);
			});
			Press(KeyCode.Tab);
			BattleScene.Frames(60);
			DialogMenu menu = Assert.IsType<DialogMenu>(DialogManager.OpenedDialog);
			Press(KeyCode.Space);
			Assert.Equal(CoreNames.FlareBlitz, Assert.Single(menu.CoreItemScrollView.MyCoreItems).CoreName);
			Assert.True(menu.CoreItemScrollView.CoreItemDesc.gameObject.activeSelf);
			Assert.NotEmpty(menu.CoreItemScrollView.CoreItemDesc.NameText.Text.text);

			Press(KeyCode.Escape);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Space);
			UCGearItemDesc gear = menu.GearItemScrollView.GearItemDesc;
			Assert.True(gear.gameObject.activeSelf);
			Assert.False(menu.CoreItemScrollView.CoreItemDesc.gameObject.activeSelf);
			Assert.Equal(StringGetter.GetGearName(GearNames.Calculator), gear.NameText.Text.text);
		}

		private static UCSelectSaveSlotCard OpenSaveSlot()
		{
			Press(KeyCode.Space);
			return Assert.IsType<DialogSelectSaveSlot>(DialogManager.OpenedDialog).Cards[0];
		}
	}
}
