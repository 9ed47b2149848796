// The summoning monster met in play, on the host's Stage_01_04 started in the GameMain scene as the game starts a saved
// stage, with the player moved by the keyboard: the hive of its section, seeing the player, summons hornets through its
// Spawn hitmark, and a hornet it summoned hurts the player.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static ObmeRix.Tests.BattleScene;

namespace ObmeRix.Tests
{
	public class SummonerTests : EngineTest
	{
		[Fact]
		public void HiveSummonsHornetsThatHurtThePlayer()
		{
			StartStage(StageNames.Stage_01_04, () => GameApp.data.stage.PrevStageTID = (int)StageNames.Stage_01_03);
			WalkRightTo(-4.5f);
			MonsterCharacter hive = (MonsterCharacter)Object.FindObjectOfType(typeof(MonsterCharacter));
			Assert.Equal(CharacterNames.Hive, hive.Name);

			List<DamageInfo> hits = DamagesUntil(GlobalEventType.PLAYER_CHARACTER_DAMAGED, hit => true,
				told => told.Count > 0, 900);
			Assert.NotEmpty(hits);
			Assert.Equal(HitmarkNames.HornetisAttack, hits[0].HitmarkName);
			CharacterSpawnerInCharacter spawner = hive.GetComponentInChildren<CharacterSpawnerInCharacter>();
			Assert.Same(spawner.SpawnedCharacter, hits[0].attacker);
		}
	}
}
