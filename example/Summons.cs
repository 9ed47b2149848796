// The host's part for the summons: in Unity the summon prefabs and the spawn attack entity are editor assets.
// Prefabs.Register calls RegisterSummons.
//
// Built: AttackSpawnEntity, the attack entity of a hitmark of the Spawn type (as the Convene passive of Jenny's Avatar
// enhance applies), with its CharacterSpawnerInCharacter on a child; and the summon MeleeNinja, a character built
// as Prefabs builds a monster but of the summon's own kind: SummonCharacter, SummonCommandSystem,
// SummonCharacterAnimator, SummonCharacterRenderer and a SummonDetectSystem (which finds its target in the whole
// world, so it has no detect box), with the ground monster's target branch as its tree (it chases and hits its target,
// else stands); and the summon RangeNinja (the one the enhance's second level adds to those the spawner picks from),
// which keeps its distance and throws the Proj_RangeNinjaFire kunai (registered too); and the summon DashNinja (added
// by the third level), which hits its target with its dash attack.
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Prefabs
	{
		// The centre of the kunai ninja's reach (RangeNinjaFire's, 8 wide): in front of its muzzle.
		private static readonly Vector3 RangeNinjaReachPosition = new Vector3(4f, 0f, 0f);

		internal static void RegisterSummons()
		{
			GameObject spawnEntity = CreateEntity<AttackSpawnEntity>("AttackSpawnEntity");
			// The summons come out a moment after the spawn is applied (by then all the summon stats are the player's).
			CharacterSpawnerInCharacter spawner = CreateChild(spawnEntity, "Spawner", spawnEntity.layer)
				.AddComponent<CharacterSpawnerInCharacter>();
			spawner.SpawnDelayTime = 0.5f;
			RegisterPrefab(spawnEntity);

			RegisterPrefab(CreateSummon(CharacterNames.MeleeNinja, 40, WeaponNames.WeaponMeleeNinja,
				HitmarkNames.MeleeNinjaAttack));
			RegisterPrefab(CreateRangeNinja());
			RegisterPrefab(CreateDashNinja());
			ProjectileNames kunai = ProjectileNames.Proj_RangeNinjaFire;
			RegisterPrefab(CreateBullet(kunai.ToString(), kunai));
		}

		/// <summary>
		/// The dashing ninja: a summon whose one attack is its dash attack, which lands in the Dash clip. With a live
		/// target in reach it dashes at it whenever it faces it and its dash is possible (CheckDashPossible, then
		/// ActionDash); else it does as the melee one (chasing the target out of reach).
		/// </summary>
		private static GameObject CreateDashNinja()
		{
			GameObject root = CreateSummon(CharacterNames.DashNinja, 40, WeaponNames.WeaponDashNinja,
				HitmarkNames.DashNinjaAttack);
			SummonCharacter character = root.GetComponent<SummonCharacter>();
			character.weaponSystem.WeaponEntity.DashAttack = character.weaponSystem.WeaponEntity.Attacks;
			GameObject body = character.characterAnimator.gameObject;
			body.GetComponent<Animator>().AddState("Dash", 0.4f, false);
			body.GetComponent<AnimatorClipPlayer>().AddEvent("Dash", 0.25f, "CallDashAttackAnimationEvent", 0);
			BehaviourTree tree = new BehaviourTree(new Selector(
				new Sequencer(new ConditionNode(new CheckOwnerAlive()), new ConditionNode(new CheckOwnerSetTarget()),
					new ConditionNode(new CheckTargetAlive()), new ConditionNode(new CheckTargetInAttackableArea()),
					new ConditionNode(new CheckFaceTarget()), new ConditionNode(new CheckDashPossible()),
					new ActionNode(new ActionDash())),
				character.behaviourTree.behaviour.primeNode));
			tree.name = "DashingSummon";
			character.behaviourTree.behaviour = tree;
			return root;
		}

		/// <summary>
		/// The kunai ninja: a summon that keeps its kiting distance from its target (ActionKiting) and throws at it in
		/// reach, its one attack an AttackProjectileEntity on the weapon (as the gun rat's).
		/// </summary>
		private static GameObject CreateRangeNinja()
		{
			GameObject root = CreateSummon(CharacterNames.RangeNinja, 30, WeaponNames.WeaponRangeNinja,
				HitmarkNames.None);
			SummonCharacter character = root.GetComponent<SummonCharacter>();
			character.chaseSystem.Type = ChaseSystem.Types.Kiting;
			SetupShooting(character, HitmarkNames.RangeNinjaFire, RangeNinjaReachPosition);

			BehaviourTree tree = new BehaviourTree(new Selector(
				new Sequencer(new ConditionNode(new CheckOwnerAlive()), new ConditionNode(new CheckOwnerSetTarget()),
					new ConditionNode(new CheckTargetAlive()), new ConditionNode(new CheckKitingGround()),
					new ActionNode(new ActionKiting())),
				CreateTargetBranch(new Sequencer(
					new ConditionNode(new CheckKitingGround()), new ActionNode(new ActionKiting()))),
				new ActionNode(new ActionResetCommand())));
			tree.name = "KitingSummon";
			character.behaviourTree.behaviour = tree;
			return root;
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
				CreateTargetBranch(new Sequencer(
					new ConditionNode(new CheckChaseGround()), new ActionNode(new ActionChaseGround()))),
				new ActionNode(new ActionResetCommand())));
			tree.name = "Summon";
			character.behaviourTree.behaviour = tree;
			return root;
		}
	}
}
