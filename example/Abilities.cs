// The host's part for what a player character does beyond walking and the basic attack: in Unity these are parts of
// the player prefabs (editor assets) and of the prefabs they spawn. Prefabs calls SetupPlayer for each player
// character it builds and Register once, after its own prefabs.
//
// A player gets on its root the dash ability (AbilityDash, wired to the AbilitySystem), the skill, charge, projectile
// trace, core, gear, trait and drone systems and the drone point; on its "Body" the FX controller and the animator
// states and clip events of the dash (the dash starts as its clip starts), the skill, the sub weapon, the charge, the
// charge attack and the FlareBlitz core (each hits a little way in); and on its weapon the sub weapon's projectile
// attack (Kill's KillSubWeapon). Registered: the sub weapon's projectile Proj_KillSubWeapon (a Projectile on a
// trigger box; its hit is the attack entity it spawns from its hitmark), the drones DroneNo1 and DroneNo2 (built by
// Prefabs' helpers, in the Prefabs part below) with their projectiles Proj_Drone1Fire and Proj_Drone2Fire, the
// ActiveGearEntity, and the PassiveCharge of the PassiveEntity prefab (a serialized part of that prefab).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ObmeRix.Example
{
	public static partial class Prefabs
	{
		internal static readonly Vector2 DroneBoxSize = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// A drone: a flying character that follows its owner's drone point (its physics follow it); its vital is
		/// on no side's layer, so monsters do not take it for a target. Its one attack fires the projectile at its
		/// target (the hit lands a third of the way into its attack clip); the projectile is registered too.
		/// </summary>
		internal static void RegisterDrone(CharacterNames droneName, WeaponNames weaponName, HitmarkNames fire,
			ProjectileNames projectile)
		{
			GameObject root = CreateRoot(droneName.ToString(), GameLayer.Default);
			Drone drone = root.AddComponent<Drone>();
			drone.commandSystem = root.AddComponent<DroneCommandSystem>();
			drone.attackSystem = root.AddComponent<DroneCharacterAttackSystem>();
			SetupCharacter(drone, droneName, DroneBoxSize, Vector2.zero, GameLayer.Monster);

			GameObject body = CreateBody(root);
			drone.characterAnimator = body.AddComponent<DroneAnimator>();
			drone.characterRenderer = body.AddComponent<DroneRenderer>();
			SetupAnimator(body, drone.characterAnimator);
			body.GetComponent<AnimatorClipPlayer>()
				.AddEventWithFloatParameter("Attack", 0.3f, "CallAttackAnimationEvent", "AttackOrder");

			SetupVital(drone, GameLayer.Default, DroneBoxSize, Vector2.zero, 1);
			drone.MyVital.mana = drone.MyVital.gameObject.AddComponent<Mana>();
			CreateWeapon(drone, weaponName);
			CreateFire(drone, fire, ShooterMuzzlePosition);
			SetupDrone(drone);
			RegisterPrefab(root);
			RegisterPrefab(CreateBullet(projectile.ToString(), projectile));
		}
	}

	public static class Abilities
	{
		private const string FOLDER = "Prefabs/";

		/// <summary>
		/// The sub weapon of each character's weapons (none where the game has none).
		/// </summary>
		private static readonly Dictionary<CharacterNames, HitmarkNames> SubWeapons = new Dictionary<CharacterNames, HitmarkNames>
		{
			{ CharacterNames.Kill, HitmarkNames.KillSubWeapon },
		};

		// The projectile's box.
		private static readonly Vector2 ProjectileBoxSize = new Vector2(0.6f, 0.4f);

		// Where the sub weapon's projectiles start, in front of the character.
		private static readonly Vector3 SubWeaponPosition = new Vector3(0.6f, 0f, 0f);

		// Where the drone keeps to, behind and above the player (as the barrier state puts it back).
		private static readonly Vector3 DronePointPosition = new Vector3(-0.8f, 0.8f, 0f);

		/// <summary>
		/// Registers the prefabs the abilities spawn by name.
		/// </summary>
		public static void Register()
		{
			foreach (string name in Prefabs.WithCoreVariants(ProjectileNames.Proj_KillSubWeapon))
			{
				GameObject projectile = new GameObject(name);
				projectile.SetActive(false);
				projectile.AddComponent<BoxCollider2D>().size = ProjectileBoxSize;
				projectile.AddComponent<Projectile>().ProjectileName = ProjectileNames.Proj_KillSubWeapon;
				RegisterPrefab(projectile);
			}

			Prefabs.RegisterDrone(CharacterNames.DroneNo1, WeaponNames.WeaponDroneNo1, HitmarkNames.Drone1Fire,
				ProjectileNames.Proj_Drone1Fire);
			Prefabs.RegisterDrone(CharacterNames.DroneNo2, WeaponNames.WeaponDroneNo2, HitmarkNames.Drone2Fire,
				ProjectileNames.Proj_Drone2Fire);

			// The attack entity of a hit on a given target (a burn on the burning monster).
			GameObject targetEntity = new GameObject("AttackTargetEntity");
			targetEntity.SetActive(false);
			targetEntity.AddComponent<AttackTargetEntity>();
			RegisterPrefab(targetEntity);

			GameObject activeGear = new GameObject("ActiveGearEntity");
			activeGear.SetActive(false);
			activeGear.AddComponent<ActiveGearEntity>();
			RegisterPrefab(activeGear);

			// The passive entity's charge, a part of its prefab (Prefabs registers the prefab).
			GameObject passive = Resources.Load<GameObject>(FOLDER + "PassiveEntity");
			SetSerialized(passive.GetComponent<PassiveEntity>(), "m_passiveCharge", passive.AddComponent<PassiveCharge>());
		}

		private static void RegisterPrefab(GameObject prefab)
		{
			Resources.Register(FOLDER + prefab.name, prefab);
			prefab.SetActive(true);
		}

		/// <summary>
		/// Sets a serialized field that is not public, as the prefab file fills it.
		/// </summary>
		private static void SetSerialized(Object target, string fieldName, object value)
		{
			FieldInfo field = target.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
			field.SetValue(target, value);
		}

		/// <summary>
		/// The abilities' parts of a player character built by Prefabs (its systems set up, its weapon holding the
		/// weapon's attack areas).
		/// </summary>
		public static void SetupPlayer(PlayerCharacter character, WeaponEntity weapon)
		{
			GameObject root = character.gameObject;
			AbilityDash dash = root.AddComponent<AbilityDash>();
			dash.Owner = character;
			character.abilitySystem.Dash = dash;
			// The air jumps of a player (their count is the game's DEFAULT_CHARACTER_AIR_JUMP_COUNT).
			character.abilitySystem.UseMultipleJump = true;

			character.skillSystem = root.AddComponent<SkillSystem>();
			character.skillSystem.Owner = character;
			character.chargeSystem = root.AddComponent<ChargeSystem>();
			character.chargeSystem.Owner = character;
			character.projectileTraceSystem = root.AddComponent<ProjectileTraceSystem>();
			character.coreSystem = root.AddComponent<CoreSystem>();
			character.coreSystem.Owner = character;
			character.gearSystem = root.AddComponent<GearSystem>();
			character.gearSystem.Owner = character;
			character.traitSystem = root.AddComponent<TraitSystem>();
			character.traitSystem.Owner = character;
			character.droneSystem = root.AddComponent<DroneSystem>();
			character.droneSystem.Owner = character;
			character.DronePoint = new GameObject("DronePoint").transform;
			character.DronePoint.SetParent(root.transform, false);
			character.DronePoint.localPosition = DronePointPosition;

			GameObject body = character.characterAnimator.gameObject;
			character.FXController = body.AddComponent<PlayerCharacterFXController>();
			Animator animator = body.GetComponent<Animator>();
			animator.AddParameter("IsCharge", AnimatorControllerParameterType.Bool);
			animator.AddState("Dash", 0.3f, false);
			animator.AddState("Skill", 0.5f, false);
			animator.AddState("SubWeapon", 0.4f, false);
			animator.AddState("ChargeReady", 1f, true);
			animator.AddState("ChargeAttack", 0.4f, false);
			animator.AddState("FlareBlitz", 0.6f, false);
			AnimatorClipPlayer clips = body.GetComponent<AnimatorClipPlayer>();
			clips.AddEvent("Dash", 0f, "CallDashAnimationEvent");
			clips.AddEvent("Skill", 0.3f, "CallSkillAnimationEvent", 0);
			clips.AddEvent("SubWeapon", 0.3f, "CallSubWeaponAnimationEvent");
			clips.AddEvent("ChargeAttack", 0.3f, "CallChargeAttackAnimationEvent");
			clips.AddEvent("FlareBlitz", 0.3f, "CallActiveCoreAnimationEvent", 0);

			HitmarkNames subWeapon;
			weapon.SubWeapon = new HitmarkNames[0];
			if (SubWeapons.TryGetValue(character.Name, out subWeapon))
			{
				Prefabs.CreateWeaponAttack<AttackProjectileEntity>(weapon, subWeapon, SubWeaponPosition);
				weapon.SubWeapon = new HitmarkNames[] { subWeapon };
			}
		}
	}
}
