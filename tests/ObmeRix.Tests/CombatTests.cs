// Combat tests: in the small battle place, the player's ammo weapon (Kill with the Gun, built by the host) spends a
// shot of its magazine per attack and reloads when it is empty, through the game's command system, attack entity,
// ammo system and ammo UI; a player with the Parrying trait parries a monster's attack (the rat's or the elite's) on
// the parry key, through the parry's animator state, clip event and parrying system; a flying monster's behaviour tree
// chases the player through the air.
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class CombatTests : EngineTest
	{
		// The battle place again, now entered with the Gun.
		private static PlayerCharacter EnterWithGun()
		{
			BattleScene.Start();
			GameApp.data.weapon.AddWeapon(WeaponNames.Gun);
			GameApp.data.weapon.SetWeapon(WeaponNames.Gun);
			UnityEngine.SceneManagement.SceneManager.LoadScene("TestBattle");
			BattleScene.Frames(30);
			return CharacterManager.playerCharacter;
		}

		[Fact]
		public void GunSpendsAShotPerAttackAndReloadsWhenEmpty()
		{
			PlayerCharacter player = EnterWithGun();
			Assert.Equal("Kill_Gun(Clone)", player.name);
			XAmmoEntity ammo = player.ammoSystem.Entities[0];

			// GunFire: a magazine of 6, reloaded all at once in 1 s.
			Assert.True(Attack(), "the gun fires");
			Assert.Equal(5, LoadedSlots(ammo));
			for (int i = 0; i < 5; i++)
			{
				Assert.True(Attack(), "the gun fires");
			}
			Assert.Equal(0, LoadedSlots(ammo));

			// The empty gun reloads by itself, with the reload bar over the player, and does not fire meanwhile.
			Assert.True(player.ammoSystem.CheckReloading(CharacterAttackTypes.Attack), "the gun reloads");
			Assert.NotNull(ammo.AmmoProgressBar);
			Assert.False(Attack(), "the reloading gun does not fire");
			BattleScene.Frames(30);
			Assert.False(player.ammoSystem.CheckReloading(CharacterAttackTypes.Attack), "the reload ended");

			Assert.True(Attack(), "the reloaded gun fires");
			Assert.Equal(5, LoadedSlots(ammo));

			// With a weapon core, the gun fires its projectile of the core's kind.
			GameApp.data.core.Add(CoreNames.IgnitionWeapon, Grades.Normal);
			Assert.True(Attack(), "the gun fires with its weapon core");
		}

		[Fact]
		public void FlatProjectileDamageAddsToTheGunsShot()
		{
			EnterWithGun();
			Battle.StopMonster();
			Vital monster = Battle.Monster.MyVital;
			int health = monster.CurrentHealth;
			Assert.True(Attack(), "the gun fires");
			int plain = health - monster.CurrentHealth;

			// A flat projectile bonus of 10 adds 10 to the next shot.
			Battle.Player.statSystem.Add(StatNames.FixedProjectileDamage, new StatModifier(10f, StatModType.Add));
			health = monster.CurrentHealth;
			Assert.True(Attack(), "the gun fires");
			Assert.Equal(plain + 10, health - monster.CurrentHealth);
		}

		[Theory]
		[InlineData(CharacterNames.RedHairRat)]
		[InlineData(CharacterNames.RedHairRatElite)]
		public void ParryAsTheMonsterAttacksStopsItsHit(CharacterNames kind)
		{
			BattleScene.Start(kind);
			PlayerCharacter player = CharacterManager.playerCharacter;
			Character monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			// The Parrying trait gives the Parrying stat that the parry needs.
			int parrying = (int)TraitNames.Parrying;
			GameApp.data.trait.Add((int)CharacterNames.Kill, parrying);
			GameApp.data.trait.Upgrade(parrying);
			GameApp.data.trait.SetTraitInPreset((int)CharacterTraitTypes.Defense, 1, parrying);
			int health = player.MyVital.CurrentHealth;

			for (int i = 0; i < 600 && !monster.characterAnimator.IsAttacking; i++)
			{
				EngineLoop.Frame();
			}
			Assert.True(monster.characterAnimator.IsAttacking, "the monster attacks");
			Input.SetKey(KeyCode.LeftShift, true);
			EngineLoop.Frame();
			Input.SetKey(KeyCode.LeftShift, false);
			BattleScene.Frames(10);

			// The monster's attack was cut before its hit, and the monster staggers.
			Assert.Equal(health, player.MyVital.CurrentHealth);
			Assert.True(monster.characterAnimator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Damage"),
				"the parried monster staggers");
		}

		[Fact]
		public void FlyingMonsterChasesThePlayerThroughTheAir()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			GameObject spawner = new GameObject("AirMonsterSpawner");
			spawner.SetActive(false);
			spawner.transform.position = new Vector3(-6f, 2f, 0f);
			spawner.AddComponent<CharacterSpawnerInDev>().Monsters = new CharacterNames[] { CharacterNames.Hornetis };
			spawner.SetActive(true);
			BattleScene.Frames(60);
			MonsterCharacter hornetis = null;
			foreach (MonsterCharacter monster in Object.FindObjectsOfType(typeof(MonsterCharacter)))
			{
				if (monster.Name == CharacterNames.Hornetis)
				{
					hornetis = monster;
				}
			}
			Vector3 start = hornetis.position;

			BattleScene.Frames(60);

			// It took the player for its target and flew toward them, down as well as across, without falling.
			Assert.Same(player.MyVital, hornetis.TargetVital);
			Assert.True(hornetis.position.x > start.x + 1f, "it flew toward the player");
			Assert.True(hornetis.position.y < start.y - 0.3f, "it flew down toward the player");
			Assert.False(hornetis.collisionController.IsGrounded, "it stays in the air");
		}

		/// <summary>
		/// Presses the attack key and waits half a second; true when a shot was fired meanwhile.
		/// </summary>
		private static bool Attack()
		{
			KeyCode key = (KeyCode)GameApp.data.input.GetInputDeviceControl(InputDevices.KeyBoard)[CommandNames.Attack].Key;
			Input.SetKey(key, true);
			EngineLoop.Frame();
			Input.SetKey(key, false);
			bool fired = false;
			for (int i = 0; i < 29; i++)
			{
				EngineLoop.Frame();
				fired |= (Projectile)Object.FindObjectOfType(typeof(Projectile)) != null;
			}
			return fired;
		}

		/// <summary>
		/// The shots the magazine UI shows loaded.
		/// </summary>
		private static int LoadedSlots(XAmmoEntity ammo)
		{
			int count = 0;
			foreach (Animator animator in ammo.AmmoGroup.AmmoAnimators)
			{
				if (!animator.GetBool("IsUse"))
				{
					count++;
				}
			}
			return count;
		}
	}
}
