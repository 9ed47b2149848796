// Rules of buffs: a BuffSystem adds a buff's entity, which puts the buff's stats on its character while it lasts,
// levels it up as the game's callers do (add when absent, else level up), and keeps out the buffs it is immune to.
using ObmeRix.Data;
using Xunit;

namespace ObmeRix.Tests
{
	public class BuffTests : EngineTest
	{
		public BuffTests()
		{
			Battle.Start();
		}

		[Fact]
		public void TimedBuffHoldsItsStatForItsDurationAndItsExtraTime()
		{
			MonsterCharacter monster = Battle.Monster;
			BuffData shock = JsonDataManager.FindBuffDataClone(BuffNames.ElectricShock);
			// The shocked character's own stat lengthens the shock.
			monster.statSystem.Add(StatNames.ElectricAdditionalDuration, new StatModifier(1f, StatModType.Add));

			monster.buffSystem.Add(BuffNames.ElectricShock);
			Assert.Equal(shock.DefaultValues[0], monster.statSystem.FindValue(shock.Stats[0]), 4);

			Battle.Seconds(shock.Duration + 0.5f);
			Assert.True(monster.buffSystem.ContainsKey(BuffNames.ElectricShock));

			Battle.Seconds(0.6f);
			Assert.False(monster.buffSystem.ContainsKey(BuffNames.ElectricShock));
			Assert.Equal(0f, monster.statSystem.FindValue(shock.Stats[0]));
		}

		[Fact]
		public void OverlapBuffLevelsUpToItsMaxLevelWithOneModifier()
		{
			PlayerCharacter player = Battle.Player;
			BuffData shield = JsonDataManager.FindBuffDataClone(BuffNames.WoodenShield);

			for (int i = 0; i <= shield.MaxLevel; i++)
			{
				if (!player.buffSystem.ContainsKey(BuffNames.WoodenShield))
				{
					player.buffSystem.Add(BuffNames.WoodenShield);
				}
				else
				{
					player.buffSystem.LevelUp(BuffNames.WoodenShield);
				}
			}

			// One more level-up than the cap: the level stays at MaxLevel, and the stat holds that level's value
			// (default + level step * (level - 1) + grade step * grade), not a sum over the levels.
			Assert.Equal(shield.MaxLevel, player.buffSystem.Find(BuffNames.WoodenShield).Level);
			Assert.Single(player.buffSystem.Entities, entity => entity.BuffName == BuffNames.WoodenShield);
			float value = shield.DefaultValues[0] + shield.LevelValues[0] * (shield.MaxLevel - 1) + shield.GradeValues[0];
			Assert.Equal(value, player.statSystem.FindValue(StatNames.DamageReduction), 4);
		}

		[Fact]
		public void BuffKeepsOutTheBuffsItIsImmuneToWhileItLasts()
		{
			MonsterCharacter monster = Battle.Monster;
			monster.buffSystem.Add(BuffNames.EliteUnstoppable);

			monster.buffSystem.Add(BuffNames.Stun);
			Assert.False(monster.buffSystem.ContainsKey(BuffNames.Stun));

			monster.buffSystem.Remove(BuffNames.EliteUnstoppable);
			monster.buffSystem.Add(BuffNames.Stun);
			Assert.True(monster.buffSystem.ContainsKey(BuffNames.Stun));
		}
	}
}
