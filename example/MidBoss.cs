// The host's part for the mid-boss stage Stage_04_MidBoss, between Stage_02_06 and the final boss (registered by
// RegisterStageChain): in Unity an editor prefab that holds its MidBossRoom, the room's BossWave and the mid-boss
// placed in it. Here it is put together in code as the boss stages are (Boss.cs, Stages2.cs). The mid-boss is
// Ratmotan (the one boss built), marked as a mid-boss (IsMidBoss); the room's sequence unlocks the teleporter on once
// the battle ends.
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private static GameObject CreateMidBossStage()
		{
			GameObject root = CreateStage(StageNames.Stage_04_MidBoss, 0.3f);
			StageSystem stageSystem = root.GetComponent<StageSystem>();
			stageSystem.PlayerCharacterSpawner.SpawnDelayTime = 0.5f;

			GameObject roomObject = CreateChild(root, "MidBossRoom", GameLayer.Default);
			MidBossRoom room = roomObject.AddComponent<MidBossRoom>();
			room.Sequence = roomObject.AddComponent<BattleSequence>();
			room.Sequence.OnEndBattleCallback = new SequenceEvent();
			stageSystem.Room = room;
			StageTeleport teleport = CreateTeleport(root, 6f);
			teleport.DefaultLocked = true;
			root.GetComponent<PersistentCalls>().Add(room.Sequence, "OnEndBattleCallback", teleport, "Unlock");

			BossWave wave = CreateChild(roomObject, "BossWave", GameLayer.Default).AddComponent<BossWave>();
			wave.Room = room;
			BossCharacter boss = Prefabs.CreateRatmotan();
			boss.IsMidBoss = true;
			boss.transform.SetParent(root.transform, false);
			boss.transform.position = new Vector3(1.8f, 0f, 0f);
			boss.gameObject.SetActive(true);
			wave.SpawnedCharacter = boss;
			return root;
		}
	}
}
