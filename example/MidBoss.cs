// The host's part for the mid-boss stage Stage_04_MidBoss, between Stage_02_06 and the final boss (registered by
// RegisterStageChain): in Unity an editor prefab that holds its MidBossRoom, the room's BossWave and the mid-boss
// placed in it. Here it is put together in code as the boss stages are (Boss.cs, RunStages.cs). The mid-boss is
// Ratmotan (the one boss built), marked as a mid-boss (IsMidBoss); the room's sequence unlocks the teleporter on once
// the battle ends.
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class MapObjects
	{
		private static GameObject CreateMidBossStage()
		{
			MidBossRoom room;
			GameObject root = CreateBossStage(StageNames.Stage_04_MidBoss, out room);
			StageTeleport teleport = CreateTeleport(root, 6f);
			teleport.DefaultLocked = true;
			root.GetComponent<PersistentCalls>().Add(room.Sequence, "OnEndBattleCallback", teleport, "Unlock");
			AddBoss(root, room).IsMidBoss = true;
			return root;
		}
	}
}
