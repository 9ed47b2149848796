// The host's part for the summons: in Unity the summon prefabs and the spawn attack entity are editor assets.
// Prefabs.Register calls RegisterSummons.
//
// Built: AttackSpawnEntity, the attack entity of a hitmark of the Spawn type (as the Convene passive of Jenny's Avatar
// enhance applies), with its CharacterSpawnerInCharacter on a child; and the summon MeleeNinja, a character built
// as Prefabs builds a monster but of the summon's own kind: SummonCharacter, SummonCommandSystem,
// SummonCharacterAnimator, SummonCharacterRenderer and a SummonDetectSystem (which finds its target in the whole
// world, so it has no detect box), with the ground monster's target branch as its tree (it chases and hits its target,
// else stands).
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Prefabs
	{
		internal static void RegisterSummons()
		{
			GameObject spawnEntity = CreateEntity<AttackSpawnEntity>("AttackSpawnEntity");
			CreateChild(spawnEntity, "Spawner", spawnEntity.layer).AddComponent<CharacterSpawnerInCharacter>();
			RegisterPrefab(spawnEntity);

			RegisterPrefab(CreateSummon(CharacterNames.MeleeNinja, 40, WeaponNames.WeaponMeleeNinja,
				HitmarkNames.MeleeNinjaAttack));
		}

		private static GameObject CreateSummon(CharacterNames characterName, int health, WeaponNames weaponName,
			HitmarkNames attack)
		{
			GameObject root = CreateRoot(characterName.ToString(), GameLayer.Summon);
			SummonCharacter character = root.AddComponent<SummonCharacter>();
			character.commandSystem = root.AddComponent<SummonCommandSystem>();
			character.attackSystem = root.AddComponent<MonsterCharacterAttackSystem>();
			SetupCharacter(character, characterName, MonsterBoxSize, MonsterBoxOffset, GameLayer.Monster);

			GameObject body = CreateBody(root);
			character.characterAnimator = body.AddComponent<SummonCharacterAnimator>();
			character.characterRenderer = body.AddComponent<SummonCharacterRenderer>();
			SetupAnimator(body, character.characterAnimator);
			body.GetComponent<AnimatorClipPlayer>().AddEvent("Attack", 0.3f, "CallAnimationEvent",
				(int)AnimationEventTypes.Attack);

			SetupVital(character, GameLayer.Summon, MonsterBoxSize, MonsterBoxOffset, health);
			character.MyVital.mana = character.MyVital.gameObject.AddComponent<Mana>();
			WeaponEntity weapon = CreateWeapon(character, weaponName);
			weapon.Attacks = CreateAttackAreas(weapon, attack);
			MonsterCharacterAttackSystem attackSystem = (MonsterCharacterAttackSystem)character.attackSystem;
			attackSystem.entities = weapon.GetComponentsInChildren<AttackEntity>(true);
			foreach (AttackEntity entity in attackSystem.entities)
			{
				CreateAttackableArea(entity);
			}

			character.chaseSystem = root.AddComponent<ChaseSystem>();
			character.chaseSystem.Owner = character;
			CreateChild(root, "Detect", root.layer).AddComponent<SummonDetectSystem>();
			character.behaviourTree = root.AddComponent<BehaviourTreeOwner>();
			BehaviourTree tree = new BehaviourTree(new Selector(
				CreateTargetBranch(new Sequencer(new ConditionNode(new CheckChaseGround()), new ActionNode(new ActionChaseGround()))),
				new ActionNode(new ActionResetCommand())));
			tree.name = "Summon";
			character.behaviourTree.behaviour = tree;
			return root;
		}
	}
}
