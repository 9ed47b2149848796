// Rules of stats: what a character's StatSystem hands on when a stat changes (the Vital's maximums, the walk speed
// of the physics), with the stats added as the buffs add theirs.
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class StatTests : EngineTest
	{
		public StatTests()
		{
			Battle.Start();
		}

		[Fact]
		public void MaximumsAreTheDataValuesWithTheFixedStats()
		{
			PlayerCharacter player = Battle.Player;
			Vital vital = player.MyVital;
			int health = player.DataCharacter.HP;
			Assert.Equal(health, vital.MaxHealth);

			// Max health is (HP + fixed) * rate + extra, the rate at its data default.
			StatModifier fixedHealth = new StatModifier(20f, StatModType.Add);
			player.statSystem.Add(StatNames.FixedMaxHealth, fixedHealth);
			player.statSystem.Add(StatNames.ExtraFixedMaxHealth, new StatModifier(5f, StatModType.Add));
			Assert.Equal(health + 25, vital.MaxHealth);
			// A larger maximum does not refill the current health.
			Assert.Equal(health, vital.CurrentHealth);

			player.statSystem.Remove(StatNames.FixedMaxHealth, fixedHealth);
			Assert.Equal(health + 5, vital.MaxHealth);

			// Mana the same way, here from a gear's buff: 10 at level 1 and 5 a grade.
			player.buffSystem.Add(BuffNames.Guracell);
			Assert.Equal(player.DataCharacter.MP + 15, vital.MaxMana);
		}

		[Fact]
		public void MoveSpeedStatScalesTheWalk()
		{
			PlayerCharacter player = Battle.Player;
			float speed = player.DataCharacter.MoveSpeed;
			Assert.Equal(speed * 0.5f, WalkHalfASecond(player), 1);

			player.statSystem.Add(StatNames.MoveSpeed, new StatModifier(-0.5f, StatModType.Add));
			Assert.Equal(speed * 0.25f, WalkHalfASecond(player), 1);

			// Below zero the rate counts as zero: the player stands, he does not walk backwards.
			player.statSystem.Add(StatNames.MoveSpeed, new StatModifier(-1f, StatModType.Add));
			Assert.Equal(0f, WalkHalfASecond(player), 1);
		}

		/// <summary>
		/// The distance walked right in half a second once up to speed.
		/// </summary>
		private static float WalkHalfASecond(PlayerCharacter player)
		{
			KeyCode right = BattleScene.KeyOf(CommandNames.DirectionRight);
			player.position = new Vector3(-8f, player.position.y, 0f);
			BattleScene.Frames(10);
			Input.SetKey(right, true);
			Battle.Seconds(0.5f);
			float startX = player.position.x;
			Battle.Seconds(0.5f);
			float distance = player.position.x - startX;
			Input.SetKey(right, false);
			BattleScene.Frames(30);
			return distance;
		}
	}
}
