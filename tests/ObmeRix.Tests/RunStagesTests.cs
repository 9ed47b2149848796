// Stage chain tests, from Stage_01_03 on: each starts the game on a saved stage as the GameMain scene starts it (the
// save set up as the stage before it leaves it) and plays by keys through the stage's way on: the shop's teleporter
// to Stage_01_04, whose door leads to its door stage, whose door detours through the aircraft (Armstrong's talk opens
// its teleporter) to Stage_01_08, whose door detours through the meeting place; the phone booth's limousine to HonkCar,
// whose driver goes on, or its manhole to Sophia's laboratory; the first kill of the boss through its cinematic stage
// and the elevator to Stage_02_04; its blueprint and Stage_02_06's researcher, each opening its stage's teleporter; the
// mid-boss, whose death opens the teleporter on; and the final boss, whose clear raises the max difficulty and ends
// the run.
using System.Linq;
using ObmeRix.Example;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class RunStagesTests : EngineTest
	{
		[Fact]
		public void ShopTeleporterLeadsToStage0104WhoseDoorLeadsToItsDoorStage()
		{
			StartStage(StageNames.Stage_01_03, () => GameApp.data.stage.PrevStageTID = (int)StageNames.Stage_01_02);
			WalkRightTo(29f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.Stage_01_04);

			ClearBattleStage();
			AssertMovedTo(StageNames.Stage01_06_A);
			Assert.Equal(StageNames.Stage_01_08, GameApp.data.stage.NextStageName);
		}

		[Fact]
		public void DoorStageDetoursThroughAircraftWhereArmstrongOpensTeleporter()
		{
			StartStage(StageNames.Stage01_06_A, () => GameApp.data.stage.ClearedStage.Add((int)StageNames.Stage_01_04));
			ClearBattleStage();
			AssertMovedTo(StageNames.Aircraft);
			Assert.Equal(StageNames.Stage_01_08, GameApp.data.stage.NextStageName);

			// Stage_01_04 cleared: Armstrong holds the teleporter until his talk is over.
			StageTeleport teleport = ((StageTeleport)Object.FindObjectOfType(typeof(StageTeleport)));
			Assert.True(teleport.IsLocked);
			WalkRightTo(-4.5f);
			Talk();
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.GetOffAircraft));
			Assert.False(teleport.IsLocked);
			WalkRightTo(9f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.Stage_01_08);
		}

		[Fact]
		public void Stage0108DoorDetoursThroughMeetingPlace()
		{
			StartStage(StageNames.Stage_01_08, null);
			ClearBattleStage();
			AssertMovedTo(StageNames.MeetingPlace);
			Assert.Equal(StageNames.Stage_01_Boss, GameApp.data.stage.NextStageName);
		}

		[Fact]
		public void PhoneBoothCallsLimousineToHonkCarWhoseDriverGoesOn()
		{
			StartStage(StageNames.MeetingPlace, () => GameApp.data.stage.NextStageTID = (int)StageNames.Stage_01_Boss);
			MapObject limousine = ((PhoneBooth)Object.FindObjectOfType(typeof(PhoneBooth))).HonkCar;
			Assert.False(limousine.gameObject.activeSelf);

			WalkRightTo(-4.5f);
			Press(CommandNames.Interaction);
			Frames(60);
			Assert.True(limousine.gameObject.activeSelf);
			Assert.False(limousine.IsLocked);
			WalkRightTo(0f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.HonkCar);

			// Honk greets the player as the car starts; then the driver goes on.
			Talk();
			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.Stage_01_Boss);
		}

		[Fact]
		public void PhoneBoothTalkOpensManholeToSophiaLaboratory()
		{
			StartStage(StageNames.MeetingPlace, () =>
			{
				GameApp.data.stage.NextStageTID = (int)StageNames.Stage_01_Boss;
				GameApp.data.affinity.Add(NpcNames.Sophia, 1);
			});
			WalkRightTo(-4.5f);
			Press(CommandNames.Talk);
			Assert.True(((PhoneBooth)Object.FindObjectOfType(typeof(PhoneBooth))).ManholeCover.IsOperated);
			AssertMovedTo(StageNames.SophiaLaboratory, 240);

			WalkRightTo(4f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.Stage_01_Boss);
		}

		[Fact]
		public void FirstBossKillGoesThroughCinematicAndElevatorToChapter2()
		{
			StartStage(StageNames.Stage_01_Boss, null);
			KillBoss();
			AssertMovedTo(StageNames.Stage_01_Boss_Cinematic, 400);

			// The cinematic stage moves on by its own timer.
			AssertMovedTo(StageNames.Stage_01_Elevator, 300);
			WalkRightTo(0f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.Stage_02_04);
			Assert.Equal(ChapterNames.Chapter2, (ChapterNames)GameApp.data.stage.CurrentChapter);
		}

		[Fact]
		public void FinalBossClearRaisesMaxDifficultyAndEndsRun()
		{
			// The way on opens once the blueprint, unlocked by the reward, is picked up; on the next stage, once the
			// researcher's dialog is read to its end.
			StartStage(StageNames.Stage_02_04, null);
			UseStoryNPC(DialogNames.BluePrint);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.PickupBluePrint));
			AssertMovedTo(StageNames.Stage_02_06);
			UseStoryNPC(DialogNames.Researcher);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.LookInsideResearcher));
			AssertMovedTo(StageNames.Stage_04_MidBoss);
			KillBoss();
			WalkRightTo(6f);
			Press(CommandNames.Interaction);
			AssertMovedTo(StageNames.Stage_04_FinalBoss);
			Assert.Equal(0, GameApp.data.stage.MaxDifficulty);

			KillBoss();
			Assert.Equal(1, GameApp.data.stage.MaxDifficulty);
			Assert.Single(GameApp.data.statistics.GameClearTimes);
			// The clear ends the run: its data goes, and the game is back in HankRoom.
			AssertMovedTo(StageNames.HankRoom, 600);
			Assert.DoesNotContain((int)StageNames.Stage_04_FinalBoss, GameApp.data.stage.EnteredStage);
		}

		/// <summary>
		/// Plays a battle stage of the host (CreateBattleStage) to its door: the section's monster, the port's room
		/// battle, the reward, then the door.
		/// </summary>
		private static void ClearBattleStage()
		{
			WalkRightTo(-4.5f);
			((MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter))).MyVital.Suicide();
			Frames(10);
			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			for (int i = 0; i < 180 && Object.FindObjectsOfType(typeof(MonsterCharacter)).Length < 2; i++)
			{
				EngineLoop.Frame();
			}
			// The last one in is set up the frame after its spawn.
			Frames(2);
			foreach (MonsterCharacter monster in Object.FindObjectsOfType(typeof(MonsterCharacter)))
			{
				monster.MyVital.Suicide();
			}
			Frames(60);

			// The reward: a core showcase, whose pick opens a dialog, or a treasure box.
			WalkRightTo(8f);
			Press(CommandNames.Interaction);
			Frames(70);
			if (DialogManager.OpenedDialog != null)
			{
				Press(CommandNames.Submit);
			}
			Frames(60);
			Assert.True(GameApp.data.progress.IsGetReward);
			// The doors show their rewards: each a core type or a currency, never none.
			Assert.DoesNotContain(0, GameApp.data.progress.GetDoorRewards());
			WalkRightTo(11f);
			Press(CommandNames.Interaction);
		}

		/// <summary>
		/// Clears the battle stage, uses its story person (unlocked by the reward) to the end of its dialog, then the
		/// teleporter on.
		/// </summary>
		private static void UseStoryNPC(DialogNames dialogName)
		{
			ClearBattleStage();
			TutorialTests.Walk(CommandNames.DirectionLeft, () => CharacterManager.playerCharacter.position.x < 9.7f);
			Press(CommandNames.Interaction);
			Assert.Equal(dialogName, DialogManager.OpenedDialog.DialogName);
			for (int i = 0; i < 10 && DialogManager.OpenedDialog != null; i++)
			{
				Frames(60);
				Press(CommandNames.Submit);
			}
			Frames(10);
			WalkRightTo(11f);
			Press(CommandNames.Interaction);
		}

		private static void Talk()
		{
			Press(CommandNames.Talk);
			Assert.True(UITalkBox.Instance.IsOpened);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Frames(60);
		}

		/// <summary>
		/// Once the boss has taken the player as its target (its entrance over), one blow at it down to its last point.
		/// </summary>
		internal static void KillBoss()
		{
			BossCharacter boss = ((BossCharacter)Object.FindObjectOfType(typeof(BossCharacter)));
			for (int i = 0; i < 600 && boss.TargetVital == null; i++)
			{
				EngineLoop.Frame();
			}
			boss.MyVital.health.SetCurrentValue(1);
			Press(CommandNames.Attack);
			Frames(30);
			Assert.True(GameApp.data.progress.IsStageEnd);
		}

		/// <summary>
		/// Runs until the saved stage is the one given and its player has come in.
		/// </summary>
		private static void AssertMovedTo(StageNames stageName, int frames = 120)
		{
			for (int i = 0; i < frames && GameApp.data.stage.CurrentStageName != stageName; i++)
			{
				EngineLoop.Frame();
			}
			Assert.Equal(stageName, GameApp.data.stage.CurrentStageName);
			Frames(60);
			StageSystem stage = ((StageSystem)Object.FindObjectOfType(typeof(StageSystem)));
			Assert.Equal(stageName, stage.StageName);
			Assert.NotNull(CharacterManager.playerCharacter);
		}
	}
}
