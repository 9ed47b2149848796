// Menu tests: the title menu and the dialogs the host builds (example/Menus.cs), driven by the game's keys through
// the keyboard input: arrows move, Space decides, Escape cancels or pauses, Tab opens the menu.
using ObmeRix.Data.Game;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class MenuTests : EngineTest
	{
		[Fact]
		public void TheProgramGoesFromTheSplashToTheTitleMenu()
		{
			Assert.Equal(0, Program.Main(new string[] { "600" }));

			Assert.Equal(GameTitleScene.SCENE_NAME, XGameApp.ActiveSceneName);
			HUDTitleScene hud = (HUDTitleScene)Object.FindObjectOfType(typeof(HUDTitleScene));
			Assert.Equal(0, hud.ToggleGroup.SelectedIndex);
			Assert.True(hud.ToggleGroup.GetComponentInChildren<Toggle>().isOn);
		}

		[Fact]
		public void TitleStartPicksTheSaveSlotThenGoesToGameMain()
		{
			Start(GameTitleScene.SCENE_NAME);
			Press(KeyCode.DownArrow);
			Press(KeyCode.UpArrow);
			Press(KeyCode.Space);
			Assert.IsType<DialogSelectSaveSlot>(DialogManager.OpenedDialog);

			Press(KeyCode.Space);
			// The dialog closes two seconds after the choice, and the title goes on.
			Frames(150);
			Assert.Null(DialogManager.OpenedDialog);
			Assert.Equal(GameMainScene.SCENE_NAME, XGameApp.ActiveSceneName);
		}

		[Fact]
		public void SettingDialogChangesTheVolumeAndSavesIt()
		{
			OpenTitleSetting(0);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Escape);

			Assert.Equal(0.8f, GameApp.data.setting.MasterVolume, 3);
			GameApp.LoadGameData();
			Assert.Equal(0.8f, GameApp.data.setting.MasterVolume, 3);
		}

		[Fact]
		public void EasyModeChosenInTheSettingsLowersTheMonstersHit()
		{
			// The three volumes, then vibration, camera shake, damage text and Easy mode.
			OpenTitleSetting(0);
			for (int i = 0; i < 6; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);
			Press(KeyCode.Escape);
			Assert.True(GameApp.data.setting.EasyMode);

			// In battle the rat's hit takes half of its damage, which it takes whole with Easy mode off.
			BattleScene.Load();
			Battle.StopMonster();
			Battle.PlayerBeforeMonster();
			int health = Battle.Player.MyVital.CurrentHealth;
			Battle.MonsterAttacks();
			int damage = Data.JsonDataManager.FindHitmarkDataClone(HitmarkNames.RedHairRatAttack).Damage;
			Assert.Equal(health - Mathf.RoundToInt(damage * 0.5f), Battle.Player.MyVital.CurrentHealth);
		}

		[Fact]
		public void LanguagePanelPicksTheNextLanguage()
		{
			// The panel opens on the saved language, the first one.
			OpenTitleSetting(2);
			Assert.Equal(GameLanguages.English, GameApp.data.setting.GetLanguage());
			Press(KeyCode.DownArrow);
			Press(KeyCode.Space);

			Assert.Equal(GameLanguages.Korean, GameApp.data.setting.GetLanguage());
		}

		[Fact]
		public void InputPanelBindsTheNextKeyPressedToTheCommand()
		{
			OpenTitleSetting(1);
			// The first row is the jump.
			Press(KeyCode.Space);
			Press(KeyCode.K);
			Press(KeyCode.Escape);

			Assert.Equal((int)KeyCode.K, GameApp.data.input.InputKeyboard[CommandNames.Jump].Key);
			Assert.False(GameOption.IsChangigInputControl);
		}

		[Fact]
		public void DisplayPanelSetsTheChosenResolution()
		{
			OpenTitleSetting(3);
			// Three options, then the resolutions: the second one.
			for (int i = 0; i < 4; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);

			Assert.Equal(1600, GameOption.ScreenWidth);
			Assert.Equal(900, GameOption.ScreenHeight);
		}

		[Fact]
		public void PauseStopsTimeAndItsTitleChoiceGoesToTheTitle()
		{
			Start(GameMainScene.SCENE_NAME);
			Press(KeyCode.Escape);
			Assert.IsType<DialogPause>(DialogManager.OpenedDialog);
			Assert.Equal(0f, Time.timeScale);

			for (int i = 0; i < 5; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);
			Frames(5);

			Assert.Equal(GameTitleScene.SCENE_NAME, XGameApp.ActiveSceneName);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(DialogManager.OpenedDialog);
		}

		[Fact]
		public void PauseGiveUpRestartsFromTheFirstStage()
		{
			Start(GameMainScene.SCENE_NAME);
			GameOption.LockCharacterInput();
			GlobalEvent.Send(GlobalEventType.COMMAND_MOVE_NEXT_STAGE);
			Frames(30);
			Assert.Equal(StageNames.Tutorial_PrisonWeapon, GameApp.data.stage.CurrentStageName);

			Press(KeyCode.Escape);
			for (int i = 0; i < 4; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);
			Frames(30);

			Assert.Equal(StageNames.Tutorial_Prison, GameApp.data.stage.CurrentStageName);
			Assert.Equal(StageNames.Tutorial_Prison, ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).StageName);
		}

		[Fact]
		public void InformationKeyOpensTheMenuWithThePlayersStateAndClosesIt()
		{
			Start(GameMainScene.SCENE_NAME);
			Vital vital = CharacterManager.playerCharacter.MyVital;

			Press(KeyCode.Tab);
			DialogMenu menu = Assert.IsType<DialogMenu>(DialogManager.OpenedDialog);
			Assert.Equal(vital.HealthRate, menu.HPProgressBar.FillAmount, 2);
			Assert.NotEmpty(menu.StatTexts[1].Text.text);

			Press(KeyCode.Tab);
			Assert.Null(DialogManager.OpenedDialog);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void MenuRightAndLeftMoveTheDetailsThroughTheCoresAndTheGears()
		{
			Start(GameMainScene.SCENE_NAME);
			GameApp.data.core.Add(CoreNames.FlareBlitz, Grades.Normal);
			GameApp.data.core.Add(CoreNames.IgnitionWeapon, Grades.Normal);
			GameApp.data.gear.Add(GearNames.Calculator);
			GameApp.data.gear.Add(GearNames.ActionButton);
			Press(KeyCode.Tab);
			DialogMenu menu = Assert.IsType<DialogMenu>(DialogManager.OpenedDialog);
			UCCoreItemScrollView cores = menu.CoreItemScrollView;
			UCGearItemScrollView gears = menu.GearItemScrollView;

			Press(KeyCode.Space);
			Press(KeyCode.RightArrow);
			Assert.Equal(cores.MyCoreItems[1].CoreName, cores.CoreItemDesc.NameText.CoreName);
			Press(KeyCode.LeftArrow);
			Assert.Equal(cores.MyCoreItems[0].CoreName, cores.CoreItemDesc.NameText.CoreName);

			Press(KeyCode.Escape);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Space);
			Press(KeyCode.RightArrow);
			Assert.Equal(StringGetter.GetGearName(gears.MyGearItems[1].GearName), gears.GearItemDesc.NameText.Text.text);
			Press(KeyCode.LeftArrow);
			Assert.Equal(StringGetter.GetGearName(gears.MyGearItems[0].GearName), gears.GearItemDesc.NameText.Text.text);
		}

		[Fact]
		public void RiskLevelDialogLowersTheRiskForGems()
		{
			Start(GameMainScene.SCENE_NAME);
			for (int i = 0; i < 4; i++)
			{
				GameApp.data.stage.RiskLevelUp();
			}
			GameApp.data.currency.Add(CurrencyNames.Gem, 1000);
			// As Rio opens it: the floaty point, the price a level and the discount.
			Open(DialogNames.RiskLevel, CharacterManager.playerCharacter.transform, 300, 50);
			Press(KeyCode.RightArrow);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Space);

			Assert.Equal(1, GameApp.data.stage.RiskLevel);
			Assert.Equal(1000 - 250 * 3, GameApp.data.currency.Get(CurrencyNames.Gem));
			// At the lowest level there is nothing more to buy: it closes a second later.
			Frames(60);
			Assert.Null(DialogManager.OpenedDialog);
		}

		[Fact]
		public void DifficultyDialogChoosesAnUnlockedAssaultLevel()
		{
			Start(GameMainScene.SCENE_NAME);
			GameApp.data.stage.SetDifficulty(1);
			GameApp.data.stage.UpgradeMaxDifficulty();
			Open(DialogNames.Difficulty, null);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Space);
			Assert.Equal(2, GameApp.data.stage.GetDifficulty());

			// The next page is locked.
			Press(KeyCode.RightArrow);
			Press(KeyCode.Space);
			Assert.Equal(2, GameApp.data.stage.GetDifficulty());
		}

		[Fact]
		public void BluePrintDialogClosesOnTheDecideKey()
		{
			Start(GameMainScene.SCENE_NAME);
			bool closed = false;
			Open(DialogNames.BluePrint, null).SetClosedCallback(() => closed = true);
			Press(KeyCode.Space);

			Assert.True(closed);
			Assert.Null(DialogManager.OpenedDialog);
		}

		[Fact]
		public void ResearcherDialogTypesItsLinesThenCloses()
		{
			Start(GameMainScene.SCENE_NAME);
			DialogResearcher dialog = (DialogResearcher)Open(DialogNames.Researcher, null);
			string first = Data.JsonDataManager.FindStringClone("Researcher_Description1");
			Frames(first.Length * 3 + 60);
			Assert.Equal(first, dialog.TypingText.Text.text);
			Press(KeyCode.Space);
			Assert.NotEqual(first, dialog.TypingText.FullText);
			// The first press shows the whole line, the next one ends it.
			Press(KeyCode.Space);
			Press(KeyCode.Space);
			Assert.Null(DialogManager.OpenedDialog);
		}

		[Fact]
		public void SelectCoreDialogGivesThePickedCore()
		{
			Start(GameMainScene.SCENE_NAME);
			int[] candidates = CoreEx.PickCoreCandidates(CoreTypes.Electric, 3);
			// As a core showcase opens it: the core type and the candidates.
			DialogSelectCore dialog = (DialogSelectCore)Open(DialogNames.SelectCore, CoreTypes.Electric, candidates);
			Assert.Equal("Builds Electric stacks on enemies. When full, the enemy is shocked and takes more damage.",
				dialog.CoreTypeDescText.GetContent());
			Press(KeyCode.Space);
			Frames(40);

			Assert.Null(DialogManager.OpenedDialog);
			Assert.True(GameApp.data.core.ContainsKey(candidates[0].IntToEnum32<CoreNames>()));
		}

		[Fact]
		public void SelectWeaponEnhanceDialogBuysTheEnhance()
		{
			Start(GameMainScene.SCENE_NAME);
			GameApp.data.weapon.SetWeaponExceptChangeScene(WeaponNames.Chainsaw);
			GameApp.data.currency.Add(CurrencyNames.Chip, 1000);
			// As Hank outside opens it: the candidates first.
			XDialog dialog = DialogManager.Get(DialogNames.SelectWeaponEnhance);
			dialog.Open();
			((DialogSelectWeaponEnhance)dialog).SetCandidate(new EnhanceNames[] { EnhanceNames.ChainGrinder, EnhanceNames.ChainRake });
			dialog.Setup(null);
			Press(KeyCode.Space);
			Press(KeyCode.Space);

			Assert.Equal(2, GameApp.data.enhance.GetLevel(EnhanceNames.ChainGrinder));
			Assert.Equal(1000 - 100 - 200, GameApp.data.currency.Get(CurrencyNames.Chip));
		}

		[Fact]
		public void StartWeaponEnhanceDialogBuysAtTheSellersPriceThenCloses()
		{
			Start(GameMainScene.SCENE_NAME);
			GameApp.data.weapon.SetWeaponExceptChangeScene(WeaponNames.Chainsaw);
			GameApp.data.currency.Add(CurrencyNames.Coin, 100);
			// As Hank in the armory opens it: candidates, one description, his affinity and his price.
			XDialog dialog = DialogManager.Get(DialogNames.StartWeaponEnhance);
			dialog.Open();
			DialogStartWeaponEnhance enhance = (DialogStartWeaponEnhance)dialog;
			enhance.SetCandidate(new EnhanceNames[] { EnhanceNames.ChainGrinder, EnhanceNames.ChainRake });
			enhance.SetDescriptionCount(1);
			enhance.SetAffinity(0);
			enhance.SetCurrency(CurrencyNames.Coin, 30);
			dialog.Setup(null);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Space);
			Frames(60);

			Assert.Equal(1, GameApp.data.enhance.GetLevel(EnhanceNames.ChainRake));
			Assert.Equal(70, GameApp.data.currency.Get(CurrencyNames.Coin));
			Assert.Null(DialogManager.OpenedDialog);
		}

		[Fact]
		public void WeaponPassiveDialogBuysAndEquipsThePassive()
		{
			Start(GameMainScene.SCENE_NAME);
			GameApp.data.weapon.SetWeaponExceptChangeScene(WeaponNames.Katana);
			GameApp.data.currency.Add(CurrencyNames.Chip, 100);
			Open(DialogNames.SelectWeaponPassive, null);
			// Down to the second passive, right to its price button.
			Press(KeyCode.DownArrow);
			Press(KeyCode.RightArrow);
			Press(KeyCode.Space);

			Assert.True(GameApp.data.weapon.ContainsWeaponPassive(WeaponNames.Katana, WeaponPassiveNames.ClarityOfMind));
			Assert.Equal(WeaponPassiveNames.ClarityOfMind, GameApp.data.weapon.CurrentWeaponPassiveName);
			Assert.Equal(50, GameApp.data.currency.Get(CurrencyNames.Chip));
		}

		/// <summary>
		/// Opens a dialog as the map objects and people who own it do.
		/// </summary>
		private static XDialog Open(DialogNames dialogName, params object[] param)
		{
			XDialog dialog = DialogManager.Get(dialogName);
			dialog.Open();
			dialog.Setup(param);
			return dialog;
		}

		/// <summary>
		/// The game started as the program starts it, then the given scene loaded.
		/// </summary>
		internal static void Start(string sceneName)
		{
			Prefabs.Register();
			Stages.Register();
			SceneManager.RegisterScene(SplashScene.SCENE_NAME, () => { });
			SceneManager.RegisterScene(GameTitleScene.SCENE_NAME, Menus.BuildTitleScene);
			SceneManager.RegisterScene(GameMainScene.SCENE_NAME, Stages.BuildGameMainScene);
			DefaultGameApp.Create();
			Frames(5);
			SceneManager.LoadScene(sceneName);
			Frames(30);
		}

		/// <summary>
		/// At the title, the setting dialog open with the panel at the given choice.
		/// </summary>
		internal static void OpenTitleSetting(int panel)
		{
			Start(GameTitleScene.SCENE_NAME);
			Press(KeyCode.DownArrow);
			Press(KeyCode.Space);
			Assert.IsType<DialogSetting>(DialogManager.OpenedDialog);
			for (int i = 0; i < panel; i++)
			{
				Press(KeyCode.DownArrow);
			}
			Press(KeyCode.Space);
		}

		/// <summary>
		/// One press of a key, then the frames for the menus' move wait to pass.
		/// </summary>
		internal static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			EngineLoop.Frame();
			Input.SetKey(key, false);
			Frames(20);
		}
	}
}
