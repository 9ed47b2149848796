// Rules of damage: a monster's hit on the player through its attack area, DamageInfo and the Vital (the hitmark's
// damage, the reductions and their floor, the barrier before health and its regeneration three seconds after the last
// hit, the immunity after a hit) and death at zero.
using ObmeRix.Data;
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class DamageTests : EngineTest
	{
		private readonly int m_damage;

		public DamageTests()
		{
			Battle.Start();
			Battle.PlayerBeforeMonster();
			m_damage = JsonDataManager.FindHitmarkDataClone(HitmarkNames.RedHairRatAttack).Damage;
		}

		[Fact]
		public void HitTakesItsDamageThenThePlayerIsImmuneForAWhile()
		{
			Vital vital = Battle.Player.MyVital;
			int health = vital.CurrentHealth;

			Battle.MonsterAttacks();
			Assert.Equal(health - m_damage, vital.CurrentHealth);

			// The hit has given the player the PlayerImmunity buff: a hit within it takes nothing.
			Assert.True(Battle.Player.buffSystem.ContainsKey(BuffNames.PlayerImmunity));
			BattleScene.Frames(2);
			Battle.MonsterAttacks();
			Assert.Equal(health - m_damage, vital.CurrentHealth);

			Battle.WaitPlayerImmunity();
			Battle.MonsterAttacks();
			Assert.Equal(health - 2 * m_damage, vital.CurrentHealth);
		}

		[Fact]
		public void ReductionStatsAddUpButLeaveAtLeastThirtyPercent()
		{
			StatSystem stats = Battle.Player.statSystem;
			Vital vital = Battle.Player.MyVital;

			// The general reduction: round(8 * 0.75) = 6.
			stats.Add(StatNames.DamageReduction, new StatModifier(0.25f, StatModType.Add));
			int health = vital.CurrentHealth;
			Battle.MonsterAttacks();
			Assert.Equal(health - Mathf.RoundToInt(m_damage * 0.75f), vital.CurrentHealth);

			// A melee hit adds the melee reduction to it: round(8 * 0.5) = 4.
			stats.Add(StatNames.MeleeDamageReduction, new StatModifier(0.25f, StatModType.Add));
			Battle.WaitPlayerImmunity();
			health = vital.CurrentHealth;
			Battle.MonsterAttacks();
			Assert.Equal(health - Mathf.RoundToInt(m_damage * 0.5f), vital.CurrentHealth);

			// All of it would take the hit to 0; it keeps round(8 * 0.3) = 2.
			stats.Add(StatNames.DamageReduction, new StatModifier(0.5f, StatModType.Add));
			Battle.WaitPlayerImmunity();
			health = vital.CurrentHealth;
			Battle.MonsterAttacks();
			Assert.Equal(health - Mathf.RoundToInt(m_damage * 0.3f), vital.CurrentHealth);
		}

		[Fact]
		public void BarrierTakesTheHitBeforeHealth()
		{
			Vital vital = Battle.Player.MyVital;
			int breaks = 0;
			GlobalCallback onBreak = () => breaks++;
			GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_BARRIER_BREAKED, onBreak);
			try
			{
				// A fixed barrier stat sets the barrier's size; a recharge fills it.
				int barrier = m_damage + 2;
				Battle.Player.statSystem.Add(StatNames.FixedBarrier, new StatModifier(barrier, StatModType.Add));
				Assert.Equal(barrier, vital.MaxBarrier);
				vital.ReChargeBarrier(barrier);
				int health = vital.CurrentHealth;

				// The barrier holds the whole hit.
				Battle.MonsterAttacks();
				Assert.Equal(2, vital.CurrentBarrier);
				Assert.Equal(health, vital.CurrentHealth);
				Assert.Equal(0, breaks);

				// It breaks on the next one, and health takes what it could not hold.
				Battle.WaitPlayerImmunity();
				Battle.MonsterAttacks();
				Assert.Equal(0, vital.CurrentBarrier);
				Assert.Equal(health - (m_damage - 2), vital.CurrentHealth);
				Assert.Equal(1, breaks);
			}
			finally
			{
				GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_BARRIER_BREAKED, onBreak);
			}
		}

		[Fact]
		public void BarrierRegeneratesOnlyOnceTheLastHitIsThreeSecondsPast()
		{
			Vital vital = Battle.Player.MyVital;
			Battle.Player.statSystem.Add(StatNames.FixedBarrier, new StatModifier(100, StatModType.Add));
			Battle.Player.statSystem.Add(StatNames.BarrierRegeneration, new StatModifier(0.05f, StatModType.Add));
			vital.ReChargeBarrier(100);

			Battle.MonsterAttacks();
			Battle.WaitPlayerImmunity();
			Battle.MonsterAttacks();
			int barrier = 100 - 2 * m_damage;
			Assert.Equal(barrier, vital.CurrentBarrier);

			// The second hit has put off the regeneration the first one started.
			Battle.Seconds(2.5f);
			Assert.Equal(barrier, vital.CurrentBarrier);
			Battle.Seconds(1f);
			Assert.True(vital.CurrentBarrier > barrier, "the barrier regenerates");
		}

		[Fact]
		public void PlayerDiesWhenAHitTakesHisLastHealth()
		{
			PlayerCharacter player = Battle.Player;
			player.MyVital.health.SetCurrentValue(m_damage + 1);

			Battle.MonsterAttacks();
			Assert.Equal(1, player.MyVital.CurrentHealth);
			Assert.False(player.IsDied);

			Battle.WaitPlayerImmunity();
			Battle.MonsterAttacks();
			Assert.Equal(0, player.MyVital.CurrentHealth);
			Assert.True(player.IsDied);
		}

		[Fact]
		public void SuicideKillsThroughTheDamagePath()
		{
			MonsterCharacter monster = Battle.Monster;
			int deaths = 0;
			monster.RegisterDieCallback(character => deaths++);

			monster.MyVital.Suicide();

			Assert.Equal(0, monster.MyVital.CurrentHealth);
			Assert.True(monster.IsDied);
			Assert.Equal(1, deaths);
			// The dead stop being hit: the Vital's collider is off and it has left its layer.
			Assert.False(monster.MyVital.boxCollider2D.enabled);
			Assert.Equal(0, monster.MyVital.gameObject.layer);
		}
	}
}
