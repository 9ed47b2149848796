// Play test: the game starts as the program starts it (the host's prefabs registered, then DefaultGameApp.Create),
// then a small battle place is built the way a scene would have it, and the player character, spawned by the game's
// PlayerCharacterSpawner from its prefab, walks on keyboard input and hits a monster that the game's spawner put there.
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class PlayTests : EngineTest
	{
		[Fact]
		public void PlayerWalksRightAndAttackHitsMonster()
		{
			BattleScene.Start();

			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.NotNull(player);
			Assert.True(player.collisionController.IsGrounded);
			Character monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			Assert.NotNull(monster);

			// Walk right with the game's key binding until the monster is within reach.
			KeyCode right = KeyOf(CommandNames.DirectionRight);
			float startX = player.position.x;
			Input.SetKey(right, true);
			for (int i = 0; i < 120 && player.position.x < monster.position.x - 1.2f; i++)
			{
				EngineLoop.Frame();
			}
			Input.SetKey(right, false);
			BattleScene.Frames(30);
			Assert.True(player.position.x > startX + 1f, "the player walked right");
			Assert.True(player.FacingRight);

			// Attack: the attack clip's event makes the weapon's attack area hit what is in front.
			int health = monster.MyVital.CurrentHealth;
			Assert.True(health > 0);
			KeyCode attack = KeyOf(CommandNames.Attack);
			Input.SetKey(attack, true);
			BattleScene.Frames(2);
			Input.SetKey(attack, false);
			BattleScene.Frames(30);
			Assert.True(monster.MyVital.CurrentHealth < health, "the attack hit the monster");
		}
	}
}
