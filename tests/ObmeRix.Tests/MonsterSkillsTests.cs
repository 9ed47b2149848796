// Monster skill tests: in the small battle place, a flashing monster (Stalker, built by the host with the flashing
// tree) whose target is out of its attack's reach flashes to a point of its flash group, and its flash then
// cools down.
using UnityEngine;
using Xunit;

namespace ObmeRix.Tests
{
	public class MonsterSkillsTests : EngineTest
	{
		[Fact]
		public void FlashingMonsterFlashesToAPointOfItsGroup()
		{
			BattleScene.Start();
			PlayerCharacter player = CharacterManager.playerCharacter;
			MonsterCharacter stalker = MonsterKindsTests.Spawn(player.position + new Vector3(-4f, 0f, 0f), CharacterNames.Stalker);

			float jump = 0f;
			for (int i = 0; i < 120 && jump < 2f; i++)
			{
				float before = stalker.position.x;
				EngineLoop.Frame();
				jump = Mathf.Abs(stalker.position.x - before);
			}
			BattleScene.Frames(30);

			Assert.InRange(jump, 2.5f, 3.5f); // one of its points, 3 to either side
			Assert.False(stalker.monsterFlashSystem.TryFlash(), "the flash cools down");
		}
	}
}
