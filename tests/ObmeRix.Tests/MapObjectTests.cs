// Map object tests, on the host's stages (Stage_01_01, Stage_01_02 and HankRoom) started in the GameMain scene as the
// game starts a saved stage, with the player moved by the keyboard: a killed elite's drops fly to the player and pay
// out; a bought item box takes its price and drops; the section's monsters, once dead, unlock the stage port; the port
// starts the room's battle, whose cleared wave ends the battle and brings out the reward; the reward taken (a core
// picked at the showcase, or the treasure box's gems) unlocks the stage door, which moves on to the next stage, or the
// teleporter, which does the same; and talking to an NPC opens the talk box, whose close runs the NPC's callback.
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
	public class MapObjectTests : EngineTest
	{
		[Fact]
		public void KilledEliteDropsGemsAndHealthThatFlyToPlayer()
		{
			// A stage whose section is cleared, and an elite spawned by name in front of the player, as spawners do.
			BattleScene.StartStage(StageNames.Stage_01_01, () => GameApp.data.progress.IsBattleReady = true);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Character elite = ResourceManager.SpawnPrefab<Character>("RedHairRatElite", player.position + new Vector3(1f, 0f, 0f));
			BattleScene.Frames(60);

			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);
			player.MyVital.health.SetCurrentValue(50);
			elite.MyVital.health.SetCurrentValue(1);
			// An elite may dodge or hold a barrier: the player attacks until it is dead.
			for (int i = 0; i < 10 && !elite.MyVital.CheckDied(); i++)
			{
				Press(CommandNames.Attack);
				BattleScene.Frames(30);
			}
			Assert.True(elite.MyVital.CheckDied(), "the player's attack killed the elite");
			int health = player.MyVital.CurrentHealth;

			// RedHairRatElite's drop: 9 gems (five pickups of one, the rest at once) and a health orb of 10.
			BattleScene.Frames(180);
			Assert.Equal(gems + 9, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.Equal(health + 10, player.MyVital.CurrentHealth);
		}

		[Fact]
		public void BoughtItemBoxTakesItsPriceAndDrops()
		{
			// The box on Stage_01_01's way costs 3 roses.
			BattleScene.StartStage(StageNames.Stage_01_01, () => GameApp.data.currency.Add(CurrencyNames.Rose, 5));
			int roses = GameApp.data.currency.Get(CurrencyNames.Rose);
			int before = Drops();

			WalkRightTo(-6.5f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(150);
			Assert.Equal(roses - 3, GameApp.data.currency.Get(CurrencyNames.Rose));
			Assert.True(Drops() > before, "one of the item box's drops flew to the player");
		}

		[Fact]
		public void DeadSectionMonstersUnlockStagePort()
		{
			BattleScene.StartStage(StageNames.Stage_01_01, null);
			StagePort port = (StagePort)Object.FindObjectOfType(typeof(StagePort));
			SectionDoor sectionDoor = (SectionDoor)Object.FindObjectOfType(typeof(SectionDoor));
			Assert.True(port.IsLocked);
			Assert.False(sectionDoor.IsLocked);

			// The section's entrance starts its monster and closes its door.
			WalkRightTo(-4.5f);
			MonsterCharacter monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			Assert.NotNull(monster);
			Assert.True(sectionDoor.IsLocked);

			monster.MyVital.Suicide();
			BattleScene.Frames(2);
			Assert.False(port.IsLocked);
			Assert.True(GameApp.data.progress.IsBattleReady);
			Assert.False(sectionDoor.IsLocked);
		}

		[Fact]
		public void StagePortStartsRoomBattleWhoseClearBringsReward()
		{
			// Saved with the port unlocked: the section's monsters are gone.
			BattleScene.StartStage(StageNames.Stage_01_01, () => GameApp.data.progress.IsBattleReady = true);
			StagePort port = (StagePort)Object.FindObjectOfType(typeof(StagePort));
			Assert.False(port.IsLocked);
			Assert.Null((MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter)));

			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(10);
			Assert.True(port.IsOperated);
			Assert.True(GameApp.data.progress.IsBattleStart);
			MonsterCharacter[] monsters = Object.FindObjectsOfType(typeof(MonsterCharacter)).Cast<MonsterCharacter>().ToArray();
			Assert.Equal(2, monsters.Length);

			foreach (MonsterCharacter monster in monsters)
			{
				monster.MyVital.Suicide();
			}
			BattleScene.Frames(60);
			Assert.True(GameApp.data.progress.IsBattleEnd);
			Assert.True(GameApp.data.stage.CheckClearedStage(StageNames.Stage_01_01));
			CoreShowcase showcase = (CoreShowcase)Object.FindObjectOfType(typeof(CoreShowcase));
			Assert.NotEqual(CoreTypes.None, showcase.CoreType);
			Assert.True(showcase.GetComponentInChildren<MapObjectSensor>().gameObject.activeSelf, "the reward can be taken");
		}

		[Fact]
		public void CoreShowcaseGivesPickedCoreAndUnlocksStageDoor()
		{
			// Saved after the battle: the reward is out, a core showcase.
			BattleScene.StartStage(StageNames.Stage_01_01, () => GameApp.data.progress.IsBattleEnd = true);
			CoreShowcase showcase = (CoreShowcase)Object.FindObjectOfType(typeof(CoreShowcase));
			CoreTypes coreType = showcase.CoreType;
			StageDoor door = (StageDoor)Object.FindObjectOfType(typeof(StageDoor));
			Assert.NotEqual(CoreTypes.None, coreType);

			// The showcase opens the core pick a moment after it is used; the pick closes it.
			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(70);
			Assert.NotNull(DialogManager.OpenedDialog);
			Press(CommandNames.Submit);
			BattleScene.Frames(40);

			Assert.Null(DialogManager.OpenedDialog);
			Assert.Contains(GameApp.data.core.Cores, core => core.GetCoreType() == coreType);
			Assert.True(GameApp.data.progress.IsGetReward);
			Assert.False(door.IsLocked);
		}

		[Fact]
		public void ReenteredStageShowsTheShowcaseCoreSavedForIt()
		{
			// Saved after the battle, with the showcase's core already picked and the reward not yet taken.
			BattleScene.StartStage(StageNames.Stage_01_01, () =>
			{
				GameApp.data.progress.IsBattleEnd = true;
				GameApp.data.progress.SetCoresForShowcase(new int[] { (int)CoreTypes.Frozen }, 1);
			});
			CoreShowcase showcase = (CoreShowcase)Object.FindObjectOfType(typeof(CoreShowcase));
			Assert.Equal(CoreTypes.Frozen, showcase.CoreType);
		}

		[Fact]
		public void TakenRewardUnlocksStageDoorWhichMovesToNextStage()
		{
			// Saved after the battle, on a stage reached through a door that showed gems: the treasure box is out.
			BattleScene.StartStage(StageNames.Stage_01_01, () =>
			{
				GameApp.data.stage.SetChapter(ChapterNames.Chapter1);
				GameApp.data.progress.IsBattleEnd = true;
				GameApp.data.stage.SetDoorStageRewardType(DoorStageRewardTypes.Currency);
				GameApp.data.stage.SetDoorStageRewardTID((int)CurrencyNames.Gem);
			});
			StageDoor door = (StageDoor)Object.FindObjectOfType(typeof(StageDoor));
			Assert.True(door.IsLocked);
			int gems = GameApp.data.currency.Get(CurrencyNames.Gem);

			// The box opens, its 20 gems fly to the player, and the door opens.
			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(120);
			Assert.Equal(gems + 20, GameApp.data.currency.Get(CurrencyNames.Gem));
			Assert.True(GameApp.data.progress.IsGetReward);
			Assert.False(door.IsLocked);

			WalkRightTo(11f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(StageNames.Stage_01_02, GameApp.data.stage.CurrentStageName);
			Assert.Equal(StageNames.Stage_01_01, GameApp.data.stage.PrevStageName);
		}

		[Fact]
		public void TakenRewardUnlocksTeleporterWhichMovesToNextStage()
		{
			// A stage left through its port's teleporter, saved after the battle like the one above.
			BattleScene.StartStage(StageNames.Stage_01_02, () =>
			{
				GameApp.data.stage.SetChapter(ChapterNames.Chapter1);
				GameApp.data.progress.IsBattleEnd = true;
				GameApp.data.stage.SetDoorStageRewardType(DoorStageRewardTypes.Currency);
				GameApp.data.stage.SetDoorStageRewardTID((int)CurrencyNames.Gem);
			});
			StageTeleport teleport = (StageTeleport)Object.FindObjectOfType(typeof(StageTeleport));
			Assert.True(teleport.IsLocked);

			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(30);
			Assert.False(teleport.IsLocked);

			WalkRightTo(11f);
			Press(CommandNames.Interaction);
			BattleScene.Frames(60);
			Assert.Equal(StageNames.Stage_01_03, GameApp.data.stage.CurrentStageName);
		}

		[Fact]
		public void TalkToNpcOpensTalkBoxWhoseCloseRunsCallback()
		{
			BattleScene.StartStage(StageNames.HankRoom, null);
			NPC hank = (NPC)Object.FindObjectOfType(typeof(NPC));
			bool closed = false;
			hank.OnClosedTalkCallback.AddListener(() => closed = true);

			WalkRightTo(-0.5f);
			Press(CommandNames.Talk);
			Assert.True(UITalkBox.Instance.IsOpened);
			Assert.True(GameOption.IsLockCharacterInput);

			// Each line: one press shows it whole, the next goes on.
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Assert.False(UITalkBox.Instance.IsOpened);
			Assert.True(closed);
			// Once the talk's cinematic has gone, the player moves again.
			BattleScene.Frames(60);
			Assert.False(GameOption.IsLockCharacterInput);
		}

		/// <summary>
		/// What the item box's table drops: gems, coins or chips.
		/// </summary>
		private static int Drops()
		{
			return GameApp.data.currency.Get(CurrencyNames.Gem) + GameApp.data.currency.Get(CurrencyNames.Coin)
				+ GameApp.data.currency.Get(CurrencyNames.Chip);
		}
	}
}
