// The host's part for the combat parts beyond the melee attack: in Unity these are parts of the character prefabs
// (editor assets) and of the prefabs they spawn. Prefabs.Register calls RegisterCombat after its own prefabs.
//
// A monster's attack clip keys its IsAttacking for the parry (SetupMonsterCombat, called by Prefabs.CreateMonster and
// CreateElite).
// Every player character gets the ammo and parrying systems (SetupCombat, called by Prefabs.CreatePlayer).
// Built: the flying monster Hornetis (a monster as Prefabs builds them, with the air monster's tree), and Kill with
// the Gun (Kill_Gun), whose one attack (GunFire) is an AttackProjectileEntity on the weapon that fires the
// Proj_GunFire projectile and spends a shot of its magazine; the magazine is an AttackTypeAmmoEntity of the Attack
// type in the character's AmmoSystem (its size, reload type and time come from GunFire's hitmark data), shown by a
// UCAmmo of one animator a shot. Registered: the projectile Proj_GunFire (a Projectile on a trigger box; its hit is
// the attack entity it spawns from its hitmark).
using System.Linq;
using NodeCanvas.BehaviourTrees;
using UnityEngine;

namespace ObmeRix.Example
{
	/// <summary>
	/// The part of an animator clip that keys a bool field of the character animator: true while State plays, from its
	/// start until End (normalized time).
	/// </summary>
	public class AttackingCurve : MonoBehaviour
	{
		public CharacterAnimator Target;
		public string State;
		public float End;

		private Animator m_animator;

		private void Awake()
		{
			m_animator = GetComponent<Animator>();
		}

		private void LateUpdate()
		{
			AnimatorStateInfo info = m_animator.GetCurrentAnimatorStateInfo(0);
			Target.IsAttacking = info.IsName(State) && info.normalizedTime < End;
		}
	}

	public static partial class Prefabs
	{
		private static readonly Vector2 BulletBoxSize = new Vector2(0.4f, 0.2f);

		// Where the gun's shots start, in front of the character, and where its magazine is shown, above it.
		private static readonly Vector3 GunMuzzlePosition = new Vector3(0.6f, 0f, 0f);
		private static readonly Vector3 AmmoGroupPosition = new Vector3(0f, 1f, 0f);

		// The parry box, around the character.
		private static readonly Vector2 ParryingBoxSize = new Vector2(4f, 1.5f);

		// One animator a shot in the magazine UI (GunFire's LoadedAmmos).
		private const int GUN_AMMO_SLOTS = 6;

		/// <summary>
		/// What every player character has (its command system calls them on the parry and reload keys): the ammo
		/// system (empty for a weapon without a magazine) and the parrying system, whose parry box, off but for the
		/// parry window, is a trigger box around the character; the parry's animator state and its clip event
		/// (the window opens as the clip starts).
		/// </summary>
		internal static void SetupCombat(PlayerCharacter character)
		{
			GameObject root = character.gameObject;
			character.ammoSystem = root.AddComponent<AmmoSystem>();
			character.ammoSystem.Owner = character;

			GameObject parryObject = CreateChild(root, "Parrying", GameLayer.Default);
			BoxCollider2D parryBox = parryObject.AddComponent<BoxCollider2D>();
			parryBox.size = ParryingBoxSize;
			parryBox.isTrigger = true;
			character.parryingSystem = parryObject.AddComponent<ParryingSystem>();
			character.parryingSystem.Owner = character;
			character.parryingSystem.ParryingCollider = parryBox;

			GameObject body = character.characterAnimator.gameObject;
			Animator animator = body.GetComponent<Animator>();
			animator.AddParameter("IsParrying", AnimatorControllerParameterType.Bool);
			animator.AddState("Parrying", 0.4f, false);
			body.GetComponent<AnimatorClipPlayer>().AddEvent("Parrying", 0f, "CallParryingAniamtionEvent");
		}

		/// <summary>
		/// The flying monster's tree, from the game's tasks: as the ground monster's (CreateGroundMonsterTree), but a
		/// target out of the attack's reach is chased through the air, in both directions.
		/// </summary>
		private static BehaviourTree CreateAirMonsterTree()
		{
			BTNode target = CreateTargetBranch(new Sequencer(
				new ConditionNode(new CheckChaseAir()),
				new ActionNode(new ActionChaseAir())));

			BehaviourTree tree = new BehaviourTree(new Selector(target, new ActionNode(new ActionResetCommand())));
			tree.name = "AirMonster";
			return tree;
		}

		/// <summary>
		/// The monster's attack clip also keys its character animator's IsAttacking (a clip animates a component's
		/// field): on from the clip's start until its hit (the clip event a third of the way in).
		/// </summary>
		internal static void SetupMonsterCombat(MonsterCharacter character)
		{
			AttackingCurve curve = character.characterAnimator.gameObject.AddComponent<AttackingCurve>();
			curve.Target = character.characterAnimator;
			curve.State = "Attack";
			curve.End = 0.3f;
		}

		internal static void RegisterCombat()
		{
			GameObject hornetis = CreateMonster("Hornetis", CharacterNames.Hornetis, 40, WeaponNames.WeaponHornetis,
				HitmarkNames.HornetisAttack);
			hornetis.GetComponent<MonsterCharacter>().behaviourTree.behaviour = CreateAirMonsterTree();
			RegisterPrefab(hornetis);

			GameObject root = CreatePlayer("Kill_Gun", CharacterNames.Kill, 100, 100, WeaponNames.Gun,
				new HitmarkNames[0], HitmarkNames.None, HitmarkNames.None, HitmarkNames.None, HitmarkNames.KillDashAttack,
				HitmarkNames.KillDiveAttack);
			PlayerCharacter character = root.GetComponent<PlayerCharacter>();
			CreateFire(character, HitmarkNames.GunFire, GunMuzzlePosition);

			GameObject ammoObject = CreateChild(root, "Ammo", root.layer);
			ammoObject.transform.localPosition = AmmoGroupPosition;
			AttackTypeAmmoEntity ammo = ammoObject.AddComponent<AttackTypeAmmoEntity>();
			ammo.Owner = character;
			ammo.AttackType = CharacterAttackTypes.Attack;
			ammo.AmmoGroup = ammoObject.AddComponent<UCAmmo>();
			ammo.AmmoGroup.AmmoAnimators = new Animator[GUN_AMMO_SLOTS];
			ammo.AmmoGroup.AmmoRenderers = new SpriteRenderer[GUN_AMMO_SLOTS];
			for (int i = 0; i < GUN_AMMO_SLOTS; i++)
			{
				GameObject slot = CreateChild(ammoObject, "Slot" + i, root.layer);
				ammo.AmmoGroup.AmmoRenderers[i] = slot.AddComponent<SpriteRenderer>();
				ammo.AmmoGroup.AmmoAnimators[i] = slot.AddComponent<Animator>();
				ammo.AmmoGroup.AmmoAnimators[i].AddParameter("IsUse", AnimatorControllerParameterType.Bool);
				ammo.AmmoGroup.AmmoAnimators[i].AddParameter("IsReload", AnimatorControllerParameterType.Bool);
			}
			character.ammoSystem.Entities.Add(ammo);
			RegisterPrefab(root);

			foreach (string name in WithCoreVariants(ProjectileNames.Proj_GunFire))
			{
				RegisterPrefab(CreateBullet(name, ProjectileNames.Proj_GunFire));
			}
		}

		/// <summary>
		/// A player's projectile and the prefabs of its weapon-core kinds, named as ProjectileData.GetPrefabNameWithCoreType
		/// names them; with no art, each kind is the same projectile.
		/// </summary>
		internal static string[] WithCoreVariants(ProjectileNames projectile)
		{
			return new[] { CoreTypes.None, CoreTypes.Electric, CoreTypes.Ignition, CoreTypes.Frozen }
				.Select(type => type == CoreTypes.None ? projectile.ToString() : projectile + "_" + type.ToString().ToLower())
				.ToArray();
		}
	}
}
