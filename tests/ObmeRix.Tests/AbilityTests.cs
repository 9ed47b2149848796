// Ability tests: in the small battle place, the player character (Kill with the Blade, built by the host with its
// abilities) dashes, uses its skill, fires its sub weapon, charges an attack and fires an active core on keyboard
// input, through the game's command system, animator states, clip events and attack entities; a weapon swap respawns
// it with the new weapon's attacks and weapon passive; gears, traits and drones gained in the game data join it
// through its gear, trait and drone systems.
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class AbilityTests : EngineTest
	{
		[Fact]
		public void DashKeyMovesPlayerByDashVelocityAndAppliesDashBuff()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			float startX = player.position.x;

			Press(CommandNames.Dash);
			BattleScene.Frames(2);
			Assert.True(player.buffSystem.ContainsKey(BuffNames.KillDash), "the dash buff is on");
			BattleScene.Frames(12);

			// FV_KillDash: 22 units/s for 0.2 s in the facing direction.
			Assert.Equal(4.4f, player.position.x - startX, 1);
			BattleScene.Frames(10);
			Assert.False(player.buffSystem.ContainsKey(BuffNames.KillDash), "the dash buff ran out");
		}

		[Fact]
		public void SkillKeySpendsManaAndHitsMonster()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			Character monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			WaitForMonster(player, monster, 2.8f);
			int mana = player.MyVital.CurrentMana;
			int health = monster.MyVital.CurrentHealth;

			Press(CommandNames.Skill);
			BattleScene.Frames(40);

			Assert.Equal(mana - 30, player.MyVital.CurrentMana);
			Assert.True(monster.MyVital.CurrentHealth < health, "the skill hit the monster");
		}

		[Fact]
		public void SubWeaponFiresProjectileThatHitsMonster()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			Character monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			int mana = player.MyVital.CurrentMana;
			int health = monster.MyVital.CurrentHealth;

			Press(CommandNames.SubWeapon);
			Projectile projectile = null;
			for (int i = 0; i < 30 && projectile == null; i++)
			{
				EngineLoop.Frame();
				projectile = (Projectile)Object.FindObjectOfType(typeof(Projectile));
			}
			Assert.NotNull(projectile);
			float x = projectile.position.x;
			EngineLoop.Frame();
			Assert.True(projectile.position.x > x, "the projectile flies forward");
			BattleScene.Frames(30);

			Assert.Equal(mana - 20, player.MyVital.CurrentMana);
			Assert.True(monster.MyVital.CurrentHealth < health, "the projectile hit the monster");
			Assert.Null((Projectile)Object.FindObjectOfType(typeof(Projectile)));
		}

		[Fact]
		public void HeldAttackChargesAndReleaseHitsWithChargeAttack()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			Character monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			WaitForMonster(player, monster, 1.6f);
			int health = monster.MyVital.CurrentHealth;

			KeyCode attack = KeyOf(CommandNames.Attack);
			Input.SetKey(attack, true);
			BattleScene.Frames(70);
			Assert.True(player.chargeSystem.CheckCharged(), "holding the attack charges");
			Input.SetKey(attack, false);
			BattleScene.Frames(30);

			Assert.False(player.chargeSystem.CheckCharged());
			Assert.True(monster.MyVital.CurrentHealth <= health - 35, "the charge attack hit the monster");
		}

		[Fact]
		public void ActiveCoreKeyFiresHyperCoreOfGainedCore()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			Character monster = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			GameApp.data.core.Add(CoreNames.FlareBlitz, Grades.Normal);
			BattleScene.Frames(2);
			Assert.True(player.passiveSystem.ContainsKey(PassiveNames.IgnitionFlareBlitz), "the core's passive is on");
			Assert.Equal(new[] { HitmarkNames.IgnitionFlareBlitz }, player.coreSystem.HyperCoreHitmarks);

			WaitForMonster(player, monster, 3f);
			int mana = player.MyVital.CurrentMana;
			int health = monster.MyVital.CurrentHealth;
			Press(CommandNames.ActiveCore);
			BattleScene.Frames(40);

			Assert.Equal(mana - 40, player.MyVital.CurrentMana);
			Assert.True(monster.MyVital.CurrentHealth <= health - 50, "the hyper core hit the monster");
			Assert.True(player.coreSystem.CurrentAttackEntity.IsCooldown);
		}

		[Fact]
		public void WeaponSwapRespawnsPlayerWithNewAttacksAndWeaponPassive()
		{
			BattleScene.Start();

			// As the armory locker equips an owned weapon, with the weapon passive picked for it.
			GameApp.data.weapon.AddWeapon(WeaponNames.Chainsaw);
			GameApp.data.weapon.SetWeapon(WeaponNames.Chainsaw);
			GameApp.data.weapon.SetWeaponPassive(WeaponNames.Chainsaw, WeaponPassiveNames.CriticalChain);
			((PlayerCharacterSpawner)Object.FindObjectOfType(typeof(PlayerCharacterSpawner))).ChangePlayerCharacterWithWeapon();
			BattleScene.Frames(10);

			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal("Kill_Chainsaw(Clone)", player.name);
			Assert.Equal(5, player.attackSystem.WeaponEntity.Attacks.Length);
			Assert.Equal(HitmarkNames.ChainsawSkill, player.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill).HitmarkName);
			// CriticalChain gives a buff and a passive.
			Assert.True(player.passiveSystem.ContainsKey(PassiveNames.CriticalChain), "the weapon passive's passive is on");
			Assert.True(player.buffSystem.ContainsKey(BuffNames.CriticalChain), "the weapon passive's buff is on");
		}

		[Fact]
		public void WeaponEnhancesOwnedAtLevelTwoGiveTheirPassiveAndBuffAtLevelTwo()
		{
			BattleScene.Start();
			GameApp.data.weapon.AddWeapon(WeaponNames.Chainsaw);
			GameApp.data.weapon.SetWeapon(WeaponNames.Chainsaw);
			// Each level is a row of its own: both ChainGrinder rows name its passive, both TopBlade rows the AttackSpeed buff.
			foreach (EnhanceNames enhance in new[] { EnhanceNames.ChainGrinder, EnhanceNames.ChainGrinder2, EnhanceNames.TopBlade, EnhanceNames.TopBlade2 })
			{
				GameApp.data.enhance.Add((int)enhance);
			}
			((PlayerCharacterSpawner)Object.FindObjectOfType(typeof(PlayerCharacterSpawner))).ChangePlayerCharacterWithWeapon();
			BattleScene.Frames(10);

			PlayerCharacter player = CharacterManager.playerCharacter;
			PassiveEntity grinder = System.Array.Find(player.passiveSystem.GetComponentsInChildren<PassiveEntity>(),
				passive => passive.PassiveName == PassiveNames.ChainGrinder);
			Assert.Equal(2, grinder.Level);
			Assert.Equal(2, player.buffSystem.Find(BuffNames.AttackSpeed).Level);
		}

		[Fact]
		public void GearPassiveFiresOnItsTrigger()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			GameApp.data.gear.Add(GearNames.Calculator);
			Assert.True(player.passiveSystem.ContainsKey(PassiveNames.Calculator), "the gear's passive is on");

			// Calculator: picking up gems energizes the player; other currencies do not.
			GameApp.data.currency.Add(CurrencyNames.Chip, 5);
			Assert.False(player.buffSystem.ContainsKey(BuffNames.Energized));
			GameApp.data.currency.Add(CurrencyNames.Gem, 5);
			Assert.True(player.buffSystem.ContainsKey(BuffNames.Energized), "the passive gave its buff");
		}

		[Fact]
		public void ActiveGearKeyAppliesGearBuffThenCoolsDown()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			GameApp.data.gear.Add(GearNames.ActionButton);

			Press(CommandNames.ActiveGear);
			BattleScene.Frames(2);
			Assert.True(player.buffSystem.ContainsKey(BuffNames.ActionButton), "the active gear's buff is on");
			Assert.Equal(2, GameApp.data.gear.ActiveGearCount);

			// While the gear cools down (10 s) another press does nothing.
			BattleScene.Frames(400);
			Assert.False(player.buffSystem.ContainsKey(BuffNames.ActionButton), "the buff ran out");
			Press(CommandNames.ActiveGear);
			BattleScene.Frames(2);
			Assert.False(player.buffSystem.ContainsKey(BuffNames.ActionButton));
			Assert.Equal(2, GameApp.data.gear.ActiveGearCount);
		}

		[Fact]
		public void TraitSetInPresetGivesItsBuffAtTheTraitLevel()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			// A trait is learned at level 0 and bought up to level 1.
			int normalAttack = (int)TraitNames.NormalAttack;
			GameApp.data.trait.Add((int)CharacterNames.Kill, normalAttack);
			GameApp.data.trait.Upgrade(normalAttack);

			GameApp.data.trait.SetTraitInPreset((int)CharacterTraitTypes.Attack, 1, normalAttack);
			Assert.Equal(1, player.buffSystem.Find(BuffNames.NormalAttack).Level);
			GameApp.data.trait.Upgrade(normalAttack);
			Assert.Equal(2, player.buffSystem.Find(BuffNames.NormalAttack).Level);

			// Another trait in the slot takes the first one's buff away.
			int skillAttack = (int)TraitNames.SkillAttack;
			GameApp.data.trait.Add((int)CharacterNames.Kill, skillAttack);
			GameApp.data.trait.Upgrade(skillAttack);
			GameApp.data.trait.SetTraitInPreset((int)CharacterTraitTypes.Attack, 1, skillAttack);
			Assert.False(player.buffSystem.ContainsKey(BuffNames.NormalAttack));
			Assert.True(player.buffSystem.ContainsKey(BuffNames.SkillAttack));
		}

		[Fact]
		public void SelectedDroneSpawnsAndFollowsPlayer()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			int droneNo1 = (int)CharacterNames.DroneNo1;
			GameApp.data.drone.Add(droneNo1);
			GameApp.data.drone.Select(droneNo1);
			BattleScene.Frames(30);

			Drone drone = player.droneSystem.MyDrone;
			Assert.NotNull(drone);
			Assert.Same(player, drone.Owner);
			Assert.True(Vector2.Distance(drone.position, player.DronePoint.position) < 1f, "the drone went to the drone point");

			// Walking left (away from the monster) the drone keeps up.
			KeyCode left = KeyOf(CommandNames.DirectionLeft);
			Input.SetKey(left, true);
			BattleScene.Frames(40);
			Input.SetKey(left, false);
			BattleScene.Frames(30);
			Assert.True(player.position.x < -2f);
			Assert.True(Vector2.Distance(drone.position, player.DronePoint.position) < 1f, "the drone followed the player");

			GameApp.data.drone.Deselect(droneNo1);
			BattleScene.Frames(2);
			Assert.Null(player.droneSystem.MyDrone);
			Assert.False(drone.gameObject.activeInHierarchy);
		}

		private static void Press(CommandNames command)
		{
			KeyCode key = KeyOf(command);
			Input.SetKey(key, true);
			EngineLoop.Frame();
			Input.SetKey(key, false);
		}

		/// <summary>
		/// The monster walks to the player (its behaviour tree chases what it detects).
		/// </summary>
		private static void WaitForMonster(PlayerCharacter player, Character monster, float distance)
		{
			for (int i = 0; i < 300 && monster.position.x - player.position.x > distance; i++)
			{
				EngineLoop.Frame();
			}
		}
	}
}
