// The host's part for the monsters the battle stages hold: in Unity the spawners of a stage prefab (editor asset) name
// the monsters they spawn in the inspector. MapObjects.Register calls SetMonsters on the battle stages it builds.
//
// Set: the monsters of the stage's section (one spawner each, the first the section's own spawner, the others left
// of it), those of its room's wave spawners, and the elite of the wave's last spawner (an elite spawner spawns its
// elite in place of its monster).
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		// How far apart the section's spawners stand, from its own spawner toward the entrance.
		private const float SECTION_SPAWNER_SPACING = -0.8f;

		private static GameObject SetMonsters(GameObject stage, CharacterNames[] sectionMonsters, CharacterNames[] roomMonsters,
			CharacterNames elite)
		{
			MonsterSpawnerGroup group = stage.GetComponentInChildren<MonsterSpawnerGroup>(true);
			CharacterSpawnerInStage first = group.Spawners[0];
			group.Spawners = new CharacterSpawnerInStage[sectionMonsters.Length];
			for (int i = 0; i < sectionMonsters.Length; i++)
			{
				group.Spawners[i] = i == 0 ? first : CreateSpawner<CharacterSpawnerInStage>(group.gameObject,
					first.transform.localPosition.x + SECTION_SPAWNER_SPACING * i);
				group.Spawners[i].Monsters = new CharacterNames[] { sectionMonsters[i] };
			}

			AnnihilateWave wave = stage.GetComponentInChildren<AnnihilateWave>(true);
			for (int i = 0; i < roomMonsters.Length; i++)
			{
				wave.WaveSpawners[i].Monsters = new CharacterNames[] { roomMonsters[i] };
			}
			if (elite != CharacterNames.None)
			{
				wave.WaveSpawners[wave.WaveSpawners.Length - 1].EliteMonsters = new CharacterNames[] { elite };
			}
			return stage;
		}
	}
}
