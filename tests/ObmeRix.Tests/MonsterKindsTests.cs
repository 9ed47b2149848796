// Monster kind tests: in the small battle place, a kiting monster (GunRat, built by the host with the kiting tree)
// spawned near the player backs off along the ground to its kiting distance and shoots the player from there; a
// jumping monster (JumpSpider) force-jumps up onto the platform its target stands on, higher than it can jump.
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class MonsterKindsTests : EngineTest
	{
		[Fact]
		public void KitingMonsterKeepsItsDistanceAndShoots()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			MonsterCharacter gunRat = Spawn(player.position + new Vector3(-1.5f, 0f, 0f), CharacterNames.GunRat);
			float start = gunRat.position.x;

			bool shot = false;
			for (int i = 0; i < 240; i++)
			{
				EngineLoop.Frame();
				foreach (Projectile projectile in Object.FindObjectsOfType(typeof(Projectile)))
				{
					shot |= projectile.ProjectileName == ProjectileNames.Proj_GunRatFire;
				}
			}

			Assert.Same(player.MyVital, gunRat.TargetVital);
			Assert.True(gunRat.position.x < start - 1f, "it backed off, away from the player");
			float distance = Mathf.Abs(gunRat.position.x - player.position.x);
			Assert.InRange(distance, gunRat.chaseSystem.KitingMinDistance - 0.5f, gunRat.chaseSystem.KitingMaxDistance);
			Assert.True(shot, "it shot at the player");
		}

		[Fact]
		public void JumpingMonsterForceJumpsUpToItsTarget()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			// A platform that holds only from above, its top 2.25 above the floor's (the spider's own jump reaches 1.5); the
			// player stands on it.
			GameObject platform = new GameObject("Platform");
			platform.layer = GameLayer.Collision;
			platform.tag = GameTags.Through.ToString();
			platform.transform.position = new Vector3(player.position.x, 1f, 0f);
			platform.AddComponent<BoxCollider2D>().size = new Vector2(6f, 0.5f);
			player.transform.position = new Vector3(player.position.x, 2f, 0f);
			MonsterCharacter spider = Spawn(new Vector3(player.position.x - 1.5f, 0f, 0f), CharacterNames.JumpSpider);

			for (int i = 0; i < 300 && !(spider.position.y > 1.25f && spider.collisionController.IsGrounded); i++)
			{
				EngineLoop.Frame();
			}

			Assert.Same(player.MyVital, spider.TargetVital);
			Assert.True(spider.position.y > 1.25f && spider.collisionController.IsGrounded, "it stands on the platform");
			Assert.Equal(1, spider.abilitySystem.ForceJump.Index);
		}

		internal static MonsterCharacter Spawn(Vector3 position, CharacterNames name)
		{
			GameObject spawner = new GameObject(name + "Spawner");
			spawner.SetActive(false);
			spawner.transform.position = position;
			spawner.AddComponent<CharacterSpawnerInDev>().Monsters = new CharacterNames[] { name };
			spawner.SetActive(true);
			// The spawn point's effect comes first, and the monster 70% of its length later (game time, which a boss's
			// death slows); then its first frames.
			for (int i = 0; i < 120; i++)
			{
				BattleScene.Frames(1);
				foreach (MonsterCharacter monster in Object.FindObjectsOfType(typeof(MonsterCharacter)))
				{
					if (monster.Name == name)
					{
						BattleScene.Frames(2);
						return monster;
					}
				}
			}
			return null;
		}
	}
}
