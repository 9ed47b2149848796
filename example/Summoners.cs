// The host's part for the summoning monster: in Unity a monster prefab (editor asset) with its behaviour tree.
// Prefabs.Register calls RegisterSummoners; MapObjects.RegisterStageChain places it in Stage_01_04's section.
//
// Built: the monster Hive (a monster as Prefabs builds them), whose one attack is its HiveSpawn hitmark, of the Spawn
// type: an AttackSpawnEntity on the weapon (centred on the hive, its reach around it) with its
// CharacterSpawnerInCharacter on a child, which summons the hornets (Hornetis) its hitmark names, a few at most. The
// hive stands: with a live target in reach it summons whenever its attack is possible (CheckAttackPossible: not in
// another clip, cooled down, and the spawner has room), else it stands.
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Prefabs
	{
		// The most hornets a hive keeps out at once.
		private const int HIVE_SPAWN_MAX_COUNT = 3;

		// Where its hornets come out, around the hive.
		private static readonly Vector2 HiveSpawnAreaSize = new Vector2(1f, 0.5f);

		internal static void RegisterSummoners()
		{
			GameObject root = CreateMonster("Hive", CharacterNames.Hive, 80, WeaponNames.WeaponHive, HitmarkNames.None);
			MonsterCharacter character = root.GetComponent<MonsterCharacter>();
			WeaponEntity weapon = character.weaponSystem.WeaponEntity;

			AttackSpawnEntity spawn = CreateWeaponAttack<AttackSpawnEntity>(weapon, HitmarkNames.HiveSpawn, Vector3.zero);
			GameObject spawnObject = spawn.gameObject;
			CharacterSpawnerInCharacter spawner = CreateChild(spawnObject, "Spawner", spawnObject.layer)
				.AddComponent<CharacterSpawnerInCharacter>();
			spawner.SpawnMaxCount = HIVE_SPAWN_MAX_COUNT;
			spawner.RandomSpawnAreaSize = HiveSpawnAreaSize;
			weapon.Attacks = new HitmarkNames[] { HitmarkNames.HiveSpawn };
			SetupMonsterAttacks(character, weapon);

			BehaviourTree tree = new BehaviourTree(new Selector(
				new Sequencer(new ConditionNode(new CheckOwnerAlive()), new ConditionNode(new CheckDetectEnabled()),
					new ConditionNode(new CheckOwnerSetTarget()), new ConditionNode(new CheckTargetAlive()),
					new ConditionNode(new CheckTargetInAttackableArea()), new ConditionNode(new CheckAttackPossible()),
					new ActionNode(new ActionAttackToTarget())),
				new ActionNode(new ActionResetCommand())));
			tree.name = "SummoningMonster";
			character.behaviourTree.behaviour = tree;
			RegisterPrefab(root);
		}
	}
}
