// NPC and dialog tests, on the host's stages started in the GameMain scene as the game starts a saved stage, with the
// player moved by the keyboard: an NPC met for the first time talks with its own lines, whose end completes its
// tutorial, and the stage's name shows by its string; Hank's armory offer has cards for the Blade and refuses the card
// his affinity locks; in the trait dialog Jack's first talk in JazzBar opens, a held upgrade buys a level once, whose
// trait changes a stat; affinity bought at the card of the dialog Armstrong opens in JazzBar unlocks Hank's offer; Hank outside comes with the stage's reward and sells an enhance once; a
// second character is picked in HankRoom, and the pick's prompt shown again keeps a language changed while it was
// shown; the currency printer prints a gem; a gear got is noticed.
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class NpcDialogTests : EngineTest
	{
		[Fact]
		public void NpcMetFirstTalksWithItsLinesAndCompletesItsTutorial()
		{
			BattleScene.StartStage(StageNames.HankRoom, null);
			Assert.Equal("Hank's Room",
				((UIStageName)Object.FindObjectOfType(typeof(UIStageName))).StageNameText.TextPro.text);

			WalkRightTo(3.8f);
			Press(CommandNames.Talk);
			Assert.True(UITalkBox.Instance.IsOpened);
			Assert.Equal("Welcome. Drop by whenever you're hungry.", UITalkBox.Instance.TypingText.FullText);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Assert.False(UITalkBox.Instance.IsOpened);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.MeetUncleMax));
		}

		[Fact]
		public void HankOffersBladeEnhancesAndRefusesTheCardHisAffinityLocks()
		{
			BattleScene.StartStage(StageNames.Armory, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.EnterChapter1);
				GameApp.data.affinity.Add(NpcNames.Hank, 1);
				GameApp.data.currency.Add(CurrencyNames.Chip, 10);
			});

			WalkRightTo(0.8f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.StartWeaponEnhance, DialogManager.OpenedDialog.DialogName);
			// At affinity 1 only the first card is open: the second refuses. A move holds the dialog's input a
			// moment (0.2 s), so the choice waits it out.
			Press(CommandNames.DirectionRight);
			BattleScene.Frames(15);
			Press(CommandNames.Submit);
			Assert.Equal(0, GameApp.data.enhance.GetCount(WeaponNames.Blade));
			Press(CommandNames.DirectionLeft);
			BattleScene.Frames(15);
			Press(CommandNames.Submit);
			BattleScene.Frames(60);
			Assert.Null(DialogManager.OpenedDialog);
			Assert.Equal(1, GameApp.data.enhance.GetCount(WeaponNames.Blade));
			Assert.Equal(6, GameApp.data.currency.Get(CurrencyNames.Chip));
		}

		[Fact]
		public void TraitDialogBuysALevelOnceWhoseTraitChangesAStatInPlay()
		{
			// Jack's first talk, in JazzBar, opens it.
			BattleScene.StartStage(StageNames.JazzBar, () => GameApp.data.currency.Add(CurrencyNames.Chip, 15));
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal(0f, player.statSystem.FindValue(StatNames.SkillDamage));
			WalkRightTo(-1.2f);
			Talk();
			Assert.Equal(DialogNames.CharacterTrait, DialogManager.OpenedDialog.DialogName);
			BattleScene.Frames(10);

			// The second card of the first row is Kill's SkillAttack: a held upgrade buys its level for 10 chips.
			Hold(CommandNames.Submit, 80);
			Assert.Equal(1, GameApp.data.trait.Find(TraitNames.SkillAttack).Level);
			Assert.Equal(5, GameApp.data.currency.Get(CurrencyNames.Chip));
			Assert.True(player.statSystem.FindValue(StatNames.SkillDamage) > 0f, "the trait's buff is on the player");
			// The next level costs 10 as well: refused.
			Hold(CommandNames.Submit, 80);
			Assert.Equal(1, GameApp.data.trait.Find(TraitNames.SkillAttack).Level);
			Assert.Equal(5, GameApp.data.currency.Get(CurrencyNames.Chip));
		}

		[Fact]
		public void AffinityBoughtAtArmstrongsCardUnlocksHanksOffer()
		{
			// Armstrong, in JazzBar, opens it once chapter 1 is entered.
			BattleScene.StartStage(StageNames.JazzBar, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.EnterChapter1);
				GameApp.data.currency.Add(CurrencyNames.Gem, 200);
			});
			WalkRightTo(-4.2f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.Affinity, DialogManager.OpenedDialog.DialogName);
			BattleScene.Frames(10);

			// Hank's card is the first: 100 gems, then 150, which the player can't pay.
			Hold(CommandNames.Submit, 80);
			Hold(CommandNames.Submit, 80);
			Assert.Equal(1, GameApp.data.affinity.FindAffinity(NpcNames.Hank));
			Assert.Equal(100, GameApp.data.currency.Get(CurrencyNames.Gem));
			Press(CommandNames.Cancel);
			BattleScene.Frames(30);

			// On through JazzBar's teleporter to the Armory, where Hank now offers.
			WalkRightTo(6f);
			Press(CommandNames.Interaction);
			for (int i = 0; i < 120 && GameApp.data.stage.CurrentStageName != StageNames.Armory; i++)
			{
				EngineLoop.Frame();
			}
			BattleScene.Frames(90);
			WalkRightTo(0.8f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.StartWeaponEnhance, DialogManager.OpenedDialog.DialogName);
		}

		[Fact]
		public void HankOutsideComesWithTheRewardAndSellsAnEnhanceOnce()
		{
			// Saved after the battle: the reward is out, a core showcase; 150 chips pay one enhance, not two.
			BattleScene.StartStage(StageNames.Stage_01_01, () =>
			{
				GameApp.data.progress.IsBattleEnd = true;
				GameApp.data.currency.Add(CurrencyNames.Chip, 150);
			});
			HankOutside hank = (HankOutside)Object.FindObjectOfType(typeof(HankOutside));
			Assert.True(hank.IsLocked);
			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(70);
			Press(CommandNames.Submit);
			BattleScene.Frames(40);
			Assert.False(hank.IsLocked, "the reward taken brings Hank out");

			WalkRightTo(13f);
			Press(CommandNames.Talk);
			Assert.Equal("Pick one enhance for your weapon.", UITalkBox.Instance.TypingText.FullText);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Assert.Equal(DialogNames.SelectWeaponEnhance, DialogManager.OpenedDialog.DialogName);
			BattleScene.Frames(70);
			Press(CommandNames.Submit);
			Press(CommandNames.Submit);
			Assert.Equal(1, GameApp.data.enhance.GetCount(WeaponNames.Blade));
			Assert.Equal(50, GameApp.data.currency.Get(CurrencyNames.Chip));
		}

		[Fact]
		public void SecondCharacterIsPickedInHankRoom()
		{
			BattleScene.StartStage(StageNames.HankRoom, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.MeetUncleMax);
				GameApp.data.tutorial.Complete(TutorialNames.MeetDjango);
			});
			// The pick of the character in play does nothing.
			PlayerCharacter kill = CharacterManager.playerCharacter;
			WalkRightTo(16.8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(30);
			Assert.Same(kill, CharacterManager.playerCharacter);

			WalkRightTo(19.3f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(30);
			Assert.Equal(CharacterNames.Darcy, GameApp.data.character.CurrentCharacterName);
			Assert.Equal(CharacterNames.Darcy, CharacterManager.playerCharacter.DataCharacter.Name);
			Assert.Equal(WeaponNames.Katana, CharacterManager.playerCharacter.weaponSystem.WeaponName);

			// And she is played: she walks on.
			WalkRightTo(22f);
			Assert.True(CharacterManager.playerCharacter.position.x >= 22f, "she walks");
		}

		[Fact]
		public void PickPromptShownAgainKeepsTheLanguageChangedWhileItWasShown()
		{
			BattleScene.StartStage(StageNames.HankRoom, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.MeetUncleMax);
				GameApp.data.tutorial.Complete(TutorialNames.MeetDjango);
			});
			NPCSensor sensor = ((NPCPlayer)System.Array.Find(Object.FindObjectsOfType(typeof(NPCPlayer)),
				pick => ((NPCPlayer)pick).CharacterName == CharacterNames.Darcy)).Sensor;
			WalkRightTo(19.3f);
			Assert.NotNull(sensor.Interaction);

			GameApp.data.setting.SetGameLanguage(GameLanguages.Korean);
			string korean = sensor.Interaction.Text.GetContent();
			Assert.Matches("[가-힣]", korean);

			TutorialTests.Walk(CommandNames.DirectionLeft, () => CharacterManager.playerCharacter.position.x < 12f);
			BattleScene.Frames(10);
			Assert.Null(sensor.Interaction);
			WalkRightTo(19.3f);
			Assert.Equal(korean, sensor.Interaction.Text.GetContent());
		}

		[Fact]
		public void CurrencyPrinterPrintsAGemWhenThePlayerWalksIn()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, null);
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);
			WalkRightTo(25f);
			Assert.Equal(gems + 1, GameApp.data.currency.Get(CurrencyNames.Gem));
		}

		[Fact]
		public void GearGotFromTheGearBoxIsNoticedByItsName()
		{
			BattleScene.StartStage(StageNames.Stage_01_03, () => GameApp.data.currency.Add(CurrencyNames.Gem, 150));
			WalkRightTo(0f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			GearNames gear = (GearNames)System.Linq.Enumerable.Single(GameApp.data.gear.MyGears.Keys);
			Assert.Equal(StringGetter.GetGearName(gear),
				((UIGearNotice)Object.FindObjectOfType(typeof(UIGearNotice))).GearNameTexts[0].Text.text);
		}

		private static void Talk()
		{
			Press(CommandNames.Talk);
			Assert.True(UITalkBox.Instance.IsOpened);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
		}

		private static void Hold(CommandNames command, int frames)
		{
			KeyCode key = KeyOf(command);
			Input.SetKey(key, true);
			BattleScene.Frames(frames);
			Input.SetKey(key, false);
			BattleScene.Frames(4);
		}
	}
}
