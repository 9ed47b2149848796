// The save-slot card, the pause panels, the language, the menu's core and gear lists and play by pad, each from the
// game's start by keys (and a pad fed to the stand-in's input): what each keeps is read again from the save.
using ObmeRix.Data;
using ObmeRix.Data.Game;
using ObmeRix.UI;
using UnityEngine;
using XInputDotNetPure;
using Xunit;
using static ObmeRix.Tests.MenuTests;

namespace ObmeRix.Tests
{
	public class SaveSlotPadTests : EngineTest
	{
		[Fact]
		public void SlotCardShowsEmptyThenTheSavedGameAfterAPlay()
		{
			// The title scene starts afresh here, so the first slot has no save yet: its empty
			// text shows and its level text is hidden.
			Start(GameTitleScene.SCENE_NAME);
			UCSelectSaveSlotCard card = OpenSaveSlot();
			Assert.True(card.EmptyText.gameObject.activeSelf);
			Assert.False(card.LevelText.gameObject.activeSelf);

			// The slot chosen, the first stage starts; the pause's title choice goes back.
			Press(KeyCode.Space);
			BattleScene.Frames(150);
			Press(KeyCode.Escape);
			BattleScene.Frames(60);
			// Five Down presses move the pause's selection to its title choice, which the Space
			// below picks.
			for (int i = 0; i < 5; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);
			BattleScene.Frames(30);

			// The card is read again after the return to the title, so its texts come from the
			// save the play wrote: the saved stage's name, and "ASSAULT LEVEL " followed by the
			// saved difficulty.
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

			// Reloading the save proves that closing the panel wrote the language picked one row
			// down, not only the setting held in memory.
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

			// Escape closed only the inner setting panel: the pause dialog is still the open one,
			// with its setting control hidden.
			DialogPause pause = Assert.IsType<DialogPause>(DialogManager.OpenedDialog);
			Assert.False(pause.SettingControl.Rect.activeSelf);
			GameApp.LoadGameData();
			// One Right press in the opened panel must leave 0.8 as the master volume in the
			// reloaded save, compared to 3 decimal places.
			Assert.Equal(0.8f, GameApp.data.setting.MasterVolume, 3);
		}

		[Fact]
		public void MenuListsAHeldCoreAndGearWithTheirDetails()
		{
			// The core and gear are added before the stage starts, so the menu lists them from the
			// start.
			BattleScene.StartStage(StageNames.Tutorial_Prison, () =>
			{
				GameApp.data.core.Add(CoreNames.FlareBlitz, Grades.Normal);
				GameApp.data.gear.Add(GearNames.Calculator);
			});
			Press(KeyCode.Tab);
			BattleScene.Frames(60);
			DialogMenu menu = Assert.IsType<DialogMenu>(DialogManager.OpenedDialog);
			Press(KeyCode.Space);
			// Single fails unless the added core is the only entry in the list.
			Assert.Equal(CoreNames.FlareBlitz, Assert.Single(menu.CoreItemScrollView.MyCoreItems).CoreName);
			Assert.True(menu.CoreItemScrollView.CoreItemDesc.gameObject.activeSelf);
			Assert.NotEmpty(menu.CoreItemScrollView.CoreItemDesc.NameText.Text.text);

			// Escape leaves the core list and Down moves to the gear entry; opening it must hide
			// the core description.
			Press(KeyCode.Escape);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Space);
			UCGearItemDesc gear = menu.GearItemScrollView.GearItemDesc;
			Assert.True(gear.gameObject.activeSelf);
			Assert.False(menu.CoreItemScrollView.CoreItemDesc.gameObject.activeSelf);
			Assert.Equal(StringGetter.GetGearName(GearNames.Calculator), gear.NameText.Text.text);
		}

		[Fact]
		public void PluggedPadDrivesThePlayerVibratesAndRebinds()
		{
			Start(GameMainScene.SCENE_NAME);
			PlayerCharacter player = CharacterManager.playerCharacter;
			float x = player.position.x;
			// The input system looks for pads every five seconds.
			Input.SetJoystickNames("Controller (Xbox One For Windows)");
			// The wait gives the pad search time to find the named pad before the stick is moved.
			BattleScene.Frames(300);
			Input.SetJoystickAxis(1, 0, 1f);
			BattleScene.Frames(30);
			// The stick is released before the check so the player stops.
			Input.SetJoystickAxis(1, 0, 0f);
			BattleScene.Frames(20);
			Assert.Equal(InputDevices.XBoxPad, GameApp.data.input.InputDevice);
			Assert.True(player.position.x > x + 1f, "the stick walks the player");
			JoystickVibrate.Instance.SetVibration(VibrateTypes.PlayerDamage);
			// Only the first motor value read from pad one is checked.
			XInputGamePad.GetVibration(PlayerGamePadIndex.One, out float motor, out _);
			Assert.Equal(0.8f, motor);

			// Start pauses; down to the key panel, open it, pick its first row (the jump) and press Y; B closes both.
			PressPad(7);
			BattleScene.Frames(60);
			// The stick is held down for a single frame, then released.
			Input.SetJoystickAxis(1, 1, -1f);
			BattleScene.Frames(1);
			Input.SetJoystickAxis(1, 1, 0f);
			BattleScene.Frames(20);
			PressPad(0);
			PressPad(0);
			PressPad(3);
			PressPad(1);
			PressPad(1);
			// With no dialog open, the next Y press reaches play, where the new binding makes it a
			// jump.
			Assert.Null(DialogManager.OpenedDialog);
			float y = player.position.y;
			PressPad(3);
			Assert.True(player.position.y > y + 0.3f, "Y jumps");
			GameApp.LoadGameData();
			Assert.Equal(3, GameApp.data.input.InputXboxPad[CommandNames.Jump].ButtonID);
		}

		public override void Dispose()
		{
			// Drops the XBoxPad joystick entry after each test of this class, then runs the base
			// teardown.
			GameOption.RemoveJoystickID(InputDevices.XBoxPad);
			base.Dispose();
		}

		/// <summary>
		/// Holds the button for exactly one engine frame, then waits 20 frames so each press is
		/// handled before the next.
		/// </summary>
		private static void PressPad(int button)
		{
			Input.SetJoystickButton(1, button, true);
			EngineLoop.Frame();
			Input.SetJoystickButton(1, button, false);
			BattleScene.Frames(20);
		}

		private static UCSelectSaveSlotCard OpenSaveSlot()
		{
			Press(KeyCode.Space);
			// Fails unless Space opened the save-slot dialog; the first card is returned.
			return Assert.IsType<DialogSelectSaveSlot>(DialogManager.OpenedDialog).Cards[0];
		}
	}
}
