// Control tests, from the game's start and by keys: a weapon swap at an armory locker leaves the new player in control
// and at the locker, with no fault logged; the player jumps once more in the air until it lands; a dash spends the dash
// count, and a dash is refused until its cooldown gives it back; the Revive trait brings a killed player back once;
// the Ignition weapon core stacks on a monster hit by hit up to a burn; a monster's stack is reset when the monster, not
// another character, loses the stack's buff; Darcy's Cleave stuns a monster she hits.
using System.Linq;
using UnityEngine;
using Xunit;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class ControlTests : EngineTest
	{
		[Fact]
		public void LockerSwapLeavesPlayerInControlAtTheLocker()
		{
			string log = Logged(() =>
			{
				BattleScene.StartStage(StageNames.Armory, null);
				WalkRightTo(-4f);
				Press(CommandNames.Interaction);
				BattleScene.Frames(120);
			});

			// Both spawns went without a fault or a stat given twice.
			Assert.DoesNotContain("Exception", log);
			Assert.DoesNotContain("already added same stat", log);

			// The equip animation ended and gave the input back; the new player senses the locker it stands at.
			PlayerCharacter player = CharacterManager.playerCharacter;
			Assert.Equal(WeaponNames.Chainsaw, player.weaponSystem.WeaponName);
			Assert.False(GameOption.IsLockCharacterInput, "the input is given back");
			Assert.Contains(Object.FindObjectsOfType(typeof(MapObjectSensor)).Cast<MapObjectSensor>().ToArray(), s => s.IsSense);
			float x = player.position.x;
			WalkRightTo(x + 1f);
			Assert.True(player.position.x > x + 0.9f, "the new player walks");
			// The player swapped out (ForceDespawn) left the character manager.
			Assert.Single(CharacterManager.Instance.m_characters, c => c is PlayerCharacter);
		}

		[Fact]
		public void AirJumpOnceUntilLanding()
		{
			Battle.Start();
			PlayerCharacter player = Battle.Player;
			float ground = player.position.y;
			for (int landing = 0; landing < 2; landing++)
			{
				// A short hop (1.6 high), a second jump while rising, and a third press that is refused.
				Press(CommandNames.Jump);
				Frames(2);
				Press(CommandNames.Jump);
				Frames(6);
				Assert.True(player.position.y > ground + 1.9f, "the air jump lifted the player above a hop");
				float y = player.position.y;
				Press(CommandNames.Jump);
				Frames(12);
				Assert.True(player.position.y < y - 0.5f, "no third jump");
				Battle.Seconds(1f);
				Assert.Equal(ground, player.position.y, 2);
			}
		}

		[Fact]
		public void DashSpendsItsCountUntilTheCooldownGivesItBack()
		{
			Battle.Start();
			PlayerCharacter player = Battle.Player;
			Assert.Equal(1, player.abilitySystem.Dash.CurrentDashCount);
			Press(CommandNames.Dash);
			Assert.Equal(0, player.abilitySystem.Dash.CurrentDashCount);

			// Kill's dash: one, given back 0.6 s after it.
			Battle.Seconds(0.4f);
			float x = player.position.x;
			Press(CommandNames.Dash);
			Frames(10);
			Assert.True(player.position.x - x < 0.5f, "the spent dash is refused");
			Battle.Seconds(0.3f);
			Assert.Equal(1, player.abilitySystem.Dash.CurrentDashCount);
			x = player.position.x;
			Press(CommandNames.Dash);
			Frames(10);
			Assert.True(player.position.x - x > 2f, "the dash is back");
		}

		[Fact]
		public void ReviveTraitBringsThePlayerBackOnce()
		{
			Battle.Start();
			int revive = (int)TraitNames.Revive;
			GameApp.data.trait.Add((int)CharacterNames.Kill, revive);
			GameApp.data.trait.Upgrade(revive);
			GameApp.data.trait.SetTraitInPreset((int)CharacterTraitTypes.Defense, 1, revive);
			// As the armory port does on the way to the stages.
			GameApp.data.character.ResetReviveCount();

			Die();
			// Revived where it fell with the Revive buff's 30 % of its health; the second death is the end.
			Assert.Equal(30, Battle.Player.MyVital.CurrentHealth);
			Die();
			Assert.Null(CharacterManager.playerCharacter);
		}

		private static void Die()
		{
			Battle.Player.MyVital.health.SetCurrentValue(1);
			Battle.PlayerBeforeMonster();
			Battle.MonsterAttacks();
			Battle.Seconds(1.5f);
		}

		[Fact]
		public void IgnitionCoreStacksUpToABurnThatHitsTheBurningMonster()
		{
			Battle.Start();
			MonsterCharacter monster = Battle.Monster;
			GameApp.data.core.Add(CoreNames.IgnitionWeapon, Grades.Normal);
			for (int hit = 1; hit <= 5; hit++)
			{
				// The monster is kept alive and in reach for the five hits.
				monster.MyVital.health.SetCurrentValue(60);
				Battle.PlayerBeforeMonster();
				Press(CommandNames.Attack);
				Battle.Seconds(0.6f);
				Assert.Equal(hit, monster.stackSystem.GetStackCount(StackNames.Ignition));
			}

			// Five Ignition stacks burn the monster: its burn hits it every half second.
			Assert.True(monster.buffSystem.ContainsKey(BuffNames.IgnitionBurn), "the monster burns");
			int health = monster.MyVital.CurrentHealth;
			Battle.Seconds(1f);
			Assert.True(monster.MyVital.CurrentHealth < health, "the burn hurts");
		}

		[Fact]
		public void StackIsResetWhenItsOwnerLosesTheStacksBuffNotWhenAnotherCharacterDoes()
		{
			Battle.Start();
			MonsterCharacter monster = Battle.Monster;
			monster.stackSystem.Add(StackNames.Electric, Battle.Player);
			monster.stackSystem.AddStackCount(StackNames.Electric);
			monster.stackSystem.AddStackCount(StackNames.Electric);
			BattleScene.Frames(2);

			Battle.Player.buffSystem.Add(BuffNames.ElectricShock);
			Battle.Player.buffSystem.Remove(BuffNames.ElectricShock);
			Assert.Equal(2, monster.stackSystem.GetStackCount(StackNames.Electric));

			monster.buffSystem.Add(BuffNames.ElectricShock);
			monster.buffSystem.Remove(BuffNames.ElectricShock);
			Assert.Equal(0, monster.stackSystem.GetStackCount(StackNames.Electric));
		}

		[Fact]
		public void DarcysCleaveStunsAMonsterSheHits()
		{
			BattleScene.Start();
			// The second character, Darcy with her Katana and its Cleave passive (a stun on one hit in five), as the
			// save holds them; the battle place again, now entered with her.
			GameApp.data.character.AddCharacter(CharacterNames.Darcy);
			GameApp.data.character.SetCharacter(CharacterNames.Darcy);
			GameApp.data.weapon.AddCharacterFirstWeapon(CharacterNames.Darcy);
			GameApp.data.weapon.SetWeaponAsFirstWeaponOfCharacter(CharacterNames.Darcy);
			GameApp.data.weapon.SetWeaponPassive(WeaponNames.Katana, WeaponPassiveNames.Cleave);
			UnityEngine.SceneManagement.SceneManager.LoadScene("TestBattle");
			Frames(30);
			Assert.Equal("Darcy_Katana(Clone)", Battle.Player.name);
			MonsterCharacter monster = Battle.Monster;
			monster.behaviourTree.StopBehaviour();

			for (int hit = 0; hit < 10 && !monster.buffSystem.ContainsKey(BuffNames.Stun); hit++)
			{
				monster.MyVital.health.SetCurrentValue(60);
				Battle.PlayerBeforeMonster();
				Press(CommandNames.Attack);
				Frames(20);
			}
			Assert.True(monster.buffSystem.ContainsKey(BuffNames.Stun), "a hit stunned the monster");
		}
	}
}
