// Shop tests, in the host's shop room (Stage_01_03) started in the GameMain scene as the game starts a saved stage,
// with the player moved by the keyboard: a double core showcase sells a core of the type it rolled; a price core
// showcase sells its core's upgrade for its price, and refuses a player who cannot pay; a gear box shows its price,
// takes it and gives a gear, which is then in the player's gear data; the multi box refuses a player who cannot pay,
// then sells an Active gear, which runs with its key and refuses while it cools down; a trading machine opens the
// trade dialog, whose row trades roses for gems while the player can pay; a gear printer, once used, shows its
// exchange slots, where a level of a gear the player holds prints the printer's gear; a multishop gear box, once
// bought, lets the player take one of its three gears.
using System;
using System.Linq;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class ShopTests : EngineTest
	{
		[Fact]
		public void DoubleCoreShowcaseSellsCoreOfItsRolledType()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Add(CurrencyNames.Gem, 150));
			DoubleCoreShowcase showcase = (DoubleCoreShowcase)Object.FindObjectOfType(typeof(DoubleCoreShowcase));
			CoreTypes coreType = showcase.CoreType;
			Assert.NotEqual(CoreTypes.None, coreType);
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);

			WalkRightTo(-6.2f);
			Press(CommandNames.Interaction);
			Assert.Equal(gems - 100, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.Empty(GameApp.data.core.Cores);
			// The core comes a second after the buy.
			BattleScene.Frames(70);
			Assert.NotEmpty(GameApp.data.core.Cores);
			Assert.All(GameApp.data.core.Cores, core => Assert.Equal(coreType, core.GetCoreType()));
			Assert.Equal(CoreTypes.None, showcase.CoreType);
		}

		[Fact]
		public void PriceCoreShowcaseSellsCoreUpgradeForItsPrice()
		{
			// The showcase shows an Electric core's upgrade, so it is lit for a player who holds one.
			BattleScene.StartStage(StageNames.Stage_01_03, () =>
			{
				GameApp.data.core.Add(CoreNames.ElectricWeapon, Grades.Normal);
				GameApp.data.currency.Add(CurrencyNames.Gem, 150);
			});
			PriceCoreShowcase showcase = (PriceCoreShowcase)Object.FindObjectOfType(typeof(PriceCoreShowcase));
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);
			int levels = ElectricLevels();

			WalkRightTo(-4f);
			Press(CommandNames.Interaction);
			Assert.Equal(gems - 100, GameApp.data.currency.Get(CurrencyNames.Gem));
			BattleScene.Frames(70);
			Assert.NotNull(DialogManager.OpenedDialog);
			Press(CommandNames.Submit);
			BattleScene.Frames(40);

			Assert.Null(DialogManager.OpenedDialog);
			Assert.True(ElectricLevels() > levels, "the picked Electric core went up a level");
			Assert.True(showcase.IsOperated);
			Assert.Equal(CoreTypes.None, showcase.CoreType);
		}

		[Fact]
		public void PriceCoreShowcaseRefusesPlayerWhoCannotPay()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () =>
			{
				GameApp.data.core.Add(CoreNames.ElectricWeapon, Grades.Normal);
				GameApp.data.currency.Set(CurrencyNames.Gem, 50);
			});
			PriceCoreShowcase showcase = (PriceCoreShowcase)Object.FindObjectOfType(typeof(PriceCoreShowcase));

			WalkRightTo(-4f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(70);
			Assert.Equal(50, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.False(showcase.IsOperated);
			Assert.Null(DialogManager.OpenedDialog);
		}

		[Fact]
		public void GearBoxTakesItsPriceAndGivesGear()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Add(CurrencyNames.Gem, 150));
			GearBox box = FindGearBox(GachaNames.Gear1);
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);
			Assert.Empty(GameApp.data.gear.MyGears);

			// At the box its price shows, white while the player can pay.
			WalkRightTo(0f);
			UIPriceInteraction price = (UIPriceInteraction)Object.FindObjectOfType(typeof(UIPriceInteraction));
			Assert.Equal("100", price.PriceText.TextPro.text);
			Assert.Equal(Color.white, price.PriceText.TextPro.color);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(gems - 100, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.Single(GameApp.data.gear.MyGears);
			Assert.True(box.IsOperated);
			Assert.Null((UIPriceInteraction)Object.FindObjectOfType(typeof(UIPriceInteraction)));

			// Once bought, the box gives no more.
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(gems - 100, GameApp.data.currency.Get(CurrencyNames.Gem));
		}

		[Fact]
		public void MultiGearBoxSellsForItsPriceAnActiveGearThatRunsWithItsKey()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Set(CurrencyNames.Gem, 50));
			GearBox box = FindGearBox(GachaNames.Multiple1);
			WalkRightTo(2f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(50, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.False(box.IsOperated);
			Assert.Empty(GameApp.data.gear.MyGears);

			// With the price in hand it sells; the seed rolls its Active grade, whose one gear is ActionButton.
			GameApp.data.currency.Add(CurrencyNames.Gem, 100);
			UnityEngine.Random.InitState(1);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(50, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.Equal(GearNames.ActionButton, GameApp.data.gear.ActiveGearName);

			// Its key applies its buff and spends a use; pressed again while it cools down, it does nothing.
			Press(CommandNames.ActiveGear);
			BattleScene.Frames(2);
			Assert.True(CharacterManager.playerCharacter.buffSystem.ContainsKey(BuffNames.ActionButton));
			Assert.Equal(2, GameApp.data.gear.ActiveGearCount);
			Press(CommandNames.ActiveGear);
			BattleScene.Frames(2);
			Assert.Equal(2, GameApp.data.gear.ActiveGearCount);
		}

		private static GearBox FindGearBox(GachaNames gacha)
		{
			return Object.FindObjectsOfType(typeof(GearBox)).Cast<GearBox>().First(box => box.GachaName == gacha);
		}

		[Fact]
		public void TradingMachineTradesRosesForGemsWhileThePlayerCanPay()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Add(CurrencyNames.Rose, 7));
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);

			WalkRightTo(4f);
			Press(CommandNames.Interaction);
			Assert.IsType<DlgTradeInformation>(DialogManager.OpenedDialog);
			// The dialog takes input a moment after it opens. The second trade is refused: 2 roses are left.
			BattleScene.Frames(70);
			Press(CommandNames.Submit);
			Press(CommandNames.Submit);
			Assert.Equal(2, GameApp.data.currency.Get(CurrencyNames.Rose));
			Assert.Equal(gems + 50, GameApp.data.currency.Get(CurrencyNames.Gem));

			// Closed, the machine can be used again.
			Press(CommandNames.Cancel);
			BattleScene.Frames(30);
			Assert.Null(DialogManager.OpenedDialog);
			Press(CommandNames.Interaction);
			Assert.IsType<DlgTradeInformation>(DialogManager.OpenedDialog);
		}

		[Fact]
		public void GearPrinterPrintsItsGearForALevelOfAHeldGear()
		{
			// The player holds, at level 1, every gear of the grades the printer prints, so its first slot trades one.
			GearNames[] held = { GearNames.GunScope, GearNames.OldSneakers, GearNames.Guracell, GearNames.WoodenShield,
				GearNames.Calculator, GearNames.StarBadge };
			BattleScene.StartStage(StageNames.Stage_01_03, () =>
			{
				foreach (GearNames gear in held)
				{
					GameApp.data.gear.Add(gear);
				}
			});
			GearNames printed = GearNames.None;
			GlobalEvent<GearNames>.Register(GlobalEventType.UI_GEAR_NOTICE_OPEN, gear => printed = gear);
			GearForExchange slot = ((GearPrinter)Object.FindObjectOfType(typeof(GearPrinter))).CurrencyGears[0];
			Assert.False(slot.gameObject.activeSelf);

			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.True(slot.gameObject.activeSelf, "the print shows the exchange slots");
			Assert.Equal(GearNames.None, printed);

			WalkRightTo(10.5f);
			Press(CommandNames.Interaction);
			Assert.Contains(printed, held);
			// The traded gear, at level 1, is gone; the printed one went up a level, to its most.
			Assert.Equal(held.Length - 1, GameApp.data.gear.MyGears.Count);
			Assert.Equal(Math.Min(2, ObmeRix.Data.JsonDataManager.FindGearDataClone(printed).MaxLevel),
				GameApp.data.gear.Find(printed).Level);
		}

		[Fact]
		public void MultishopGearBoxLetsThePlayerTakeOneOfItsGears()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Add(CurrencyNames.Gem, 150));
			MultishopGearBox box = (MultishopGearBox)Object.FindObjectOfType(typeof(MultishopGearBox));
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);

			WalkRightTo(19f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(gems - 100, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.True(GameApp.data.progress.ContainsUsedObject(box.SID), "the bought box is kept as used");
			Assert.Empty(GameApp.data.gear.MyGears);

			WalkRightTo(21.5f);
			Press(CommandNames.Interaction);
			Assert.Single(GameApp.data.gear.MyGears);
			// The other gears can no longer be taken.
			WalkRightTo(24f);
			Press(CommandNames.Interaction);
			Assert.Single(GameApp.data.gear.MyGears);
		}

		private static int ElectricLevels()
		{
			return GameApp.data.core.FindCoresByType(CoreTypes.Electric).Sum(core => core.Level);
		}
	}
}
