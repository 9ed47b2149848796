// The host's part for the monster kinds beyond the chasing ones: in Unity these are monster prefabs (editor assets)
// with their behaviour trees. Prefabs.Register calls RegisterMonsters.
//
// Built: the kiting monster GunRat (a monster as Prefabs builds them, its chase system of the Kiting type), which keeps
// between its kiting distances from its target along the ground and shoots it from there: its one attack (GunRatFire)
// is an AttackProjectileEntity on the weapon that fires the Proj_GunRatFire projectile. Registered: the projectile
// Proj_GunRatFire (a Projectile on a trigger box; its hit is the attack entity it spawns from its hitmark).
// Built: the jumping monster JumpSpider (a monster as Prefabs builds them, with the ground monster's tree), whose jump
// at a target above it is its force jump (AbilityForceJump, wired to the AbilitySystem; its condition picks the
// stronger of its two force velocities for a higher target): its animator has the ForceJump trigger and state, the
// controller's transition into that state on the trigger (TriggerTransition) and the clip's event that jumps.
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	/// <summary>
	/// The part of an animator controller that goes from any state to State when Trigger is set, using the trigger up.
	/// </summary>
	public class TriggerTransition : MonoBehaviour
	{
		public string Trigger;
		public string State;

		private Animator m_animator;

		private void Awake()
		{
			m_animator = GetComponent<Animator>();
		}

		private void LateUpdate()
		{
			if (m_animator.GetBool(Trigger))
			{
				m_animator.ResetTrigger(Trigger);
				m_animator.Play(State);
			}
		}
	}

	public static partial class Prefabs
	{
		// Where a shooter's shots start, in front of it.
		private static readonly Vector3 ShooterMuzzlePosition = new Vector3(0.5f, 0f, 0f);

		// The centre of its reach (GunRatFire's, 14 wide): in front of the muzzle, so the reach starts there.
		private static readonly Vector3 GunRatReachPosition = new Vector3(7f, 0f, 0f);

		// The heights of a target above the jumping monster below which it takes each of its force jumps.
		private static readonly float[] ForceJumpHeights = new float[] { 2f, 5f };

		/// <summary>
		/// A shooter's one attack (CreateFire at the shooter's muzzle), its reach centred at the given point.
		/// </summary>
		internal static void SetupShooting(Character character, HitmarkNames hitmark, Vector3 reachPosition)
		{
			AttackProjectileEntity fire = CreateFire(character, hitmark, ShooterMuzzlePosition);
			CreateAttackableArea(fire);
			fire.AttackableArea.transform.localPosition = reachPosition;
			((MonsterCharacterAttackSystem)character.attackSystem).entities = new AttackEntity[] { fire };
		}

		/// <summary>
		/// The weapon's one attack: an AttackProjectileEntity of the hitmark on the character's weapon, at the muzzle.
		/// </summary>
		internal static AttackProjectileEntity CreateFire(Character character, HitmarkNames hitmark,
			Vector3 muzzlePosition)
		{
			WeaponEntity weapon = character.weaponSystem.WeaponEntity;
			AttackProjectileEntity fire = CreateWeaponAttack<AttackProjectileEntity>(weapon, hitmark, muzzlePosition);
			weapon.Attacks = new HitmarkNames[] { hitmark };
			return fire;
		}

		/// <summary>
		/// A projectile's prefab: a Projectile on a box (its hit is the attack entity it spawns from its hitmark).
		/// </summary>
		internal static GameObject CreateBullet(string prefabName, ProjectileNames projectile)
		{
			GameObject bullet = CreateRoot(prefabName, GameLayer.Default);
			bullet.AddComponent<BoxCollider2D>().size = BulletBoxSize;
			bullet.AddComponent<Projectile>().ProjectileName = projectile;
			return bullet;
		}

		internal static void RegisterMonsters()
		{
			GameObject root = CreateMonster("GunRat", CharacterNames.GunRat, 50, WeaponNames.WeaponGunRat, HitmarkNames.None);
			MonsterCharacter character = root.GetComponent<MonsterCharacter>();
			character.chaseSystem.Type = ChaseSystem.Types.Kiting;
			character.behaviourTree.behaviour = CreateKitingMonsterTree();

			SetupShooting(character, HitmarkNames.GunRatFire, GunRatReachPosition);
			RegisterPrefab(root);

			RegisterPrefab(CreateBullet(ProjectileNames.Proj_GunRatFire.ToString(), ProjectileNames.Proj_GunRatFire));

			RegisterPrefab(CreateJumpingMonster());
		}

		private static GameObject CreateJumpingMonster()
		{
			GameObject root = CreateMonster("JumpSpider", CharacterNames.JumpSpider, 50, WeaponNames.WeaponJumpSpider,
				HitmarkNames.JumpSpiderAttack);
			MonsterCharacter character = root.GetComponent<MonsterCharacter>();
			AbilityForceJump forceJump = root.AddComponent<AbilityForceJump>();
			forceJump.Owner = character;
			forceJump.ForceJumpCondition = root.AddComponent<AbilityForceJumpCondition>();
			forceJump.ForceJumpCondition.Condition = AbilityForceJumpCondition.Conditions.AccordingToHeight;
			forceJump.ForceJumpCondition.HeightConditions = ForceJumpHeights;
			character.abilitySystem.ForceJump = forceJump;

			AddTriggerState(character, "ForceJump", 0.5f, 0.1f, "CallForceJumpAnimationEvent");
			return root;
		}

		/// <summary>
		/// A state of the character's animator that its trigger of the same name enters (TriggerTransition), whose clip
		/// calls the animation event at the time given.
		/// </summary>
		private static void AddTriggerState(Character character, string state, float length, float eventTime,
			string animationEvent)
		{
			GameObject body = character.characterAnimator.gameObject;
			Animator animator = body.GetComponent<Animator>();
			animator.AddParameter(state, AnimatorControllerParameterType.Trigger);
			animator.AddState(state, length, false);
			TriggerTransition transition = body.AddComponent<TriggerTransition>();
			transition.Trigger = state;
			transition.State = state;
			body.GetComponent<AnimatorClipPlayer>().AddEvent(state, eventTime, animationEvent);
		}

		/// <summary>
		/// The kiting monster's tree, from the game's tasks: while alive and detecting a live target, it first keeps
		/// its distance along the ground (backing off a target too near, closing in on one too far), then attacks
		/// it in reach once the attack has cooled down (standing while it cools), else stands and faces it; a dead
		/// target is dropped. With no target it stands.
		/// </summary>
		private static BehaviourTree CreateKitingMonsterTree()
		{
			BTNode kiting = new Sequencer(
				new ConditionNode(new CheckOwnerAlive()),
				new ConditionNode(new CheckDetectEnabled()),
				new ConditionNode(new CheckOwnerSetTarget()),
				new ConditionNode(new CheckTargetAlive()),
				new ConditionNode(new CheckKitingGround()),
				new ActionNode(new ActionKitingGround()));
			// In the target branch the kiting is checked again where a chasing monster chases: there it fails, as
			// the kiting above did, and the monster stands and faces its target.
			BTNode target = CreateTargetBranch(new Sequencer(
				new ConditionNode(new CheckKitingGround()),
				new ActionNode(new ActionKitingGround())));

			BehaviourTree tree = new BehaviourTree(new Selector(kiting, target, new ActionNode(new ActionResetCommand())));
			tree.name = "KitingMonster";
			return tree;
		}
	}
}
