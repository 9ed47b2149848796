// Mid-boss test: the saved stage Stage_04_MidBoss (built by the host) is started as the main scene starts it. Its
// MidBossRoom's wave spawns the mid-boss, which fights the player; its death ends the room, whose sequence unlocks the
// teleporter on.
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class MidBossTests : EngineTest
	{
		[Fact]
		public void MidBossFightsAndItsDeathEndsTheRoom()
		{
			StartStage(StageNames.Stage_04_MidBoss, null);
			BossCharacter boss = (BossCharacter)Object.FindObjectOfType(typeof(BossCharacter));
			StageTeleport teleport = (StageTeleport)Object.FindObjectOfType(typeof(StageTeleport));
			Assert.True(boss.IsMidBoss);
			Assert.Equal(BattleTypes.MidBoss, (BattleTypes)GameApp.data.progress.BattleType);
			Assert.True(teleport.IsLocked);

			// The mid-boss takes the player as its target and hits it.
			PlayerCharacter player = CharacterManager.playerCharacter;
			int health = player.MyVital.CurrentHealth;
			for (int i = 0; i < 600 && player.MyVital.CurrentHealth == health; i++)
			{
				EngineLoop.Frame();
			}
			Assert.Same(player.MyVital, boss.TargetVital);
			Assert.True(player.MyVital.CurrentHealth < health, "the mid-boss hits the player");

			// Once the player is over the hit, one blow at the mid-boss down to its last point.
			Frames(30);
			RunStagesTests.KillBoss();
			Assert.True(boss.MyVital.CheckDied());
			Assert.True(GameApp.data.progress.IsBattleEnd);
			Assert.False(teleport.IsLocked);
		}
	}
}
