// Rules of cooldowns: an attack entity whose hitmark has a cooldown starts it when it goes off, and the owner's
// cooldown reduction stats, handed on by the StatSystem as they change, shorten it.
using ObmeRix.Data;
using Xunit;

namespace ObmeRix.Tests
{
	public class CooldownTests : EngineTest
	{
		[Fact]
		public void SkillCooldownIsShortenedByTheReductionStats()
		{
			Battle.Start();
			PlayerCharacter player = Battle.Player;
			AttackEntity skill = player.attackSystem.GetAttackEntity(CharacterAttackTypes.Skill);
			float cooldown = JsonDataManager.FindHitmarkDataClone(skill.HitmarkName).CooldownTime;

			skill.Activate();
			Assert.True(skill.IsCooldown);
			Battle.Seconds(cooldown - 0.1f);
			Assert.True(skill.IsCooldown);
			Battle.Seconds(0.2f);
			Assert.False(skill.IsCooldown);

			// The rate comes off first, then the fixed seconds: cooldown * (1 - 0.5) - 0.5.
			player.statSystem.Add(StatNames.SkillCooldownReduction, new StatModifier(0.5f, StatModType.Add));
			player.statSystem.Add(StatNames.FixedSkillCooldownReduction, new StatModifier(0.5f, StatModType.Add));
			float reduced = cooldown * 0.5f - 0.5f;
			skill.Activate();
			Battle.Seconds(reduced - 0.1f);
			Assert.True(skill.IsCooldown);
			Battle.Seconds(0.2f);
			Assert.False(skill.IsCooldown);
		}
	}
}
