// Development GUI tests: in the GameMain scene of a development build, ` shows the development canvas, whose buttons
// open and close the development windows; H heals, [ and ] move the stage, and a click on a window's button does what
// its code does.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	/// <summary>
	/// The tests start the Tutorial_Prison stage and drive the canvas through Window, Click and
	/// Use. Window's canvas buttons toggle their window, so every opening has to be matched by a
	/// second press that closes it.
	/// </summary>
	public class DevelopTests : EngineTest
	{
		[Fact]
		public void BackQuoteShowsTheCanvasWhoseButtonsOpenAndCloseTheWindows()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			Press(KeyCode.BackQuote);
			// 0 is where the canvas sits while shown. The second BackQuote press moves it back to
			// 200.
			Assert.Equal(0f, DevelopmentCanvas.Instance.Rect.anchoredPosition.y);

			Window("DevelopStageGUI");
			Assert.Contains("<b>Stage</b>", GUILayout.Labels);
			// The same button again closes the stage window, after which no labels are drawn at
			// all.
			Window("DevelopStageGUI");
			Assert.Empty(GUILayout.Labels);

			Press(KeyCode.BackQuote);
			Assert.Equal(200f, DevelopmentCanvas.Instance.Rect.anchoredPosition.y);
		}

		[Fact]
		public void PlayerWindowDamagesAndHHeals()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			Vital vital = CharacterManager.playerCharacter.MyVital;
			// The health is read before the damage, so the H press is checked against the exact
			// value it started from.
			int health = vital.CurrentHealth;
			Press(KeyCode.BackQuote);
			Window("DevelopPlayerGUI");

			Click("Player Damage 10");
			Assert.Equal(health - 10, vital.CurrentHealth);
			Press(KeyCode.H);
			Assert.Equal(health, vital.CurrentHealth);
		}

		[Fact]
		public void PlayerWindowsGridsPickTheCurrencyTabAndTheGemItAdds()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);
			Press(KeyCode.BackQuote);
			Window("DevelopPlayerGUI");

			// The order matters: the Currency tab first, then the Gem to add, then the amount
			// button.
			Click("Currency");
			Click("Gem");
			Click("Add 1,000");
			Assert.Equal(gems + 1000, GameApp.data.currency.Get(CurrencyNames.Gem));
		}

		[Fact]
		public void SettingTabsMusicSliderSetsTheMusicVolumeOfTheStagesMusicPlayer()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			AudioSource music = ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).BGMPlayer.Source;
			Press(KeyCode.BackQuote);
			Window("DevelopPlayerGUI");

			Click("Setting");
			// The slider at index 1 is set to 0.5. The frame after it lets the setting reach the
			// music player, so with a master volume of 0.8 the source plays at 0.4, compared to
			// four decimal places.
			GUILayout.Slide(1, 0.5f);
			Frames(1);
			Assert.Equal(0.5f, GameApp.data.setting.MusicVolume);
			Assert.Equal(GameApp.data.setting.MasterVolume * 0.5f, music.volume, 4);
		}

		[Fact]
		public void BracketsMoveToTheNextAndPreviousStage()
		{
			StartStage(StageNames.Tutorial_Prison, null);

			Press(KeyCode.RightBracket);
			// Thirty frames give the next stage time to load before its StageSystem is looked up.
			Frames(30);
			Assert.Equal(StageNames.Tutorial_PrisonWeapon, ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).StageName);
			Press(KeyCode.LeftBracket);
			Frames(30);
			Assert.Equal(StageNames.Tutorial_Prison, ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).StageName);
		}

		[Fact]
		public void OneButtonOfEachWindowDoesItsWork()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			Press(KeyCode.BackQuote);
			int cores = GameApp.data.core.CoreCount;
			int drones = GameApp.data.drone.Count;

			// Each Use closes its window again after the click, so the next Use opens only its own
			// window.
			Use("DevelopStageGUI", "증가");
			Assert.Equal(1, GameApp.data.stage.RiskLevel);
			Use("DevelopCharacterGUI", "레벨 업");
			Assert.Equal(2, GameApp.data.character.Level);
			Use("DevelopCoreGUI", "현재 코어 타입 모두 강화");
			Assert.True(GameApp.data.core.CoreCount > cores);
			Use("DevelopDroneGUI", "Add");
			Assert.Equal(drones + 1, GameApp.data.drone.Count);

			// The stat window, updated live, shows the max mana the gear gives.
			Window("DevelopStatGUI");
			Click("실시간 업데이트");
			Use("DevelopGearGUI", "기어 모두 획득");
			Assert.True(GameApp.data.gear.Count > 0);
			CharacterStat maxMana = CharacterManager.playerCharacter.statSystem.Find(StatNames.FixedMaxMana);
			// The final value of the fixed max mana stat must be among the labels, drawn in bold.
			Assert.Contains("<b>" + maxMana.CalculateFinalValueText() + "</b>", GUILayout.Labels);
		}

		[Fact]
		public void CoreWindowsLevelDownRemovesALevelOneWeaponCoreOnce()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			int electricWeapon = BitConvert.Enum32ToInt(CoreNames.ElectricWeapon);
			int removals = 0;
			// Only removals of the electric weapon core are counted, so removals of other cores do
			// not move the count.
			GlobalCallback<int> onRemoved = tid => removals += tid == electricWeapon ? 1 : 0;
			GlobalEvent<int>.Register(GlobalEventType.PLAYER_CORE_REMOVED, onRemoved);
			// GlobalEvent registrations outlive the test, so the handler is unregistered even when
			// an assertion fails.
			try
			{
				Press(KeyCode.BackQuote);
				Window("DevelopCoreGUI");
				// The Electric tab's first core is its weapon core.
				Click("Add");
				Assert.True(GameApp.data.core.ContainsKey(electricWeapon));
				// A level-one core leveled down is removed entirely, and exactly one removal event
				// is sent.
				Click("LevelDown");
				Assert.False(GameApp.data.core.ContainsKey(electricWeapon));
				Assert.Equal(1, removals);
			}
			finally
			{
				GlobalEvent<int>.Unregister(GlobalEventType.PLAYER_CORE_REMOVED, onRemoved);
			}
		}

		[Fact]
		public void DroneWindowsWeaponSelectKeepsTheDroneOut()
		{
			StartStage(StageNames.Tutorial_Prison, null);
			Press(KeyCode.BackQuote);
			Window("DevelopDroneGUI");
			Click("Add");
			Click("Select");
			Frames(30);
			Drone drone = CharacterManager.playerCharacter.droneSystem.MyDrone;
			Assert.NotNull(drone);

			// After Show Weapons, the window's Add and Select act on the drone weapons rather than
			// on the drones.
			Click("Show Weapons");
			Click("Add");
			Click("Select");
			Assert.Equal(BitConvert.Enum32ToInt(WeaponNames.WeaponDroneNo2), GameApp.data.droneWeapon.Current);
			// The drone out is not taken for another one and spawned anew.
			Assert.Same(drone, CharacterManager.playerCharacter.droneSystem.MyDrone);
			// The drone is still active, not only still referenced.
			Assert.True(drone.gameObject.activeSelf);
		}

		/// <summary>
		/// A click on the canvas's button for the window, which switches it.
		/// </summary>
		private static void Window(string name)
		{
			// The button is found by its game object name, and First throws if no child has it.
			// Its onClick is invoked directly, then a frame passes so the GUI redraws.
			DevelopmentCanvas.Instance.GetComponentsInChildren<Button>().First(b => b.name == name).onClick.Invoke();
			Frames(1);
		}

		private static void Click(string text)
		{
			// A frame passes after the click, so its effect has run and the next labels are drawn
			// before anything is asserted.
			GUILayout.Click(text);
			Frames(1);
		}

		private static void Use(string window, string button)
		{
			Window(window);
			Click(button);
			Window(window);
		}
	}
}
