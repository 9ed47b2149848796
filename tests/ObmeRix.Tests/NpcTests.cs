// NPC tests, on the host's HankRoom started in the GameMain scene as the game starts a saved stage, with the player
// moved by the keyboard: UncleMax sells the first tier's dish for his price in gems, giving its buff to the player;
// Django lays out his gears, and the slot his affinity reaches sells its gear at its price.
using System;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class NpcTests : EngineTest
	{
		[Fact]
		public void UncleMaxSellsDishWhoseBuffPlayerGets()
		{
			BattleScene.StartStage(StageNames.HankRoom, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.MeetUncleMax);
				GameApp.data.currency.Add(CurrencyNames.Gem, 70);
			});
			int buffTID = GameApp.data.cooking.GetPickedCookingBuffs(0).CookingBuffs[0];

			WalkRightTo(3.8f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.UncleMaxCooking, DialogManager.OpenedDialog.DialogName);
			Press(CommandNames.Submit);
			BattleScene.Frames(60);

			Assert.Null(DialogManager.OpenedDialog);
			Assert.Equal(20, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.Equal(1, CharacterManager.playerCharacter.buffSystem.Find(buffTID).Level);
			Assert.True(((UncleMax)Object.FindObjectOfType(typeof(UncleMax))).IsOperated, "a bought dish leaves him operated");
		}

		[Fact]
		public void DjangoLaysOutGearsAndUnlockedSlotSellsItsGear()
		{
			BattleScene.StartStage(StageNames.HankRoom, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.MeetDjango);
				GameApp.data.affinity.Add(NpcNames.Django, 1);
				GameApp.data.currency.Add(CurrencyNames.Gem, 1000);
			});

			WalkRightTo(7.8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(90);
			GearNames[] gears = GameApp.data.gear.GetDjangoGearListInJazzBar();
			Assert.Equal(2, gears.Length);

			WalkRightTo(11f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(30);
			Assert.True(GameApp.data.gear.ContainsKey(gears[0]));
			int gems = 1000 - Data.JsonDataManager.FindGearDataClone(gears[0]).Price;
			Assert.Equal(gems, GameApp.data.currency.Get(CurrencyNames.Gem));

			// The second slot is beyond his affinity: locked.
			WalkRightTo(13.5f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(30);
			Assert.False(GameApp.data.gear.ContainsKey(gears[1]));
			Assert.Equal(gems, GameApp.data.currency.Get(CurrencyNames.Gem));
		}
	}
}
