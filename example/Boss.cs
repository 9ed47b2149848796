// The host's part for the boss fights: in Unity the boss stage is an editor prefab that holds its room, the room's
// wave and the boss placed in it, and the boss's behaviour tree and animator controller are editor assets. Here they
// are put together in code from the game's own components, set up as their inspector fields would be.
//
// Built: the stage Stage_01_Boss (registered under its stage asset's path by Stages.Register): a BossRoom whose
// battle sequence is RatmotanSequence and whose BossWave holds Ratmotan, the boss placed in the stage. Ratmotan is a
// BossCharacter with the monster's command and attack systems, a PatternSystem that runs its patterns (a swing that is
// always there, and a charge that joins once its health is down to a half), its tree (CreateBossTree) and the boss
// controller's transitions (BossAnimatorTransitions). The player comes in half a second after the stage starts, so
// the boss is given its target by the battle's start (BossWave.SetBattleReady), not at its own start.
// The GameMain scene gets the time manager the boss's death slows the time with (BuildTimeManager).
// Also built here: the elite monsters the spawners spawn by name (RegisterElites, from Prefabs.Register).
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Stages
	{
		private static readonly Vector3 BossStagePlayerPosition = new Vector3(0.3f, 0f, 0f);
		private static readonly Vector3 BossPosition = new Vector3(1.8f, 0f, 0f);

		private static void RegisterBossStages()
		{
			RegisterStage(CreateBossStage());
		}

		private static GameObject CreateBossStage()
		{
			GameObject root = CreateStage(StageNames.Stage_01_Boss, BossStagePlayerPosition);
			StageSystem stageSystem = root.GetComponent<StageSystem>();
			stageSystem.PlayerCharacterSpawner.SpawnDelayTime = 0.5f;

			GameObject roomObject = new GameObject("BossRoom");
			roomObject.transform.SetParent(root.transform, false);
			BossRoom room = roomObject.AddComponent<BossRoom>();
			room.TutorialName = TutorialNames.KillRatmotan;
			room.Sequence = roomObject.AddComponent<RatmotanSequence>();
			stageSystem.Room = room;

			GameObject waveObject = new GameObject("BossWave");
			waveObject.transform.SetParent(roomObject.transform, false);
			BossWave wave = waveObject.AddComponent<BossWave>();
			wave.Room = room;

			BossCharacter boss = Prefabs.CreateRatmotan();
			boss.transform.SetParent(root.transform, false);
			boss.transform.position = BossPosition;
			boss.gameObject.SetActive(true);
			wave.SpawnedCharacter = boss;
			MapObjects.CreateThrone(root, 3.5f);
			return root;
		}

		/// <summary>
		/// What the main scene holds for the boss fights besides its cameras: the time manager, with the slow motion
		/// of a boss's death.
		/// </summary>
		private static void BuildTimeManager()
		{
			XTimeManager timeManager = new GameObject("TimeManager").AddComponent<XTimeManager>();
			XSlowdown bossDie = new XSlowdown();
			bossDie.Type = SlowDownTypes.BossDie;
			bossDie.SlowdownFactor = 0.2f;
			bossDie.SlowdownLength = 1f;
			timeManager.Slowdowns = new XSlowdown[] { bossDie };
		}
	}

	public static partial class Prefabs
	{
		private static readonly Vector2 BossBoxSize = new Vector2(1.4f, 1.8f);
		private static readonly Vector2 BossBoxOffset = new Vector2(0f, 0.4f);

		/// <summary>
		/// Ratmotan, as the boss stage holds it: built inactive, the caller places it.
		/// </summary>
		internal static BossCharacter CreateRatmotan()
		{
			GameObject root = CreateRoot("Ratmotan", GameLayer.Monster);
			BossCharacter boss = root.AddComponent<BossCharacter>();
			boss.commandSystem = root.AddComponent<MonsterCommandSystem>();
			boss.attackSystem = root.AddComponent<MonsterCharacterAttackSystem>();
			SetupCharacter(boss, CharacterNames.Ratmotan, BossBoxSize, BossBoxOffset, GameLayer.Player);

			// The controller's transitions come after the clip player's exit to Idle, so the state they play wins.
			GameObject body = CreateBody(root);
			boss.characterAnimator = body.AddComponent<BossCharacterAnimator>();
			boss.characterRenderer = body.AddComponent<BossCharacterRenderer>();
			SetupAnimator(body, boss.characterAnimator);
			body.AddComponent<BossAnimatorTransitions>();
			body.GetComponent<Animator>().AddState("BattleReady", 1f, true);
			body.GetComponent<AnimatorClipPlayer>().AddEvent("Attack", 0.3f, "CallAnimationEvent",
				(int)AnimationEventTypes.Attack);

			SetupVital(boss, GameLayer.Monster, BossBoxSize, BossBoxOffset, 200);
			boss.MyVital.mana = boss.MyVital.gameObject.AddComponent<Mana>();

			WeaponEntity weapon = CreateWeapon(boss, WeaponNames.WeaponRatmotan);
			weapon.Attacks = new HitmarkNames[] { HitmarkNames.RatmotanAttack, HitmarkNames.RatmotanDashAttack };
			foreach (HitmarkNames hitmark in weapon.Attacks)
			{
				CreateAttackArea(weapon, hitmark);
			}
			SetupMonsterAttacks(boss, weapon);

			// The swing: a turn to the target, then the first attack after a wind-up. The charge, once the health is
			// down to a half: a run at the target, then the second attack, facing it.
			boss.Patterns = new XPattern[]
			{
				CreatePattern(1f, 0.5f, CreateStep(PatternStepNames.Face, 0, 0f, 0f),
					CreateStep(PatternStepNames.Attack, 0, 0.3f, 0f)),
				CreatePattern(0.5f, 0.5f, CreateStep(PatternStepNames.ChaseGround, 0, 0f, 0.6f),
					CreateStep(PatternStepNames.AttackWithFace, 1, 0f, 0f)),
			};
			boss.PatternOrder = new Order();
			boss.patternSystem = root.AddComponent<PatternSystem>();
			boss.patternSystem.Owner = boss;

			boss.behaviourTree = root.AddComponent<BehaviourTreeOwner>();
			boss.behaviourTree.behaviour = CreateBossTree();
			return boss;
		}

		/// <summary>
		/// The elites the spawners spawn by name. An elite is built as the monster of its kind (CreateMonster), as an
		/// EliteCharacter: its health bar (with its level and skill) is up from its spawn, and it has the monster's
		/// blink system, which its tree tries first (CreateEliteTree) and which works once the elite's Blink skill
		/// has given it the Blink stat.
		/// </summary>
		private static void RegisterElites()
		{
			RegisterPrefab(CreateElite("RedHairRatElite", CharacterNames.RedHairRatElite, 150,
				WeaponNames.WeaponRedHairRatElite, HitmarkNames.RedHairRatEliteAttack));
		}

		private static GameObject CreateElite(string prefabName, CharacterNames characterName, int health,
			WeaponNames weaponName, HitmarkNames attack)
		{
			GameObject root = CreateRoot(prefabName, GameLayer.Monster);
			EliteCharacter character = root.AddComponent<EliteCharacter>();
			character.commandSystem = root.AddComponent<MonsterCommandSystem>();
			character.attackSystem = root.AddComponent<MonsterCharacterAttackSystem>();
			SetupCharacter(character, characterName, MonsterBoxSize, MonsterBoxOffset, GameLayer.Player);

			GameObject body = CreateBody(root);
			character.characterAnimator = body.AddComponent<MonsterCharacterAnimator>();
			character.characterRenderer = body.AddComponent<CharacterRenderer>();
			SetupAnimator(body, character.characterAnimator);
			body.GetComponent<Animator>().AddState("Blink", 0.4f, false);
			AnimatorClipPlayer clips = body.GetComponent<AnimatorClipPlayer>();
			clips.AddEvent("Attack", 0.3f, "CallAnimationEvent", (int)AnimationEventTypes.Attack);
			clips.AddEvent("Blink", 0.5f, "CallBlinkAnimationEvent");

			SetupVital(character, GameLayer.Monster, MonsterBoxSize, MonsterBoxOffset, health);
			character.MyVital.health.UseSpawnedProgressBar = true;
			character.MyVital.health.UseSpawnedProgressBarAtStart = true;
			character.MyVital.mana = character.MyVital.gameObject.AddComponent<Mana>();

			WeaponEntity weapon = CreateWeapon(character, weaponName);
			weapon.Attacks = CreateAttackAreas(weapon, attack);
			SetupMonsterAttacks(character, weapon);

			root.AddComponent<MonsterBlinkSystem>().Owner = character;
			SetupMonsterAI(character);
			character.behaviourTree.behaviour = CreateEliteTree();
			SetupMonsterCombat(character);
			return root;
		}

		/// <summary>
		/// The ground monster's tree, after a blink to a live target whenever the blink is possible.
		/// </summary>
		private static BehaviourTree CreateEliteTree()
		{
			BTNode blink = new Sequencer(
				new ConditionNode(new CheckOwnerAlive()),
				new ConditionNode(new CheckOwnerSetTarget()),
				new ConditionNode(new CheckTargetAlive()),
				new ConditionNode(new CheckBlinkPossible()),
				new ActionNode(new ActionBlink()));
			BehaviourTree tree = new BehaviourTree(new Selector(blink, CreateGroundMonsterTree().primeNode));
			tree.name = "EliteMonster";
			return tree;
		}

		private static XPattern CreatePattern(float unlockHealthRate, float cooldownTime, params XPatternStep[] steps)
		{
			XPattern pattern = new XPattern();
			pattern.UnlockHealthRate = unlockHealthRate;
			pattern.CooldownTime = cooldownTime;
			pattern.Steps = steps;
			return pattern;
		}

		private static XPatternStep CreateStep(PatternStepNames stepName, int attackOrder, float waitTime, float duration)
		{
			XPatternStep step = new XPatternStep();
			step.StepName = stepName;
			step.AttackOrder = attackOrder;
			step.WaitTime = waitTime;
			step.Duration = duration;
			return step;
		}

		/// <summary>
		/// The boss's tree, from the game's pattern tasks. While alive, with a target and out of its battle-ready
		/// pose: it stands while a step waits or while the pattern cools down, leaves a running pattern to its steps,
		/// and otherwise starts the current pattern. The pattern's start never ends as an action, so the choice is
		/// dynamic: once the pattern has started, that branch takes over.
		/// </summary>
		private static BehaviourTree CreateBossTree()
		{
			Selector pattern = new Selector(
				new Sequencer(new ConditionNode(new CheckPatternWait()), new ActionNode(new ActionResetCommand())),
				new ConditionNode(new CheckPatternStarted()),
				new Sequencer(new ConditionNode(new CheckPatternCooldown()), new ActionNode(new ActionResetCommand())),
				new ActionNode(new ActionStartPattern()));
			pattern.dynamic = true;

			BehaviourTree tree = new BehaviourTree(new Sequencer(
				new ConditionNode(new CheckOwnerAlive()),
				new ConditionNode(new CheckOwnerSetTarget()),
				new ConditionNode(new CheckBossBattleReady()),
				pattern));
			tree.name = "Boss";
			return tree;
		}
	}

	/// <summary>
	/// The boss animator controller's own transitions, beside the AnimatorClipPlayer and after it: the spawn clip
	/// ends in BattleReady, a loop held until the IsBattleReady parameter is set, which leaves it for Idle.
	/// </summary>
	public class BossAnimatorTransitions : MonoBehaviour
	{
		private Animator m_animator;

		private void Awake()
		{
			m_animator = GetComponent<Animator>();
		}

		private void OnAnimatorMove()
		{
			AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
			if (info.IsName("Spawn") && info.normalizedTime >= 1f)
			{
				m_animator.Play("BattleReady");
			}
			else if (info.IsName("BattleReady") && m_animator.GetBool("IsBattleReady"))
			{
				m_animator.Play("Idle");
			}
		}
	}
}
