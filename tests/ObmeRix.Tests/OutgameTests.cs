// Outgame tests, on the host's Armory stage started in the GameMain scene as the game starts a saved stage, with the
// player moved by the keyboard: an armory locker equips its weapon and swaps the player for one holding it, then lists
// the weapon's passives (Chainsaw's fourth bought and equipped there); Hank offers
// the weapon's first enhance, bought at his price; the doctor opens the difficulty dialog, as often as
// asked; Hank, first met, talks; the armory port moves on to the first in-game stage, which enters chapter 1;
// UncleMax's cooking buffs, kept in the save, are given to the player again when it spawns.
using System;
using System.Linq;
using ObmeRix.Data;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class OutgameTests : EngineTest
	{
		[Fact]
		public void ArmoryLockerEquipsItsWeaponAndSwapsPlayer()
		{
			BattleScene.StartStage(StageNames.Armory, null);
			PlayerCharacter before = CharacterManager.playerCharacter;
			Assert.Equal(WeaponNames.Blade, GameApp.data.weapon.CurrentWeaponName);

			WalkRightTo(-4f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(WeaponNames.Chainsaw, GameApp.data.weapon.CurrentWeaponName);
			Assert.NotSame(before, CharacterManager.playerCharacter);
			Assert.Equal(WeaponNames.Chainsaw, CharacterManager.playerCharacter.weaponSystem.WeaponName);
		}

		[Fact]
		public void ChainsawLockerSellsAndEquipsItsFourthPassive()
		{
			// The Chainsaw locker equips its weapon, then opens its passives: four cards, one a passive.
			BattleScene.StartStage(StageNames.Armory, () => GameApp.data.currency.Add(CurrencyNames.Chip, 100));
			WalkRightTo(-4f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(120);
			Press(CommandNames.Interaction);
			DialogSelectWeaponPassive dialog = (DialogSelectWeaponPassive)DialogManager.OpenedDialog;
			Assert.Equal(JsonDataManager.FindWeaponDataClone(WeaponNames.Chainsaw).WeaponPassives,
				dialog.WeaponPassiveCandidates.Select(card => card.WeaponPassiveName));

			// Once the dialog takes keys: down to the fourth passive, right to its price button to buy its next level (a
			// held weapon's passives start at 1), back left to equip it; a key is taken a moment after a direction.
			BattleScene.Frames(60);
			KeyCode submit = KeyOf(CommandNames.Submit);
			foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow,
				submit, KeyCode.LeftArrow, submit })
			{
				Press(key);
				BattleScene.Frames(15);
			}
			Assert.Equal(2, GameApp.data.weapon.GetWeaponPassiveLevel(WeaponNames.Chainsaw, WeaponPassiveNames.AcceleratedCharge));
			Assert.Equal(100 - JsonDataManager.FindWeaponPassiveDataClone(WeaponPassiveNames.AcceleratedCharge).Price,
				GameApp.data.currency.Get(CurrencyNames.Chip));
			Assert.Equal(WeaponPassiveNames.AcceleratedCharge, GameApp.data.weapon.CurrentWeaponPassiveName);
		}

		[Fact]
		public void HankSellsFirstEnhanceAtHisPrice()
		{
			BattleScene.StartStage(StageNames.Armory, () =>
			{
				GameApp.data.tutorial.Complete(TutorialNames.EnterChapter1);
				GameApp.data.affinity.Add(NpcNames.Hank, 1);
				GameApp.data.weapon.SetWeaponExceptChangeScene(WeaponNames.Chainsaw);
				GameApp.data.currency.Add(CurrencyNames.Chip, 10);
			});

			WalkRightTo(0.8f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.StartWeaponEnhance, DialogManager.OpenedDialog.DialogName);
			Press(CommandNames.Submit);
			BattleScene.Frames(60);

			Assert.Null(DialogManager.OpenedDialog);
			Assert.Equal(1, GameApp.data.enhance.GetCount(WeaponNames.Chainsaw));
			Assert.Equal(6, GameApp.data.currency.Get(CurrencyNames.Chip));
			Assert.True(((HankInArmory)Object.FindObjectOfType(typeof(HankInArmory))).IsOperated, "the offer is made once");
		}

		[Fact]
		public void DoctorOpensDifficultyDialogAgainOnceClosed()
		{
			BattleScene.StartStage(StageNames.Armory, () => GameApp.data.tutorial.Complete(TutorialNames.EnterArmory));
			DoctorInArmory doctor = (DoctorInArmory)Object.FindObjectOfType(typeof(DoctorInArmory));
			WalkRightTo(3f);
			for (int i = 0; i < 2; i++)
			{
				Press(CommandNames.Interaction);
				Assert.Equal(DialogNames.Difficulty, DialogManager.OpenedDialog.DialogName);
				Press(CommandNames.Cancel);
				BattleScene.Frames(30);
				Assert.Null(DialogManager.OpenedDialog);
				Assert.False(doctor.IsOperated);
			}
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.OpenDialogDifficulty));
		}

		[Fact]
		public void HankTalksWhenFirstMetAndArmoryPortEntersChapter1()
		{
			BattleScene.StartStage(StageNames.Armory, null);
			// Walking on meets Hank, whose talk opens by itself; its end completes the meeting.
			WalkRightTo(5f);
			Assert.Equal("This is the armory. Pick your weapon.", UITalkBox.Instance.TypingText.FullText);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.EnterArmory));

			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			Assert.True(GameOption.IsLockCharacterInput);
			BattleScene.Frames(150);
			Assert.Equal(StageNames.Stage_01_01, GameApp.data.stage.CurrentStageName);
			Assert.Equal(StageNames.Armory, GameApp.data.stage.PrevStageName);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.EnterChapter1));
		}

		[Fact]
		public void CookingGivesItsBuffAgainOnSpawnAndLevelsUpWhenBoughtTwice()
		{
			int buffTID = (int)BuffNames.Cooking_1_MoveSpeed;
			BattleScene.StartStage(StageNames.Armory, () => GameApp.data.cooking.Add(buffTID));
			BuffSystem buffs = CharacterManager.playerCharacter.buffSystem;
			Assert.Equal(1, buffs.Find(buffTID).Level);

			GameApp.data.cooking.Add(buffTID);
			Assert.Equal(2, buffs.Find(buffTID).Level);
		}
	}
}
