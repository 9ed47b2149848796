// Stage chain tests, played by keys: a new save, from the title's Start and its save slot, goes through the prologue's
// stages (the doctor's talk opens Tutorial_Prison's teleporter, the main weapon's step Tutorial_PrisonWeapon's, and
// brings the HUD back) to HankRoom and through its teleporter and JazzBar's to the Armory; a death with no revives
// restarts the scene on the stage the game went back to, whence, chapter 1 entered, JazzBar's Armstrong opens his
// affinity dialog; one with a revive left revives the player where it died and the stage goes on, and the death after
// it starts the new run at full health; the prison entered again with its step done has its way out open;
// Stage_01_02's operated port starts its room and the stage stays; and walking on at once from its arrival starts its
// section.
using System.Linq;
using ObmeRix.UI;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class StageChainTests : EngineTest
	{
		[Fact]
		public void NewSaveGoesThroughThePrologueToHankRoomAndTheArmory()
		{
			MenuTests.Start(GameTitleScene.SCENE_NAME);
			Press(CommandNames.Submit);
			Frames(20);
			Press(CommandNames.Submit);
			Frames(150);
			AssertStage(StageNames.Tutorial_Prison);

			// The teleporter opens once the doctor's talk is over.
			Assert.True(((StageTeleport)Object.FindObjectOfType(typeof(StageTeleport))).IsLocked);
			TutorialTests.Walk(CommandNames.DirectionLeft, () => UITalkBox.Instance.IsOpened);
			for (int i = 0; i < 10 && UITalkBox.Instance.IsOpened; i++)
			{
				Press(CommandNames.Submit);
			}
			Frames(10);
			Teleport(StageNames.Tutorial_PrisonWeapon);

			// The bottom HUD, hidden until the main weapon is in hand, comes back with the way out.
			Assert.Equal(new Vector2(0f, -400f), HUDCanvas.Instance.BottomHUD.anchoredPosition);
			Assert.True(((StageTeleport)Object.FindObjectOfType(typeof(StageTeleport))).IsLocked);
			Frames(60);
			Assert.Equal(Vector2.zero, HUDCanvas.Instance.BottomHUD.anchoredPosition);
			Assert.False(((StageTeleport)Object.FindObjectOfType(typeof(StageTeleport))).IsLocked);
			Teleport(StageNames.Tutorial_PrisonHallWay);
			Teleport(StageNames.Tutorial_ElectraOffice);
			Teleport(StageNames.Tutorial_Esperanza);

			// Electra met, the cinematic goes on, and its stage's timer after it.
			TutorialTests.Walk(CommandNames.DirectionRight,
				() => GameApp.data.stage.CurrentStageName == StageNames.Tutorial_Esperanza_Cinematic);
			Frames(30);
			AssertStage(StageNames.Tutorial_Esperanza_Cinematic);
			Frames(150);
			AssertStage(StageNames.Tutorial_FallToGround);
			Teleport(StageNames.HankRoom);
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.MeetElectra));
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.FallToGround));
			Teleport(StageNames.JazzBar, 28f);
			Teleport(StageNames.Armory, 6f);
		}

		[Fact]
		public void DeathWithNoRevivesRestartsOnTheStageTheGameWentBackTo()
		{
			// Past the prologue, the game goes back to HankRoom.
			BattleScene.StartStage(StageNames.Stage_01_01, () => GameApp.data.tutorial.CompleteAllPrologue());
			Assert.Equal(0, GameApp.data.character.ReviveCount);
			CharacterManager.playerCharacter.MyVital.Suicide();
			Frames(60);
			Assert.Equal(StageNames.Stage_01_01, ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).StageName);

			Frames(240);
			AssertStage(StageNames.HankRoom);

			// Chapter 1 was entered with Stage_01_01: on through JazzBar, Armstrong opens his affinity dialog.
			Assert.True(GameApp.data.tutorial.IsComplete(TutorialNames.EnterChapter1));
			Teleport(StageNames.JazzBar, 28f);
			WalkRightTo(-4.2f);
			Press(CommandNames.Interaction);
			Assert.Equal(DialogNames.Affinity, DialogManager.OpenedDialog.DialogName);
		}

		[Fact]
		public void DeathWithAReviveLeftRevivesAtTheSpotAndTheFinalDeathsRunStartsAtFullHealth()
		{
			BattleScene.StartStage(StageNames.Stage_01_01, () =>
			{
				GameApp.data.tutorial.CompleteAllPrologue();
				int revive = (int)TraitNames.Revive;
				GameApp.data.trait.Add((int)CharacterNames.Kill, revive);
				GameApp.data.trait.Upgrade(revive);
				GameApp.data.trait.SetTraitInPreset((int)CharacterTraitTypes.Defense, 1, revive);
				GameApp.data.character.ResetReviveCount();
			});
			StageSystem stage = (StageSystem)Object.FindObjectOfType(typeof(StageSystem));
			WalkRightTo(-6f);
			float x = CharacterManager.playerCharacter.position.x;
			CharacterManager.playerCharacter.MyVital.Suicide();
			Frames(100);
			// Revived with the Revive buff's 30 % of its health.
			Assert.Equal(30, CharacterManager.playerCharacter.MyVital.CurrentHealth);
			Frames(300);

			Assert.Equal(0, GameApp.data.character.ReviveCount);
			Assert.Same(stage, Object.FindObjectOfType(typeof(StageSystem)));
			Assert.Equal(StageNames.Stage_01_01, GameApp.data.stage.CurrentStageName);
			Assert.False(CharacterManager.playerCharacter.MyVital.CheckDied());
			Assert.Equal(x, CharacterManager.playerCharacter.position.x, 1);

			// The revive spent, the next death ends the run: the new one starts at full health.
			CharacterManager.playerCharacter.MyVital.Suicide();
			Frames(300);
			AssertStage(StageNames.HankRoom);
			Assert.Equal(CharacterManager.playerCharacter.MyVital.MaxHealth, CharacterManager.playerCharacter.MyVital.CurrentHealth);
		}

		[Fact]
		public void PrisonEnteredAgainWithTheDoctorMetHasItsWayOutOpen()
		{
			BattleScene.StartStage(StageNames.Tutorial_Prison, () => GameApp.data.tutorial.Complete(TutorialNames.MeetDoctorInPrison));
			Teleport(StageNames.Tutorial_PrisonWeapon);
		}

		[Fact]
		public void OperatedPortStartsTheRoomAndTheStageStaysWhileItsMonstersLive()
		{
			BattleScene.StartStage(StageNames.Stage_01_02, () => GameApp.data.progress.IsBattleReady = true);
			WalkRightTo(5f);
			Press(CommandNames.Interaction);
			Frames(120);

			Assert.True(((StagePort)Object.FindObjectOfType(typeof(StagePort))).IsOperated);
			MonsterCharacter[] monsters = Object.FindObjectsOfType(typeof(MonsterCharacter)).Cast<MonsterCharacter>().ToArray();
			Assert.Equal(2, monsters.Length);
			Assert.Equal(StageNames.Stage_01_02, GameApp.data.stage.CurrentStageName);

			// The room cleared, the port is done; the way on is still the teleporter, locked until the reward is taken.
			foreach (MonsterCharacter monster in monsters)
			{
				monster.MyVital.Suicide();
			}
			Frames(120);
			Assert.True(GameApp.data.progress.IsBattleEnd);
			Assert.Equal(StageNames.Stage_01_02, GameApp.data.stage.CurrentStageName);
			Assert.True(((StageTeleport)Object.FindObjectOfType(typeof(StageTeleport))).IsLocked);
		}

		[Fact]
		public void WalkingOnAtOnceFromStage0102sArrivalStartsItsSection()
		{
			// The player passes the section's trigger still immune after its spawn (its Vital off the Player layer).
			BattleScene.StartStage(StageNames.Stage_01_02, null, 10);
			Assert.False(CharacterManager.playerCharacter.MyVital.boxCollider2D.enabled);
			WalkRightTo(0f);
			Assert.Equal(4, Object.FindObjectsOfType(typeof(MonsterCharacter)).Length);
		}

		/// <summary>
		/// Walks to the stage's teleporter and uses it: the next stage starts with the player in it.
		/// </summary>
		private static void Teleport(StageNames next, float x = 8f)
		{
			WalkRightTo(x);
			Press(CommandNames.Interaction);
			for (int i = 0; i < 120 && GameApp.data.stage.CurrentStageName != next; i++)
			{
				EngineLoop.Frame();
			}
			Frames(30);
			AssertStage(next);
		}

		private static void AssertStage(StageNames stageName)
		{
			Assert.Equal(stageName, GameApp.data.stage.CurrentStageName);
			Assert.Equal(stageName, ((StageSystem)Object.FindObjectOfType(typeof(StageSystem))).StageName);
			Assert.NotNull(CharacterManager.playerCharacter);
		}
	}
}
