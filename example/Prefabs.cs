// The host's part for the game's prefabs: in Unity they are editor assets (listed by Resources path in
// src/Resources/Assets/Prefab/PrefabAsset.json and found by name through AssetManager.GetPrefab). Here they are put
// together in code from the game's own components, set up as their inspector fields would be, and registered with
// the stand-in's Resources under those paths. Register() must run before DefaultGameApp.Create(), whose start loads
// PrefabAsset and with it these prefabs.
//
// Built: the player characters (Kill_Blade, Kill_Chainsaw, Darcy_Katana, Jenny_ChainSickle, Jett_JettWeapon1), the
// monsters RedHairRat and ChainsawRat, and the entities the character systems spawn (BuffEntity, PassiveEntity,
// StackEntity, AttackAreaEntity). A character has its physics (BoxCollider2D, CollisionController,
// PhysicsController), command, stat, buff, passive, stack, ability, weapon and attack systems on the root; a "Body"
// child with the Animator (its parameters and states declared, AnimatorStateMachineBehaviour on the states and an
// AnimatorClipPlayer for the clips), the character animator and the renderer; a "Vital" child on the Player or Monster
// layer with its trigger box, kinematic body, Vital and vital items; and a "Weapon" child whose WeaponEntity holds
// one AttackAreaEntity per hitmark of the weapon. A monster also has its AI: the chase and patrol systems, a
// "Detect" child (DetectSystem on a trigger box), a MonsterAttackableArea under each attack area (the reach the
// behaviour tree checks) and a BehaviourTreeOwner with the ground monster's tree (CreateGroundMonsterTree), which is
// an editor asset in Unity and is put together here from the game's own tasks.
// The player's abilities are added by Abilities.cs, the UI prefabs by Hud.cs, the drops by MapObjects.cs and the
// boss and elite by Boss.cs; the blank effects of a heal and of a monster's spawn point (AutoDespawn, no art) are
// built here.
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Prefabs
	{
		private const string FOLDER = "Prefabs/";

		// The player's box (PlayerCharacter keeps half of it for crouching; Vital has the same values).
		private static readonly Vector2 PlayerBoxSize = new Vector2(0.67f, 1.24f);
		private static readonly Vector2 PlayerBoxOffset = new Vector2(0f, -0.11f);
		private static readonly Vector2 MonsterBoxSize = new Vector2(0.8f, 0.8f);
		private static readonly Vector2 MonsterBoxOffset = new Vector2(0f, -0.1f);

		// Where the melee attack areas sit, in front of the character.
		private static readonly Vector3 AttackAreaPosition = new Vector3(0.9f, 0f, 0f);

		// The box around a monster in which it sees a player.
		private static readonly Vector2 MonsterDetectSize = new Vector2(12f, 4f);

		/// <summary>
		/// Registers the prefabs under their PrefabAsset paths. A second call does nothing.
		/// </summary>
		public static void Register()
		{
			Hud.Register();
			Sounds.Register();
			if (Resources.Load<GameObject>(FOLDER + "Kill_Blade") != null)
			{
				return;
			}

			HitmarkNames none = HitmarkNames.None;
			RegisterPrefab(CreatePlayer("Kill_Blade", CharacterNames.Kill, 100, 100, WeaponNames.Blade,
				new HitmarkNames[] { HitmarkNames.BladeAttack1, HitmarkNames.BladeAttack2, HitmarkNames.BladeAttack3 },
				HitmarkNames.BladeAirAttack, HitmarkNames.BladeSkill, HitmarkNames.BladeChargeAttack,
				HitmarkNames.KillDashAttack, HitmarkNames.KillDiveAttack));
			RegisterPrefab(CreatePlayer("Kill_Chainsaw", CharacterNames.Kill, 100, 100, WeaponNames.Chainsaw,
				new HitmarkNames[] { HitmarkNames.ChainsawAttack1, HitmarkNames.ChainsawAttack2, HitmarkNames.ChainsawAttack3,
					HitmarkNames.ChainsawAttack4, HitmarkNames.ChainsawAttack5 },
				HitmarkNames.ChainsawAirAttack, HitmarkNames.ChainsawSkill, none,
				HitmarkNames.KillDashAttack, HitmarkNames.KillDiveAttack));
			RegisterPrefab(CreatePlayer("Darcy_Katana", CharacterNames.Darcy, 90, 120, WeaponNames.Katana,
				new HitmarkNames[] { HitmarkNames.KatanaAttack1, HitmarkNames.KatanaAttack2, HitmarkNames.KatanaAttack3 },
				HitmarkNames.KatanaAirAttack, HitmarkNames.KatanaSkill, HitmarkNames.KatanaChargeAttack,
				HitmarkNames.KatanaDashAttack, none));
			RegisterPrefab(CreatePlayer("Jenny_ChainSickle", CharacterNames.Jenny, 110, 90, WeaponNames.ChainSickle,
				new HitmarkNames[] { HitmarkNames.ChainSickleAttack1, HitmarkNames.ChainSickleAttack2 },
				HitmarkNames.ChainSickleAirAttack, HitmarkNames.ChainSickleSkill, HitmarkNames.ChainSickleChargeAttack,
				none, none));
			RegisterPrefab(CreatePlayer("Jett_JettWeapon1", CharacterNames.Jett, 100, 100, WeaponNames.JettWeapon1,
				new HitmarkNames[0], none, none, none, none, none));

			RegisterPrefab(CreateMonster("RedHairRat", CharacterNames.RedHairRat, 60, WeaponNames.WeaponRedHairRat,
				HitmarkNames.RedHairRatAttack));

			RegisterPrefab(CreateMonster("ChainsawRat", CharacterNames.ChainsawRat, 90, WeaponNames.WeaponChainsawRat,
				HitmarkNames.ChainsawRatAttack));
			RegisterElites();

			// What the character systems spawn under themselves: a buff, passive or stack each, and the attack
			// areas of buffs, stacks and cores (AttackEntityType Area).
			RegisterPrefab(CreateEntity<BuffEntity>("BuffEntity"));
			RegisterPrefab(MapObjects.AddPassiveDropSpawner(CreateEntity<PassiveEntity>("PassiveEntity")));
			RegisterPrefab(CreateEntity<StackEntity>("StackEntity"));
			GameObject attackArea = CreateEntity<AttackAreaEntity>("AttackAreaEntity");
			attackArea.AddComponent<BoxCollider2D>().isTrigger = true;
			RegisterPrefab(attackArea);
			// The effects spawned by name, blank (no art): a heal's, and a monster's spawn point, whose length delays
			// the monster's spawn (by 70%). With no art to play, each lasts a tenth of a second.
			foreach (string effect in new[] { "fx_heal_health", "fx_monster_spawnpoint" })
			{
				GameObject root = CreateEntity<AutoDespawn>(effect);
				root.GetComponent<AutoDespawn>().Duration = 0.1f;
				RegisterPrefab(root);
			}
			Abilities.Register();
			RegisterCombat();
			RegisterMonsters();
			RegisterFlashingMonster();
			RegisterSummons();
			RegisterSummoners();
		}

		private static void RegisterPrefab(GameObject prefab)
		{
			// Built inactive so no component woke up while it was put together; once registered it is an asset
			// (out of the scene, no messages), and it is saved active so its clones are.
			Resources.Register(FOLDER + prefab.name, prefab);
			prefab.SetActive(true);
		}

		private static GameObject CreatePlayer(string prefabName, CharacterNames characterName, int health, int mana,
			WeaponNames weaponName, HitmarkNames[] attacks, HitmarkNames airAttack, HitmarkNames skill,
			HitmarkNames chargeAttack, HitmarkNames dashAttack, HitmarkNames diveAttack)
		{
			GameObject root = CreateRoot(prefabName, GameLayer.Player);
			PlayerCharacter character = root.AddComponent<PlayerCharacter>();
			character.commandSystem = root.AddComponent<PlayerCommandSystem>();
			character.attackSystem = root.AddComponent<PlayerCharacterAttackSystem>();
			SetupCharacter(character, characterName, PlayerBoxSize, PlayerBoxOffset, GameLayer.Monster);

			GameObject body = CreateBody(root);
			character.characterAnimator = body.AddComponent<PlayerCharacterAnimator>();
			character.characterRenderer = body.AddComponent<PlayerCharacterRenderer>();
			SetupAnimator(body, character.characterAnimator);
			// The attack clips: the hit lands a third of the way in (the attack order picks the clip).
			AnimatorClipPlayer clips = body.GetComponent<AnimatorClipPlayer>();
			clips.AddEventWithFloatParameter("Attack", 0.3f, "CallAttackAnimationEvent", "AttackOrder");
			clips.AddEventWithFloatParameter("AirAttack", 0.3f, "CallAirAttackAnimationEvent", "AttackOrder");

			SetupVital(character, GameLayer.Player, PlayerBoxSize, PlayerBoxOffset, health);
			character.MyVital.mana = character.MyVital.gameObject.AddComponent<Mana>();
			character.MyVital.mana.SetMaxValue(mana, true);
			character.MyVital.barrier = character.MyVital.gameObject.AddComponent<Barrier>();

			WeaponEntity weapon = CreateWeapon(character, weaponName);
			weapon.Attacks = attacks;
			foreach (HitmarkNames hitmark in attacks)
			{
				CreateAttackArea(weapon, hitmark);
			}
			weapon.AirAttack = CreateAttackAreas(weapon, airAttack);
			weapon.Skill = CreateAttackAreas(weapon, skill);
			weapon.ChargeAttack = chargeAttack;
			if (chargeAttack != HitmarkNames.None)
			{
				CreateAttackArea(weapon, chargeAttack);
			}
			weapon.DashAttack = CreateAttackAreas(weapon, dashAttack);
			weapon.DiveAttack = CreateAttackAreas(weapon, diveAttack);
			Abilities.SetupPlayer(character, weapon);
			SetupCombat(character);
			return root;
		}

		private static GameObject CreateMonster(string prefabName, CharacterNames characterName, int health,
			WeaponNames weaponName, HitmarkNames attack)
		{
			GameObject root = CreateRoot(prefabName, GameLayer.Monster);
			MonsterCharacter character = root.AddComponent<MonsterCharacter>();
			character.commandSystem = root.AddComponent<MonsterCommandSystem>();
			character.attackSystem = root.AddComponent<MonsterCharacterAttackSystem>();
			SetupCharacter(character, characterName, MonsterBoxSize, MonsterBoxOffset, GameLayer.Player);

			GameObject body = CreateBody(root);
			character.characterAnimator = body.AddComponent<MonsterCharacterAnimator>();
			character.characterRenderer = body.AddComponent<CharacterRenderer>();
			SetupAnimator(body, character.characterAnimator);
			// The monster's attack clip: the hit lands a third of the way in.
			body.GetComponent<AnimatorClipPlayer>().AddEvent("Attack", 0.3f, "CallAnimationEvent",
				(int)AnimationEventTypes.Attack);

			SetupVital(character, GameLayer.Monster, MonsterBoxSize, MonsterBoxOffset, health);
			character.MyVital.health.UseSpawnedProgressBar = true;
			character.MyVital.mana = character.MyVital.gameObject.AddComponent<Mana>();

			WeaponEntity weapon = CreateWeapon(character, weaponName);
			weapon.Attacks = CreateAttackAreas(weapon, attack);
			SetupMonsterAttacks(character, weapon);

			SetupMonsterAI(character);
			SetupMonsterCombat(character);
			return root;
		}

		/// <summary>
		/// The monster's attack system holds its weapon's attack entities, each with the reach its tree checks.
		/// </summary>
		private static void SetupMonsterAttacks(MonsterCharacter character, WeaponEntity weapon)
		{
			MonsterCharacterAttackSystem attackSystem = (MonsterCharacterAttackSystem)character.attackSystem;
			attackSystem.entities = weapon.GetComponentsInChildren<AttackEntity>(true);
			foreach (AttackEntity entity in attackSystem.entities)
			{
				CreateAttackableArea(entity);
			}
		}

		/// <summary>
		/// What the ground monster's tree works with: the chase and patrol systems on the root (the collision
		/// controller looking for the ground ahead), the detect box
		/// on a child (its trigger sees the player's body box; a kinematic body so contacts are reported), and
		/// the owner that runs the tree.
		/// </summary>
		private static void SetupMonsterAI(MonsterCharacter character)
		{
			GameObject root = character.gameObject;
			character.chaseSystem = root.AddComponent<ChaseSystem>();
			character.chaseSystem.Owner = character;
			character.monsterPatrolSystem = root.AddComponent<MonsterPatrolSystem>();
			character.monsterPatrolSystem.Owner = character;
			character.collisionController.UseCheckFrontGround = true;

			GameObject detectObject = CreateChild(root, "Detect", GameLayer.Detectable);
			BoxCollider2D box = detectObject.AddComponent<BoxCollider2D>();
			box.size = MonsterDetectSize;
			box.isTrigger = true;
			detectObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			detectObject.AddComponent<DetectSystem>().DetectArea = DetectSystem.Area.Box;

			character.behaviourTree = root.AddComponent<BehaviourTreeOwner>();
			character.behaviourTree.behaviour = CreateGroundMonsterTree();
		}

		/// <summary>
		/// The ground monster's tree, from the game's tasks. While alive and detecting, with a target: a live
		/// target in the attack's reach is attacked once the attack has cooled down (the monster stands while it
		/// cools), one farther along the ground is chased, else the monster stands and faces it; a dead target
		/// is dropped (and the detect area asked for another). With no target: a patrol point is picked and
		/// walked to whenever the patrol is not cooling down, while there is ground ahead (at a ledge the point is
		/// dropped and the patrol cools down); else the monster stands.
		/// </summary>
		private static BehaviourTree CreateGroundMonsterTree()
		{
			BTNode target = CreateTargetBranch(new Sequencer(
				new ConditionNode(new CheckChaseGround()),
				new ActionNode(new ActionChaseGround())));

			BTNode patrol = new Sequencer(
				new ConditionNode(new CheckOwnerAlive()),
				new ConditionNode(new CheckPatrolPossible()),
				new Selector(
					new ConditionNode(new CheckOwnerSetPatrolTargetPosition()),
					new ActionNode(new ActionSetTargetPatrolPosition())),
				new ConditionNode(new CheckOwnerSetPatrolTargetPosition()),
				new Selector(
					new Sequencer(new ConditionNode(new CheckForPatrolFrontGround()), new ActionNode(new ActionPatrol())),
					new ActionNode(new ActionResetTargetPatrolPosition())));

			BehaviourTree tree = new BehaviourTree(new Selector(target, patrol, new ActionNode(new ActionResetCommand())));
			tree.name = "GroundMonster";
			return tree;
		}

		/// <summary>
		/// The branch of a monster with a target: attack it in reach once the attack has cooled down (standing while it
		/// cools; turning to it first), else chase it, else stand and face it; a dead target is dropped.
		/// </summary>
		private static BTNode CreateTargetBranch(BTNode chase)
		{
			BTNode attack = new Sequencer(
				new ConditionNode(new CheckTargetInAttackableArea()),
				new Selector(
					new Sequencer(new ConditionNode(new CheckForAttackCooldown()), new ActionNode(new ActionResetCommand())),
					new Sequencer(new ConditionNode(new CheckFaceTarget()), new ActionNode(new ActionAttackToTarget())),
					new ActionNode(new ActionExecuteFaceTarget())));
			BTNode face = new Sequencer(
				new ActionNode(new ActionResetCommand()),
				new Selector(new ConditionNode(new CheckFaceTarget()), new ActionNode(new ActionExecuteFaceTarget())));
			// Dropping the target never ends by itself: both composites are dynamic, so the branch gives way once the
			// target is gone and the dropping stops once a live target is found.
			Selector live = new Selector(
				new Sequencer(new ConditionNode(new CheckTargetAlive()), new Selector(attack, chase, face)),
				new ActionNode(new ActionResetTarget()));
			live.dynamic = true;
			Sequencer branch = new Sequencer(
				new ConditionNode(new CheckOwnerAlive()),
				new ConditionNode(new CheckDetectEnabled()),
				new ConditionNode(new CheckOwnerSetTarget()),
				live);
			branch.dynamic = true;
			return branch;
		}

		private static GameObject CreateEntity<T>(string name) where T : Component
		{
			GameObject root = CreateRoot(name, GameLayer.Default);
			root.AddComponent<T>();
			return root;
		}

		private static GameObject CreateRoot(string name, int layer)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			root.layer = layer;
			return root;
		}

		/// <summary>
		/// The root's movement box and the systems every character has, wired to the character.
		/// </summary>
		private static void SetupCharacter(Character character, CharacterNames characterName, Vector2 boxSize,
			Vector2 boxOffset, int targetLayer)
		{
			GameObject root = character.gameObject;
			character.Name = characterName;
			character.CharacterNameString = characterName.ToString();
			character.TargetLayer = 1 << targetLayer;

			character.boxCollider2D = root.AddComponent<BoxCollider2D>();
			character.boxCollider2D.size = boxSize;
			character.boxCollider2D.offset = boxOffset;

			character.collisionController = root.AddComponent<CollisionController>();
			character.collisionController.boxCollider = character.boxCollider2D;
			character.collisionController.collisionMask = GameLayer.Mask.Collision;
			character.physicsController = root.AddComponent<PhysicsController>();
			character.physicsController.Owner = character;
			character.physicsController.collisionController = character.collisionController;

			character.commandSystem.Owner = character;
			character.statSystem = root.AddComponent<StatSystem>();
			character.buffSystem = root.AddComponent<BuffSystem>();
			character.buffSystem.Owner = character;
			character.passiveSystem = root.AddComponent<PassiveSystem>();
			character.stackSystem = root.AddComponent<StackSystem>();
			character.stackSystem.Owner = character;
			character.abilitySystem = root.AddComponent<AbilitySystem>();
			character.abilitySystem.Owner = character;
			character.weaponSystem = root.AddComponent<WeaponSystem>();
			character.weaponSystem.Owner = character;
			character.attackSystem.Owner = character;
			character.difficultySystem = root.AddComponent<CharacterDifficultySystem>();
			character.difficultySystem.Owner = character;
			MapObjects.SetupCharacter(character);
		}

		private static GameObject CreateBody(GameObject root)
		{
			GameObject body = CreateChild(root, "Body", root.layer);
			body.AddComponent<SpriteRenderer>();
			return body;
		}

		/// <summary>
		/// The Animator with what its controller declares: the parameters the character animator writes, the
		/// states it plays (their clip lengths), the forwarding behaviour on the states, and the clip events.
		/// </summary>
		private static void SetupAnimator(GameObject body, CharacterAnimator characterAnimator)
		{
			Animator animator = body.GetComponent<Animator>();
			if (animator == null)
			{
				animator = body.AddComponent<Animator>();
			}

			string[] floats = { "DirectionalX", "DirectionalY", "SpeedX", "SpeedY", "ForceSpeedX", "ForceSpeedY",
				"AttackOrder", "SkillOrder", "AttackSpeed", "MoveSpeed", "Weapon" };
			foreach (string name in floats)
			{
				animator.AddParameter(name, AnimatorControllerParameterType.Float);
			}
			string[] bools = { "IsGrounded", "IsLeftCollision", "IsRightCollision", "IsSlippery", "UseWallSliding",
				"IsBattleReady", "IsGroggy" };
			foreach (string name in bools)
			{
				animator.AddParameter(name, AnimatorControllerParameterType.Bool);
			}

			animator.AddState("Idle", 1f, true);
			animator.AddState("Spawn", 0.5f, false);
			animator.AddState("Attack", 0.4f, false);
			animator.AddState("AirAttack", 0.4f, false);
			animator.AddState("Damage", 0.3f, false);
			animator.AddState("Die", 0.6f, false);
			animator.AddStateMachineBehaviour(ScriptableObject.CreateInstance<AnimatorStateMachineBehaviour>());

			// The clips' events are added by the character's kind (the player's and the monster's attack clips
			// call different functions).
			body.AddComponent<AnimatorClipPlayer>();
		}

		/// <summary>
		/// The damageable part: a trigger box on the character's own layer (Player or Monster), with a kinematic
		/// body so trigger contacts are reported, the Vital and its health.
		/// </summary>
		private static void SetupVital(Character character, int layer, Vector2 boxSize, Vector2 boxOffset, int health)
		{
			GameObject vitalObject = CreateChild(character.gameObject, "Vital", layer);
			BoxCollider2D box = vitalObject.AddComponent<BoxCollider2D>();
			box.size = boxSize;
			box.offset = boxOffset;
			box.isTrigger = true;
			Rigidbody2D body = vitalObject.AddComponent<Rigidbody2D>();
			body.bodyType = RigidbodyType2D.Kinematic;

			Vital vital = vitalObject.AddComponent<Vital>();
			vital.Owner = character;
			vital.boxCollider2D = box;
			vital.collider2D = box;
			vital.rigidbody2D = body;
			vital.health = vitalObject.AddComponent<Health>();
			vital.health.SetMaxValue(health, true);
			character.MyVital = vital;
		}

		private static WeaponEntity CreateWeapon(Character character, WeaponNames weaponName)
		{
			GameObject weaponObject = CreateChild(character.gameObject, "Weapon", character.gameObject.layer);
			WeaponEntity weapon = weaponObject.AddComponent<WeaponEntity>();
			weapon.WeaponName = weaponName;
			weapon.WeaponNameString = weaponName.ToString();
			weapon.Owner = character;
			character.weaponSystem.WeaponName = weaponName;
			character.weaponSystem.WeaponEntity = weapon;
			character.attackSystem.WeaponEntity = weapon;
			return weapon;
		}

		private static HitmarkNames[] CreateAttackAreas(WeaponEntity weapon, HitmarkNames hitmark)
		{
			if (hitmark == HitmarkNames.None)
			{
				return new HitmarkNames[0];
			}

			CreateAttackArea(weapon, hitmark);
			return new HitmarkNames[] { hitmark };
		}

		private static AttackAreaEntity CreateAttackArea(WeaponEntity weapon, HitmarkNames hitmark)
		{
			return CreateWeaponAttack<AttackAreaEntity>(weapon, hitmark, AttackAreaPosition);
		}

		/// <summary>
		/// An attack entity of the hitmark on the weapon, at the position.
		/// </summary>
		internal static T CreateWeaponAttack<T>(WeaponEntity weapon, HitmarkNames hitmark, Vector3 position)
			where T : AttackEntity
		{
			GameObject entityObject = CreateChild(weapon.gameObject, hitmark.ToString(), weapon.gameObject.layer);
			entityObject.transform.localPosition = position;
			T entity = entityObject.AddComponent<T>();
			entity.HitmarkName = hitmark;
			entity.HitmarkNameString = hitmark.ToString();
			entity.ParentType = AttackEntity.ParentTypes.Weapon;
			entity.Owner = weapon.Owner;
			return entity;
		}

		/// <summary>
		/// The reach the monster's tree checks for an attack entity: centred on the entity, on the Attackable
		/// layer; the entity loads its data (AttackableAreaData of the hitmark) with its own.
		/// </summary>
		private static void CreateAttackableArea(AttackEntity entity)
		{
			GameObject areaObject = CreateChild(entity.gameObject, "AttackableArea", GameLayer.Attackable);
			MonsterAttackableArea area = areaObject.AddComponent<MonsterAttackableArea>();
			area.Owner = entity.Owner;
			area.Parent = entity;
			entity.AttackableArea = area;
		}

		private static GameObject CreateChild(GameObject parent, string name, int layer)
		{
			GameObject child = new GameObject(name);
			child.layer = layer;
			child.transform.SetParent(parent.transform, false);
			return child;
		}
	}
}
