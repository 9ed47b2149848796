// Details panel tests, in the host's stages started in the GameMain scene: standing at a gear of a bought multishop
// gear box (shop room) shows the gear details panel over it with that gear's name and level 1 (the player holds none),
// and the gear taken there is the one shown; standing at an armory locker shows its weapon's details, gone on leaving.
using System;
using System.Linq;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class DetailsPanelTests : EngineTest
	{
		[Fact]
		public void StandingAtAGearShowsItsDetails()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Add(CurrencyNames.Gem, 150));
			WalkRightTo(19f);
			Press(CommandNames.Interaction);
			Frames(60);

			WalkRightTo(21.5f);
			UIGearDetails details = (UIGearDetails)Object.FindObjectOfType(typeof(UIGearDetails));
			Assert.NotNull(details);
			string name = details.GearNameText.TextPro.text;
			Assert.False(string.IsNullOrEmpty(name));
			Assert.Equal(StringGetter.GetColorLevel(1), details.GearLevelText.TextPro.text);
			Press(CommandNames.Interaction);
			Assert.Equal(name, StringGetter.GetGearName(GameApp.data.gear.MyGears.Values.Single().TID));
		}

		[Fact]
		public void StandingAtAnArmoryLockerShowsItsWeaponDetails()
		{
			BattleScene.StartStage(StageNames.Armory, () => { });
			WalkRightTo(-4f);
			UIWeaponDetails details = (UIWeaponDetails)Object.FindObjectOfType(typeof(UIWeaponDetails));
			Assert.Equal(WeaponNames.Chainsaw, details.WeapoName);
			Assert.Equal("A five-hit combo, an air attack and a skill. The skill costs 30 mana.", details.WeaponDetailsText.TextPro.text);

			WalkRightTo(0.8f);
			Assert.Null((UIWeaponDetails)Object.FindObjectOfType(typeof(UIWeaponDetails)));
		}
	}
}
