// Monster tests: a RedHairRat that the game's spawner puts near the player runs the ground monster's behaviour tree
// (put together by the host from the game's tasks): it takes the player as its target, walks to them and attacks,
// and the player's health drops; a target it has killed is dropped, and the monster goes back to patrolling.
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class MonsterTests : EngineTest
	{
		[Fact]
		public void MonsterChasesAndAttacksPlayer()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			MonsterCharacter monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			Assert.NotNull(player);
			Assert.NotNull(monster);

			float startDistance = monster.position.x - player.position.x;
			int health = player.MyVital.CurrentHealth;
			for (int i = 0; i < 300 && player.MyVital.CurrentHealth == health; i++)
			{
				EngineLoop.Frame();
			}

			Assert.Same(player.MyVital, monster.TargetVital);
			Assert.True(monster.position.x - player.position.x < startDistance - 1f, "the monster walked to the player");
			Assert.True(player.MyVital.CurrentHealth < health, "the monster's attack hit the player");
		}

		[Fact]
		public void DeadTargetIsDroppedAndMonsterPatrolsAgain()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			MonsterCharacter monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			player.MyVital.health.SetCurrentValue(1);
			for (int i = 0; i < 300 && !player.MyVital.CheckDied(); i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(player.MyVital.CheckDied(), "the monster killed the player");
			BattleScene.Frames(2);
			Assert.Null(monster.TargetVital);

			// With no target the tree goes on to the patrol (once the patrol's cooldown is over).
			float x = monster.position.x;
			for (int i = 0; i < 400 && Mathf.Abs(monster.position.x - x) < 0.5f; i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(Mathf.Abs(monster.position.x - x) >= 0.5f, "the monster patrols");
		}
	}
}
