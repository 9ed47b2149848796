/*
 * Runs one pooled shot from set-up to despawn. The spawner calls the setters and Initialize,
 * places the shot, then picks a motion; FixedUpdate advances that motion and adds up flight time
 * and path length, while OnTriggerEnter2D sorts each contact into a target hit, an erase or a
 * wall. Every outcome (time out, distance out, hit, erase, collision, landing, in-air spawn,
 * attack) is turned into an action by ApplyResult, and several of those actions end in Destroy or
 * Despawn. Many steps check m_isDespawned afterwards, because any result can end the shot part way
 * through a frame.
 */
using System.Collections.Generic;
using Lean.Pool;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// A pooled shot spawned by AttackProjectileEntity. Its ProjectileData row decides how it moves
    /// (the motion set after Initialize), how long and how far it flies, and what happens when
    /// its time or distance runs out, when it touches a target on its damage layers, a wall on its
    /// collision layers, something on its erase layers, or the ground (the Results). The hits
    /// themselves are dealt by the attack entities of its hitmarks: Attack for Hitmark, Another
    /// for AnotherHitmark (fired where it lands) and ReturnAttack for ReturnHitmark (fired when it
    /// is called back). An entity not placed on the prefab is spawned from the hitmark data.
    /// </summary>
    public class Projectile : XBehaviour, IPoolable
    {
        /// <summary>
        /// Key that Initialize looks up with FindProjectileDataClone; a change only counts at the
        /// next Initialize.
        /// </summary>
        public ProjectileNames ProjectileName;

        /// <summary>
        /// When empty on the prefab, Initialize fills these with an active child entity of the same
        /// hitmark name or with one spawned under the shot. Despawn does not clear them, so the
        /// next Initialize of a pooled shot reuses the same entity.
        /// </summary>
        public AttackEntity Attack;
        public AttackEntity Another;
        public AttackEntity ReturnAttack;

        /// <summary>
        /// Looked up in OnInit when left empty on the prefab.
        /// </summary>
        public Collider2D MyCollider;
        public Rigidbody2D MyRigidbody;
        public ProjectileFXController FXController;

        /// <summary>
        /// Renderers tinted by RefreshCoreMaterial with the colour of the owner's core.
        /// </summary>
        public SpriteRenderer[] Renderers;
        /// <summary>
        /// The first entry whose Core matches the owner's core wins.
        /// </summary>
        public CoreEmissionColorAsset[] CoreColors;

        /// <summary>
        /// Invoked once per flight by Despawn, which then clears its listeners.
        /// </summary>
        public XProjectileEvent DespawnEvent = new XProjectileEvent();

        /// <summary>
        /// Distance to the owner at which a ReturnToOwner shot counts as caught.
        /// </summary>
        private const float RETURN_CATCH_DISTANCE = 0.5f;

        /// <summary>
        /// How far below the shot the ground is looked for when it settles on the ground.
        /// </summary>
        private const float GROUND_CHECK_DISTANCE = 100f;

        /// <summary>
        /// Null until Initialize finds the row; FixedUpdate, triggers, spawn checks and parrying
        /// all do nothing while it is null.
        /// </summary>
        private ProjectileData m_data;

        private Character m_owner;
        private bool m_facingRight = true;
        /// <summary>
        /// These four are handed to each attack entity in SetupAttackEntity, so they only count
        /// when set before Initialize; m_level also selects the per-level additions in SumByLevel.
        /// </summary>
        private int m_anotherCount;
        private float m_chargeRate;
        private int m_grade = 1;
        private int m_level = 1;
        /// <summary>
        /// Read only by the PingPong homing start direction.
        /// </summary>
        private int m_order;
        /// <summary>
        /// Applied again to Attack at each activation in DoAttack, so a later SetDamageIndex still
        /// counts even if Attack did not exist when it was called.
        /// </summary>
        private int m_damageIndex;
        private ProjectileMotionTypes m_motionType;
        /// <summary>
        /// Chain record held by the shot: its hits are added here, DetectTarget skips targets
        /// already in it, ActivateAnother spends a hop and hands it on, and Despawn removes the
        /// shot from it.
        /// </summary>
        private XChainProjectile m_chainInfo;
        /// <summary>
        /// Cleared once the target dies; with the detector on, it is refilled by DetectTarget.
        /// </summary>
        private Vital m_homingTarget;

        /// <summary>
        /// Built from the data in Initialize. A zero mask turns off that kind of contact, and
        /// SetTargetLayer can replace the damage mask afterwards.
        /// </summary>
        private int m_damageMask;
        private int m_eraseMask;
        private int m_collisionMask;

        /// <summary>
        /// Unit vector for every motion except Physics, whose Direction comes from the body's
        /// velocity.
        /// </summary>
        private Vector3 m_direction = Vector3.right;
        /// <summary>
        /// Units per second; MoveStraight changes it by Acceleration every step, and parrying
        /// replaces it.
        /// </summary>
        private float m_speed;
        /// <summary>
        /// A value of 0 means no limit. Each is set to 0 once its result has fired, so the time and
        /// distance results fire at most once per flight.
        /// </summary>
        private float m_lifeTime;
        private float m_maxDistance;
        /// <summary>
        /// Degrees per second a homing shot may turn; 0 means it turns straight at the target.
        /// </summary>
        private float m_rotateSpeed;

        /// <summary>
        /// Fixed-step time since Initialize or the last parry. It keeps running during the start
        /// delay, so LifeTime includes the delay.
        /// </summary>
        private float m_elapsedTime;
        private float m_moveStartTime;
        /// <summary>
        /// Velocity of a throw held back during the start delay; zero when no throw is waiting.
        /// </summary>
        private Vector2 m_delayedVelocity;
        /// <summary>
        /// Path length summed from the change of position each fixed step. The spawn and ground
        /// placements reset m_lastPosition, so those jumps are not counted.
        /// </summary>
        private float m_travelledDistance;
        private Vector3 m_lastPosition;

        /// <summary>
        /// Start, end and clock of the Easing motion; the start is also reset whenever the spawn
        /// position is set.
        /// </summary>
        private Vector3 m_easingFrom;
        private Vector3 m_easingTo;
        private float m_easingDuration;
        private float m_easingElapsedTime;

        /// <summary>
        /// Set only at the end of a successful Initialize and cleared on despawn; until it is set,
        /// FixedUpdate and trigger contacts ignore the shot.
        /// </summary>
        private bool m_isInitialized;
        private bool m_isMoving;
        /// <summary>
        /// True from the start of Despawn until the next spawn or Initialize, and checked after
        /// calls that may have ended the shot.
        /// </summary>
        private bool m_isDespawned;
        /// <summary>
        /// Set by the Immunity result; erase contacts are then ignored and parrying is refused.
        /// </summary>
        private bool m_isImmune;
        /// <summary>
        /// When set, a missing or dead homing target is replaced by DetectTarget.
        /// </summary>
        private bool m_useDetector;
        /// <summary>
        /// Once grounded, later contacts below the shot count as collisions, not landings.
        /// </summary>
        private bool m_isGrounded;
        /// <summary>
        /// Lets DetectLinearToTarget and HomingLinear aim on their first moving step only.
        /// </summary>
        private bool m_isAimed;

        /// <summary>
        /// Counts collisions toward the data's CollisionCount.
        /// </summary>
        private int m_collisionCount;
        private int m_throughCount;

        /// <summary>
        /// Targets already counted this flight; cleared by Initialize and by parrying.
        /// </summary>
        private readonly List<Vital> m_hitTargets = new List<Vital>();

        #region Properties

        /// <summary>
        /// The unit direction the shot is flying in.
        /// </summary>
        public Vector3 Direction
        {
            // A thrown shot reports its body's velocity, so its heading follows gravity; with zero
            // velocity (before the throw, or while the throw is held during the delay) the stored
            // direction is used.
            get
            {
                if (m_motionType == ProjectileMotionTypes.Physics && MyRigidbody != null)
                {
                    Vector2 velocity = MyRigidbody.velocity;
                    if (!VectorEx.IsZero(velocity))
                    {
                        return velocity.normalized;
                    }
                }

                return m_direction;
            }
        }

        /// <summary>
        /// The kind of shot from its data (an attack, a follow-up Another, a Return).
        /// </summary>
        public ProjectileTypes ProjectileType
        {
            get { return m_data != null ? m_data.Type : ProjectileTypes.None; }
        }

        /// <summary>
        /// How far the shot has travelled since it was spawned (or parried).
        /// </summary>
        public float MoveDistance
        {
            get { return m_travelledDistance; }
        }

        /// <summary>
        /// How many targets a through shot has already passed through.
        /// </summary>
        public int ThroughCount
        {
            get { return m_throughCount; }
        }

        /// <summary>
        /// World height of the collider, 0 without one.
        /// </summary>
        public float ColliderHeight
        {
            // Collider bounds are world-space and axis-aligned, so a rotated shot reports the
            // height of its bounding box. Landing code raises the shot by half of this above the
            // ground.
            get
            {
                if (MyCollider != null)
                {
                    Bounds bounds = MyCollider.bounds;
                    return bounds.max.y - bounds.min.y;
                }

                return 0f;
            }
        }

        public Vector3 localPosition
        {
            get { return transform.localPosition; }
            set { transform.localPosition = value; }
        }

        #endregion // Properties

        #region XBehaviour

        protected override void OnInit()
        {
            base.OnInit();

            // Projectiles live on their own layer, which parrying and erasing look for.
            gameObject.layer = GameLayer.Projectile;

            // Fields set on the prefab take priority; components are only looked up when a field
            // is empty.
            if (MyCollider == null)
            {
                MyCollider = GetComponent<Collider2D>();
            }

            if (MyRigidbody == null)
            {
                MyRigidbody = GetComponent<Rigidbody2D>();
            }

            // Trigger contacts need a moving body on one side, so a shot always carries one; it
            // stays kinematic unless the shot is thrown (Physics motion).
            if (MyRigidbody == null)
            {
                MyRigidbody = gameObject.AddComponent<Rigidbody2D>();
                ResetRigidbody();
            }

            if (FXController == null)
            {
                FXController = GetComponent<ProjectileFXController>();
            }

            if (MyCollider != null)
            {
                // All contacts reach the shot as trigger events in OnTriggerEnter2D.
                MyCollider.isTrigger = true;
            }

            // Recreated when the serialized field is null, so registering and invoking always have
            // an event to use.
            if (DespawnEvent == null)
            {
                DespawnEvent = new XProjectileEvent();
            }
        }

        #endregion // XBehaviour

        #region IPoolable

        /// <summary>
        /// Only clears the despawn flag. The shot stays idle until Initialize sets m_isInitialized
        /// again.
        /// </summary>
        public void OnSpawn()
        {
            m_isDespawned = false;
        }

        public void OnDespawn()
        {
            // Cleared here too, so a pooled copy never moves before it is initialized again.
            m_isMoving = false;
            m_isInitialized = false;
        }

        #endregion // IPoolable

        #region Setup

        /// <summary>
        /// Reaches only the entities that exist now; Initialize passes the owner again to entities
        /// it finds or spawns, and uses it to spawn them, so set the owner first.
        /// </summary>
        public void SetOwner(Character owner)
        {
            m_owner = owner;

            SetAttackOwner(Attack);
            SetAttackOwner(Another);
            SetAttackOwner(ReturnAttack);
        }

        /// <summary>
        /// The x scale keeps its size and only changes sign. Motion setters that take a direction
        /// replace the horizontal one set here, while homing starts and zero-direction fallbacks
        /// read the facing.
        /// </summary>
        public void SetFlip(bool facingRight)
        {
            m_facingRight = facingRight;
            m_direction = facingRight ? Vector3.right : Vector3.left;

            Vector3 scale = transform.localScale;
            scale.x = facingRight ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
            transform.localScale = scale;
        }

        public void SetAnotherCount(int anotherCount)
        {
            m_anotherCount = anotherCount;
        }

        public void SetChargeRate(float chargeRate)
        {
            m_chargeRate = chargeRate;
        }

        public void SetGrade(int grade)
        {
            m_grade = grade;
        }

        public void SetLevel(int level)
        {
            m_level = level;
        }

        public void SetMotionType(ProjectileMotionTypes motionType)
        {
            m_motionType = motionType;
        }

        public void SetChainProjectileInfo(XChainProjectile chainInfo)
        {
            m_chainInfo = chainInfo;
        }

        public void SetDamageIndex(int damageIndex)
        {
            m_damageIndex = damageIndex;

            // Attack may not exist before Initialize; DoAttack applies the stored index in any
            // case.
            if (Attack != null)
            {
                Attack.SetDamageIndex(damageIndex);
            }
        }

        public void SetOrder(int order)
        {
            m_order = order;
        }

        public void SetHomingTarget(Vital target)
        {
            m_homingTarget = target;
        }

        /// <summary>
        /// The damage layers become the given mask, for the shot and for its attack entities.
        /// </summary>
        public void SetTargetLayer(LayerMask targetLayer)
        {
            // Initialize rebuilds this mask from the data, so the call lasts only when made after
            // it. Unlike SetupAttackEntity, this replaces the hitmark's damage layer even when the
            // hitmark already has one.
            m_damageMask = targetLayer;

            SetAttackDamageLayer(Attack, targetLayer);
            SetAttackDamageLayer(Another, targetLayer);
            SetAttackDamageLayer(ReturnAttack, targetLayer);
        }

        public void SetSpawnWorldPosition(Vector3 worldPosition)
        {
            // Resetting the last position keeps the jump to the spawn point out of the travelled
            // distance; the easing start moves with it.
            position = worldPosition;
            m_lastPosition = position;
            m_easingFrom = position;
        }

        public void SetSpawnLocalPosition(Vector3 spawnLocalPosition)
        {
            // The world position is read back after the local one is set, so both tracking fields
            // hold world coordinates.
            transform.localPosition = spawnLocalPosition;
            m_lastPosition = position;
            m_easingFrom = position;
        }

        /// <summary>
        /// Tints the renderers with the emission colour of the core the shot carries.
        /// </summary>
        public void RefreshCoreMaterial()
        {
            // Without renderers or a colour table the tint is left as it is.
            if (Renderers == null || CoreColors == null)
            {
                return;
            }

            CoreTypes coreType = CoreTypes.None;
            // Without hitmark data the type stays None, which still matches a table entry for None
            // if one exists.
            if (Attack != null && Attack.DataHitmark != null)
            {
                coreType = Attack.GetOwnerCoreType();
            }

            XMaterialColor materialColor = null;
            for (int i = 0; i < CoreColors.Length; i++)
            {
                if (CoreColors[i] != null && CoreColors[i].Core == coreType)
                {
                    materialColor = CoreColors[i].MaterialColor;
                    break;
                }
            }

            for (int i = 0; i < Renderers.Length; i++)
            {
                SpriteRenderer spriteRenderer = Renderers[i];
                if (spriteRenderer == null)
                {
                    continue;
                }

                // When no entry matches, the emission is cleared to transparent black rather than
                // left over from an earlier flight.
                if (materialColor != null)
                {
                    materialColor.SetEmissionColor(ref spriteRenderer);
                }
                else
                {
                    spriteRenderer.material.SetColor("_EmissionColor", Color.clear);
                }
            }
        }

        /// <summary>
        /// Loads the data row of ProjectileName and readies the shot to fly. The owner, facing,
        /// level, motion and chain must be set before; the spawn position and the motion come
        /// after.
        /// </summary>
        public void Initialize()
        {
            // Without a row the shot stays uninitialized and FixedUpdate and triggers ignore it.
            m_data = JsonDataManager.FindProjectileDataClone(ProjectileName);
            if (m_data == null)
            {
                Log.Error("Failed to initialize projectile. Projectile data is not found. {0}, {1}",
                    LogString.ToLogString(ProjectileName), this.GetHierarchyPath());
                return;
            }

            // Every per-flight flag and counter is reset here, because a pooled shot keeps its
            // values from the last flight.
            m_isDespawned = false;
            m_isMoving = false;
            m_isImmune = false;
            m_isGrounded = false;
            m_isAimed = false;
            m_useDetector = m_data.DetectType != DetectTypes.None;

            m_elapsedTime = 0f;
            m_moveStartTime = 0f;
            m_delayedVelocity = Vector2.zero;
            m_travelledDistance = 0f;
            m_collisionCount = 0;
            m_throughCount = 0;
            m_hitTargets.Clear();

            m_lastPosition = position;
            m_easingFrom = position;

            // The masks must be ready before the entities are set up, since SetupAttackEntity
            // copies the damage mask into hitmarks that have none.
            m_damageMask = GameLayer.Mask.ConcatMask(m_data.DamageLayer);
            m_eraseMask = GameLayer.Mask.ConcatMask(m_data.EraseLayer);
            m_collisionMask = GameLayer.Mask.ConcatMask(m_data.CollisionLayer);

            // For example Speed 5 with AddSpeed {1, 2} at level 2 gives 5 + 3 = 8. Life time has
            // one flat addition, while speed and distance grow with level.
            m_speed = m_data.Speed + SumByLevel(m_data.AddSpeed);
            m_lifeTime = m_data.LifeTime + m_data.AddLifeTime;
            m_maxDistance = m_data.Distance + SumByLevel(m_data.AddDistance);
            // The upper bound is raised to the minimum when the data has it lower, so the range is
            // never inverted; with both at 0 the shot turns straight at its target.
            m_rotateSpeed = Random.Range(m_data.RotateMinSpeed, Mathf.Max(m_data.RotateMinSpeed, m_data.RotateMaxSpeed));

            // Turns the collider back on after DeactivatePhysics or a DeactivateTrigger result in
            // the last flight.
            if (MyCollider != null)
            {
                MyCollider.enabled = true;
            }

            // Makes the body kinematic and still again after a throw in an earlier flight.
            ResetRigidbody();

            Attack = SetupAttackEntity(Attack, m_data.Hitmark);
            Another = SetupAttackEntity(Another, m_data.AnotherHitmark);
            ReturnAttack = SetupAttackEntity(ReturnAttack, m_data.ReturnHitmark);

            // Added here and removed in Despawn, so the manager only lists live shots.
            if (ProjectileManager.Instance != null)
            {
                ProjectileManager.Instance.Add(this);
            }

            // Set before the ground check, so a landing result may already move, attack or destroy
            // the shot inside Initialize.
            m_isInitialized = true;

            if (m_data.GroundCheckOnSpawn)
            {
                CheckGroundOnSpawn();
            }
        }

        private float SumByLevel(float[] values)
        {
            // Entry i counts once the level reaches i + 1, like the additional shot counts.
            float sum = 0f;
            // Example: AddDistance {1, 2, 4} at level 2 counts entries 0 and 1, giving 3; level 5
            // counts all three, giving 7; a null array adds 0.
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (m_level >= i + 1)
                    {
                        sum += values[i];
                    }
                }
            }

            return sum;
        }

        private AttackEntity SetupAttackEntity(AttackEntity entity, HitmarkNames hitmarkName)
        {
            // Look-up order: the entity already held, then an active child with that hitmark name,
            // then a new one spawned under the shot for the owner. HitmarkNames.None with no
            // entity gives null.
            if (entity == null && hitmarkName != HitmarkNames.None)
            {
                entity = FindChildAttackEntity(hitmarkName);

                if (entity == null)
                {
                    entity = ResourceManager.SpawnAttackEntity(m_owner, hitmarkName, transform);
                }
            }

            if (entity == null)
            {
                return null;
            }

            // Every entity, found or spawned, is tied back to this shot and its owner.
            entity.SetProjectile(this);
            entity.ParentType = AttackEntity.ParentTypes.Projectile;
            SetAttackOwner(entity);

            // Keeps a name already set on the entity and only fills one that is missing.
            if (entity.HitmarkName == HitmarkNames.None)
            {
                entity.HitmarkName = hitmarkName;
            }

            // The counts, grade and level are applied after the entity's own Initialize.
            entity.Initialize();
            entity.SetAnotherCount(m_anotherCount);
            entity.SetChargeRate(m_chargeRate);
            entity.SetGrade(m_grade);
            entity.SetLevel(m_level);

            // The shot's own damage layers, when it has any, also decide whom its attacks hit.
            if (m_damageMask != 0 && entity.DataHitmark != null && entity.DataHitmark.DamageLayer == 0)
            {
                entity.DataHitmark.DamageLayer = m_damageMask;
            }

            return entity;
        }

        private AttackEntity FindChildAttackEntity(HitmarkNames hitmarkName)
        {
            // Without includeInactive only active objects are searched, including the shot's own
            // object; the first name match wins.
            AttackEntity[] entities = GetComponentsInChildren<AttackEntity>();
            for (int i = 0; i < entities.Length; i++)
            {
                if (entities[i].HitmarkName == hitmarkName)
                {
                    return entities[i];
                }
            }

            return null;
        }

        private void SetAttackOwner(AttackEntity entity)
        {
            if (entity != null)
            {
                entity.SetOwner(m_owner);
            }
        }

        private void SetAttackDamageLayer(AttackEntity entity, LayerMask targetLayer)
        {
            if (entity != null && entity.DataHitmark != null)
            {
                entity.DataHitmark.DamageLayer = targetLayer;
            }
        }

        private void ResetRigidbody()
        {
            // Leaves the body kinematic with no gravity and no velocity, so the shot only moves
            // where the code sets its position.
            if (MyRigidbody == null)
            {
                return;
            }

            MyRigidbody.velocity = Vector2.zero;
            MyRigidbody.gravityScale = 0f;
            MyRigidbody.bodyType = RigidbodyType2D.Kinematic;
        }

        #endregion // Setup

        #region Spawn

        /// <summary>
        /// False when the shot may not start here: its owner is dead, or a wall on its collision
        /// layers stands between the owner and the spawn point.
        /// </summary>
        public bool CheckSpawnConditions()
        {
            // Can only pass after Initialize has loaded the data.
            if (m_data == null)
            {
                return false;
            }

            // An ownerless shot has nothing to die or to see from, so it always passes.
            if (m_owner == null)
            {
                return true;
            }

            if (m_owner.MyVital != null && m_owner.MyVital.CheckDied())
            {
                return false;
            }

            // Casts from the owner to the spawn point over the collision layers; an owner 2 units
            // from the spawn point with a wall 1 unit away fails. A spawn point on the owner
            // (distance 0) skips the cast.
            if (m_collisionMask != 0)
            {
                Vector2 from = m_owner.position;
                Vector2 diff = (Vector2)position - from;
                float distance = diff.magnitude;
                if (distance > 0f)
                {
                    RaycastHit2D hit = Physics2D.Raycast(from, diff / distance, distance, m_collisionMask);
                    if (hit.collider != null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void SpawnSpawnFX(bool facingRight)
        {
            // Both the controller's effect and the data's SpawnVFX play when both are present.
            if (FXController != null)
            {
                FXController.SpawnSpawnFX(facingRight);
            }

            if (m_data != null && !string.IsNullOrEmpty(m_data.SpawnVFX))
            {
                ResourceManager.SpawnVFX(m_data.SpawnVFX, position, facingRight);
            }
        }

        /// <summary>
        /// Activates the hitmark attack at once, for shots that attack while they fly.
        /// </summary>
        public void StartAttack()
        {
            // DoAttack also applies the data's AttackResult, which may end the shot here.
            DoAttack();
        }

        #endregion // Spawn

        #region Motion

        public void SetLinearMotion(Vector3 direction)
        {
            // Ends as Linear; a zero direction falls back to the facing.
            StartLinear(direction);
        }

        public void SetLinearCardinalToTargetMotion(Vector3 direction)
        {
            // Moves exactly as Linear; the motion type becomes Linear too.
            StartLinear(direction);
        }

        /// <summary>
        /// Flies straight at the target it has or detects when it starts moving, or ahead without
        /// one.
        /// </summary>
        public void SetDetectLinearToTargetMotion()
        {
            // The aim on the first moving step only happens when the motion type is already
            // DetectLinearToTarget, for instance from SetMotionType, since StartLinear keeps that
            // type and turns any other into Linear.
            m_useDetector = true;
            m_isAimed = false;
            StartLinear(m_facingRight ? Vector3.right : Vector3.left);
        }

        /// <summary>
        /// Eases from the spawn point to the target point, each axis with its own curve, over the
        /// life time (or the time the flight takes at its speed).
        /// </summary>
        public void SetEasingMotion(Vector3 targetPosition)
        {
            // Example: with no life time, speed 5 and a target 10 units away the ease takes 2
            // seconds. With neither, the duration is 0 and the first step jumps to the target.
            m_easingFrom = position;
            m_easingTo = targetPosition;
            m_easingElapsedTime = 0f;

            if (m_lifeTime > 0f)
            {
                m_easingDuration = m_lifeTime;
            }
            else if (m_speed > 0f)
            {
                m_easingDuration = Vector3.Distance(m_easingFrom, m_easingTo) / m_speed;
            }
            else
            {
                m_easingDuration = 0f;
            }

            m_motionType = ProjectileMotionTypes.Easing;
            m_isMoving = true;
        }

        /// <summary>
        /// Thrown with a random force between RigidForce and RigidMaxForce (x mirrored when facing
        /// left) and falls with GravityRate.
        /// </summary>
        public void SetPhysicsMotion(bool facingRight)
        {
            // The body becomes dynamic here, so the shot's position comes from physics and
            // FixedUpdate only turns the sprite along its velocity.
            m_motionType = ProjectileMotionTypes.Physics;
            m_isMoving = true;

            if (MyRigidbody == null)
            {
                MyRigidbody = gameObject.AddComponent<Rigidbody2D>();
            }

            // Each axis is drawn between its minimum and the larger of the two values. For example
            // RigidForce (3, 5) and RigidMaxForce (2, 8) give x = 3 and y between 5 and 8; facing
            // left makes x = -3.
            float forceX = Random.Range(m_data.RigidForce.x, Mathf.Max(m_data.RigidForce.x, m_data.RigidMaxForce.x));
            float forceY = Random.Range(m_data.RigidForce.y, Mathf.Max(m_data.RigidForce.y, m_data.RigidMaxForce.y));
            if (!facingRight)
            {
                forceX = -forceX;
            }

            MyRigidbody.bodyType = RigidbodyType2D.Dynamic;
            MyRigidbody.gravityScale = m_data.GravityRate;
            MyRigidbody.velocity = new Vector2(forceX, forceY);
        }

        /// <summary>
        /// Aims once at the homing target when it starts moving, then flies straight.
        /// </summary>
        public void SetHomingLinearMotion()
        {
            // Until the first moving step aims it, the shot points along the start direction; with
            // no valid target it keeps that direction.
            m_motionType = ProjectileMotionTypes.HomingLinear;
            m_isAimed = false;
            m_direction = GetHomingStartDirection();
            m_isMoving = true;
            RotateToDirection(m_direction);
        }

        /// <summary>
        /// Keeps turning toward the homing target at its rotate speed.
        /// </summary>
        public void SetHomingMotion()
        {
            // Only follows the target given by SetHomingTarget unless the detector is on, either
            // from the data's DetectType or from a result.
            m_motionType = ProjectileMotionTypes.Homing;
            m_direction = GetHomingStartDirection();
            m_isMoving = true;
            RotateToDirection(m_direction);
        }

        /// <summary>
        /// Like Homing, but finds its own target in range and looks again when it loses one.
        /// </summary>
        public void SetDetectHomingMotion()
        {
            // Turning the detector on lets GetValidHomingTarget pick a new target whenever the
            // current one is missing or dead.
            m_motionType = ProjectileMotionTypes.DetectHoming;
            m_useDetector = true;
            m_direction = GetHomingStartDirection();
            m_isMoving = true;
            RotateToDirection(m_direction);
        }

        /// <summary>
        /// Hits at once along the direction: the shot moves to the first thing on its damage or
        /// collision layers within its distance and meets it there.
        /// </summary>
        public void SetRaycastMotion(Vector3 direction)
        {
            // The whole flight is resolved inside this call, so the shot is not marked as moving.
            m_motionType = ProjectileMotionTypes.Raycast;
            m_isMoving = false;

            if (VectorEx.IsZero(direction))
            {
                direction = m_facingRight ? Vector3.right : Vector3.left;
            }

            m_direction = direction.normalized;
            RotateToDirection(m_direction);

            // Without a flight distance the ray reaches GROUND_CHECK_DISTANCE.
            float distance = m_maxDistance > 0f ? m_maxDistance : GROUND_CHECK_DISTANCE;
            int mask = m_damageMask | m_collisionMask;
            RaycastHit2D[] hits = Physics2D.RaycastAll(position, m_direction, distance, mask);
            for (int i = 0; i < hits.Length; i++)
            {
                Collider2D other = hits[i].collider;
                // Hits are checked in the order the cast returns them, skipping the shot, its
                // owner's box collider and the shot's children.
                if (other == null || IsOwnCollider(other))
                {
                    continue;
                }

                int layer = other.gameObject.layer;
                if (GameLayer.Mask.IsInMask(layer, m_damageMask))
                {
                    // A collider on a damage layer without a Vital does not stop the ray.
                    Vital vital = FindVital(other);
                    if (vital == null)
                    {
                        continue;
                    }

                    position = hits[i].point;
                    OnHitTarget(vital);
                    return;
                }

                if (GameLayer.Mask.IsInMask(layer, m_collisionMask))
                {
                    position = hits[i].point;
                    OnCollision(other);
                    return;
                }
            }

            // On a miss the shot goes to the end of the ray and the distance result applies at
            // once.
            position = position + m_direction * distance;
            m_travelledDistance = distance;
            ApplyResult(m_data.DistanceResult, false);
        }

        public void SetOnTheSpotMotion()
        {
            // The shot stays where it was placed and ends only through time, contacts or results.
            m_motionType = ProjectileMotionTypes.OnTheSpot;
            m_isMoving = false;
        }

        public void SetOnTheGroundMotion()
        {
            m_motionType = ProjectileMotionTypes.OnTheGround;
            m_isMoving = false;
            // Lands on the floor below the current spot, or stays put when no floor lies within
            // GROUND_CHECK_DISTANCE.
            SnapToGround(position);
        }

        public void SetOnTheTargetMotion()
        {
            m_motionType = ProjectileMotionTypes.OnTheTarget;
            m_isMoving = false;

            // Without a target the shot stays at its spawn point.
            if (m_homingTarget != null)
            {
                position = m_homingTarget.position;
            }
        }

        public void SetOnTheTargetGroundMotion()
        {
            m_motionType = ProjectileMotionTypes.OnTheTargetGround;
            m_isMoving = false;

            // The floor is searched below the target, or below the shot when it has no target.
            SnapToGround(m_homingTarget != null ? m_homingTarget.position : position);
        }

        /// <summary>
        /// Flies back to the owner and ends when it reaches it.
        /// </summary>
        public void SetReturnToOwner()
        {
            // Aimed at the owner now and turned toward it again every step; without an owner it
            // keeps its current direction.
            m_motionType = ProjectileMotionTypes.ReturnToOwner;
            m_isMoving = true;

            if (m_owner != null)
            {
                Vector3 diff = m_owner.position - position;
                if (!VectorEx.IsZero(diff))
                {
                    m_direction = diff.normalized;
                }
            }

            RotateToDirection(m_direction);
        }

        /// <summary>
        /// Holds the shot where it is for the DelayTime of its data before it starts moving.
        /// </summary>
        public void StopMoveInDelayTime()
        {
            if (m_data == null)
            {
                return;
            }

            // Example: at elapsed time 0 with DelayTime 0.5 the motion starts once 0.5 s of fixed
            // steps have passed. A negative delay counts as 0.
            m_moveStartTime = m_elapsedTime + Mathf.Max(0f, m_data.DelayTime);

            // Only a throw that has already started carries velocity that needs holding back;
            // other motions simply wait in FixedUpdate.
            if (m_moveStartTime > m_elapsedTime && m_motionType == ProjectileMotionTypes.Physics && MyRigidbody != null)
            {
                // The throw waits too: its velocity is kept aside until the delay ends.
                m_delayedVelocity = MyRigidbody.velocity;
                MyRigidbody.velocity = Vector2.zero;
                MyRigidbody.bodyType = RigidbodyType2D.Kinematic;
            }
        }

        public void StopMove()
        {
            // The motion type is kept; FixedUpdate just stops calling UpdateMotion.
            m_isMoving = false;

            if (MyRigidbody != null)
            {
                MyRigidbody.velocity = Vector2.zero;
                MyRigidbody.bodyType = RigidbodyType2D.Kinematic;
            }
        }

        private void StartLinear(Vector3 direction)
        {
            // Keeps DetectLinearToTarget so UpdateMotion still aims once; any other type becomes
            // Linear.
            if (m_motionType != ProjectileMotionTypes.DetectLinearToTarget)
            {
                m_motionType = ProjectileMotionTypes.Linear;
            }

            if (VectorEx.IsZero(direction))
            {
                direction = m_facingRight ? Vector3.right : Vector3.left;
            }

            m_direction = direction.normalized;
            m_isMoving = true;
            RotateToDirection(m_direction);
        }

        /// <summary>
        /// The first direction of a homing shot: ahead, or bent up or down by HomingDirection
        /// (PingPong alternates by the shot order).
        /// </summary>
        private Vector3 GetHomingStartDirection()
        {
            // A shot without data flies straight ahead.
            Vector3 forward = m_facingRight ? Vector3.right : Vector3.left;
            if (m_data == null)
            {
                return forward;
            }

            bool up;
            switch (m_data.HomingDirection)
            {
                case ProjectileHomingDirections.Up:
                    up = true;
                    break;

                case ProjectileHomingDirections.Down:
                    up = false;
                    break;

                case ProjectileHomingDirections.Random:
                    up = Random.value > 0.5f;
                    break;

                case ProjectileHomingDirections.PingPong:
                    // Even orders curve up and odd ones down, so order 0 goes up and order 1 goes
                    // down.
                    up = m_order % 2 == 0;
                    break;

                default:
                    // Any other setting aims straight at the target, or ahead when there is none
                    // or it sits on the shot.
                    if (m_homingTarget != null)
                    {
                        Vector3 diff = m_homingTarget.position - position;
                        if (!VectorEx.IsZero(diff))
                        {
                            return diff.normalized;
                        }
                    }

                    return forward;
            }

            // Example: facing right and up gives (1, 1) normalized, a start 45 degrees above the
            // horizontal.
            return (forward + (up ? Vector3.up : Vector3.down)).normalized;
        }

        private void RotateToDirection(Vector3 direction)
        {
            if (VectorEx.IsZero(direction))
            {
                return;
            }

            // With a mirrored x scale the local +x axis points left, so the angle is taken of the
            // mirrored direction to make the shot still point along the direction.
            float angle = m_facingRight
                ? Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg
                : Mathf.Atan2(-direction.y, -direction.x) * Mathf.Rad2Deg;
            // Example: facing left with direction (-1, 0) gives atan2(0, 1) = 0, so there is no
            // rotation and the mirrored sprite points left.
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

        #endregion // Motion

        #region Update

        private void FixedUpdate()
        {
            if (!m_isInitialized || m_isDespawned || m_data == null)
            {
                return;
            }

            // All motion and timing run on fixed steps, so speeds are per second of fixed time.
            float deltaTime = Time.fixedDeltaTime;
            m_elapsedTime += deltaTime;

            if (m_elapsedTime >= m_moveStartTime)
            {
                // When the delay is over, the held-back throw is released once and
                // m_delayedVelocity goes back to zero.
                if (m_motionType == ProjectileMotionTypes.Physics && MyRigidbody != null
                    && !VectorEx.IsZero(m_delayedVelocity))
                {
                    MyRigidbody.bodyType = RigidbodyType2D.Dynamic;
                    MyRigidbody.velocity = m_delayedVelocity;
                    m_delayedVelocity = Vector2.zero;
                }

                if (m_isMoving)
                {
                    UpdateMotion(deltaTime);
                }
            }

            // Counted for every motion, including physics, easing and return, from the real change
            // of position.
            m_travelledDistance += Vector3.Distance(m_lastPosition, position);
            m_lastPosition = position;

            // UpdateMotion may already have ended the shot, for example when a returning shot
            // reaches its owner.
            if (m_isDespawned)
            {
                return;
            }

            // Example: at speed 10 with a 0.02 s step the shot moves 0.2 per step, so a distance
            // of 5 fires DistanceResult on the 25th moving step.
            if (m_maxDistance > 0f && m_travelledDistance >= m_maxDistance)
            {
                m_maxDistance = 0f;
                ApplyResult(m_data.DistanceResult, false);
                if (m_isDespawned)
                {
                    return;
                }
            }

            // The life time check comes after the distance check, so when both run out on the same
            // step the distance result applies first.
            if (m_lifeTime > 0f && m_elapsedTime >= m_lifeTime)
            {
                m_lifeTime = 0f;
                ApplyResult(m_data.TimeResult, false);
            }
        }

        private void UpdateMotion(float deltaTime)
        {
            // OnThe* and Raycast motions do nothing here; their position is fixed when they are
            // set.
            switch (m_motionType)
            {
                case ProjectileMotionTypes.Linear:
                case ProjectileMotionTypes.LinearToTarget:
                case ProjectileMotionTypes.LinearCardinalToTarget:
                    MoveStraight(deltaTime);
                    break;

                case ProjectileMotionTypes.DetectLinearToTarget:
                case ProjectileMotionTypes.HomingLinear:
                    if (!m_isAimed)
                    {
                        AimAtTarget();
                        m_isAimed = true;
                    }

                    MoveStraight(deltaTime);
                    break;

                case ProjectileMotionTypes.Homing:
                case ProjectileMotionTypes.DetectHoming:
                    UpdateHoming(deltaTime);
                    MoveStraight(deltaTime);
                    break;

                case ProjectileMotionTypes.Easing:
                    UpdateEasing(deltaTime);
                    break;

                case ProjectileMotionTypes.Physics:
                    // The body moves the shot; this only turns the sprite to face the current
                    // velocity.
                    if (MyRigidbody != null)
                    {
                        RotateToDirection(Direction);
                    }
                    break;

                case ProjectileMotionTypes.ReturnToOwner:
                    UpdateReturnToOwner(deltaTime);
                    break;
            }
        }

        private void MoveStraight(float deltaTime)
        {
            // A negative Acceleration slows the shot until it stops, never reversing it: speed 10
            // with Acceleration -5 reaches 0 after 2 seconds.
            m_speed += m_data.Acceleration * deltaTime;
            if (m_speed < 0f)
            {
                m_speed = 0f;
            }

            position = position + m_direction * (m_speed * deltaTime);
        }

        private void AimAtTarget()
        {
            // With no valid target the shot keeps its current direction.
            Vital target = GetValidHomingTarget();
            if (target == null)
            {
                return;
            }

            Vector3 diff = target.position - position;
            if (!VectorEx.IsZero(diff))
            {
                m_direction = diff.normalized;
                RotateToDirection(m_direction);
            }
        }

        private void UpdateHoming(float deltaTime)
        {
            Vital target = GetValidHomingTarget();
            if (target == null)
            {
                return;
            }

            // A target exactly on the shot gives no angle, so the direction is kept for this step.
            Vector3 diff = target.position - position;
            if (VectorEx.IsZero(diff))
            {
                return;
            }

            float currentAngle = Mathf.Atan2(m_direction.y, m_direction.x) * Mathf.Rad2Deg;
            float targetAngle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            // Shortest signed turn, in -180..180.
            float delta = (targetAngle - currentAngle) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }

            // Without a rotate speed the shot turns straight at the target.
            if (m_rotateSpeed > 0f)
            {
                // Example: a rotate speed of 90 with a 0.02 s step allows 1.8 degrees per step, so
                // the 20 degree turn above takes about 12 steps.
                float maxTurn = m_rotateSpeed * deltaTime;
                delta = Mathf.Clamp(delta, -maxTurn, maxTurn);
            }

            m_direction = AngleEx.ToVector3(currentAngle + delta);
            RotateToDirection(m_direction);
        }

        private void UpdateEasing(float deltaTime)
        {
            m_easingElapsedTime += deltaTime;

            // With a zero duration t starts at 1, so the shot lands on the end point and stops on
            // its first step.
            float t = 1f;
            if (m_easingDuration > 0f)
            {
                t = Mathf.Clamp01(m_easingElapsedTime / m_easingDuration);
            }

            float x = Easing.EasingByType(m_data.EasingX, m_easingFrom.x, m_easingTo.x, t);
            float y = Easing.EasingByType(m_data.EasingY, m_easingFrom.y, m_easingTo.y, t);
            Vector3 next = new Vector3(x, y, position.z);

            // The direction follows the eased step, so Direction and parrying see where the shot
            // is actually heading.
            Vector3 diff = next - position;
            if (!VectorEx.IsZero(diff))
            {
                m_direction = diff.normalized;
            }

            position = next;

            // When the ease ends the shot stays at the end point until time, contacts or results
            // end it.
            if (t >= 1f)
            {
                m_isMoving = false;
            }
        }

        private void UpdateReturnToOwner(float deltaTime)
        {
            if (m_owner == null)
            {
                MoveStraight(deltaTime);
                return;
            }

            Vector3 diff = m_owner.position - position;
            // Catching calls Destroy, so the destroy effect and DeactivePhysicsOnDestroy apply.
            if (diff.magnitude <= RETURN_CATCH_DISTANCE)
            {
                Destroy();
                return;
            }

            m_direction = diff.normalized;
            RotateToDirection(m_direction);
            MoveStraight(deltaTime);
        }

        /// <summary>
        /// The homing target while it lives. A shot with a detector looks for a new one when it
        /// has none.
        /// </summary>
        private Vital GetValidHomingTarget()
        {
            // A dead target is dropped every time this runs, even with the detector off.
            if (m_homingTarget != null && m_homingTarget.CheckDied())
            {
                m_homingTarget = null;
            }

            if (m_homingTarget == null && m_useDetector)
            {
                m_homingTarget = DetectTarget();
            }

            return m_homingTarget;
        }

        /// <summary>
        /// The nearest living target on the damage layers within the detect distance (or the
        /// flight distance), skipping targets its chain already hit.
        /// </summary>
        private Vital DetectTarget()
        {
            if (VitalManager.Instance == null || m_damageMask == 0)
            {
                return null;
            }

            // Without a DetectDistance the flight distance is used; since that distance is set to
            // 0 once its result fires, a shot relying on it stops detecting after that.
            float radius = m_data.DetectDistance > 0f ? m_data.DetectDistance : m_maxDistance;
            if (radius <= 0f)
            {
                return null;
            }

            // Among the targets in the circle, the owner's own and those already hit by the chain
            // are skipped, and the nearest by straight distance wins.
            Vital[] vitals = VitalManager.Instance.FindInArea(position, radius, m_damageMask);
            Vital nearest = null;
            float nearestDistance = float.MaxValue;
            for (int i = 0; i < vitals.Length; i++)
            {
                Vital vital = vitals[i];
                if (vital == null || vital.CheckDied())
                {
                    continue;
                }

                if (m_owner != null && vital.Owner == m_owner)
                {
                    continue;
                }

                if (m_chainInfo != null && m_chainInfo.ContainsTarget(vital))
                {
                    continue;
                }

                float distance = Vector3.Distance(position, vital.position);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = vital;
                }
            }

            return nearest;
        }

        #endregion // Update

        #region Collision

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Contacts before Initialize or after despawn are ignored.
            if (!m_isInitialized || m_isDespawned || m_data == null || collision == null)
            {
                return;
            }

            if (IsOwnCollider(collision))
            {
                return;
            }

            int layer = collision.gameObject.layer;

            // A target hit is checked first, then an erase, then a wall. A collider on a damage
            // layer without a usable Vital drops through to the erase and wall checks.
            if (m_damageMask != 0 && GameLayer.Mask.IsInMask(layer, m_damageMask))
            {
                Vital vital = FindVital(collision);
                if (vital != null)
                {
                    OnHitTarget(vital);
                    return;
                }
            }

            if (m_eraseMask != 0 && GameLayer.Mask.IsInMask(layer, m_eraseMask))
            {
                OnErase();
                return;
            }

            if (CheckCollisionTarget(collision))
            {
                OnCollision(collision);
            }
        }

        private bool IsOwnCollider(Collider2D collision)
        {
            // Covers the shot's own collider, the owner's box collider and any collider on a child
            // of the shot.
            if (collision.gameObject == gameObject)
            {
                return true;
            }

            // The shot never meets its own owner or its own children.
            if (m_owner != null && m_owner.boxCollider2D == collision)
            {
                return true;
            }

            return IsInHierarchy(collision.transform);
        }

        private bool IsInHierarchy(Transform other)
        {
            // Walks up from the other collider's transform, so it is true when that collider sits
            // on the shot or below it.
            while (other != null)
            {
                if (other == transform)
                {
                    return true;
                }

                other = other.parent;
            }

            return false;
        }

        private Vital FindVital(Collider2D collision)
        {
            if (VitalManager.Instance == null)
            {
                return null;
            }

            // The lookup is limited to the damage mask, and the owner's own Vitals are never
            // returned.
            Vital vital = VitalManager.Instance.Find(collision, m_damageMask);
            if (vital == null)
            {
                return null;
            }

            if (m_owner != null && vital.Owner == m_owner)
            {
                return null;
            }

            return vital;
        }

        private bool CheckCollisionTarget(Collider2D collision)
        {
            // An ignore tag takes priority over both the collision layers and the collision tag;
            // None and Untagged both mean no tag is set.
            if (m_data.IgnoreCollisionTag != GameTags.None && m_data.IgnoreCollisionTag != GameTags.Untagged
                && GameTag.CompareTag(collision, m_data.IgnoreCollisionTag))
            {
                return false;
            }

            if (m_collisionMask != 0 && GameLayer.Mask.IsInMask(collision.gameObject.layer, m_collisionMask))
            {
                return true;
            }

            if (m_data.CollisionTag != GameTags.None && m_data.CollisionTag != GameTags.Untagged
                && GameTag.CompareTag(collision, m_data.CollisionTag))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used by ProjectileManager.Find: the shot's own collider or one of its children's.
        /// </summary>
        public bool CompareCollider(Collider2D collision)
        {
            // Unlike IsOwnCollider, the owner's collider does not count here.
            if (collision == null)
            {
                return false;
            }

            if (MyCollider != null && MyCollider == collision)
            {
                return true;
            }

            return IsInHierarchy(collision.transform);
        }

        /// <summary>
        /// A target on the damage layers was met. Each target counts once per flight. Through
        /// shots go on until ThroughMaxCount targets (0 means without end).
        /// </summary>
        private void OnHitTarget(Vital vital)
        {
            // Repeated trigger entries from the same target, or a ray and a trigger hit on it,
            // count only once.
            if (m_hitTargets.Contains(vital))
            {
                return;
            }

            m_hitTargets.Add(vital);

            if (m_chainInfo != null)
            {
                m_chainInfo.AddTarget(vital);
            }

            if (FXController != null)
            {
                FXController.SpawnDamageFX(m_facingRight);
            }

            bool attacked = false;
            // When the shot attacks on hit, the attacked flag stops DestroyWithAttack or Attack in
            // DamageResult from attacking a second time.
            if (m_data.IsAttackOnHit)
            {
                DoAttack();
                attacked = true;
            }

            // AttackResult may already have ended the shot inside DoAttack.
            if (m_isDespawned)
            {
                return;
            }

            if (m_data.IsThrough)
            {
                // Example: ThroughMaxCount 3 lets the first two targets pass and applies
                // DamageResult on the third; a value of 0 or less never applies it for through
                // shots.
                m_throughCount++;
                if (m_data.ThroughMaxCount <= 0 || m_throughCount < m_data.ThroughMaxCount)
                {
                    return;
                }
            }

            ApplyResult(m_data.DamageResult, attacked);
        }

        private void OnErase()
        {
            // An immune shot stays on screen through erase contacts.
            if (m_isImmune)
            {
                return;
            }

            ApplyResult(m_data.EraseResult, false);
        }

        /// <summary>
        /// A wall or floor was met. Meeting something below while falling is a landing; any
        /// other contact counts toward CollisionCount before CollisionResult applies.
        /// </summary>
        private void OnCollision(Collider2D collision)
        {
            if (FXController != null)
            {
                // Collision effects play for landings as well as wall hits.
                FXController.SpawnCollisionFX();
                FXController.SpawnCollisionHitFX(position, m_facingRight);
            }

            if (CheckLanding(collision))
            {
                OnLanding(collision);
                return;
            }

            m_collisionCount++;
            // Example: CollisionCount 3 ignores the first two contacts and applies CollisionResult
            // on the third; 0 or 1 applies it on the first.
            if (m_data.CollisionCount > 0 && m_collisionCount < m_data.CollisionCount)
            {
                return;
            }

            ApplyResult(m_data.CollisionResult, false);
        }

        private bool CheckLanding(Collider2D collision)
        {
            // Only the first landing counts as one; later contacts below the shot count as
            // collisions.
            if (m_isGrounded)
            {
                return false;
            }

            // A shot moving up or level never lands, so a floor met while rising counts as a wall.
            if (Direction.y >= 0f)
            {
                return false;
            }

            // The top of what was met lies at or below the shot's centre.
            return collision.bounds.max.y <= position.y;
        }

        private void OnLanding(Collider2D ground)
        {
            // Grounded is set even when the data does not stop the shot on landing.
            m_isGrounded = true;

            if (m_data.GroundCheck)
            {
                StopMove();
                // Only with GroundCheck does the shot stop and rest on the ground top, raised by
                // half its collider height; otherwise it keeps moving and only LandingResult
                // applies.
                position = new Vector3(position.x, ground.bounds.max.y + ColliderHeight * 0.5f, position.z);
            }

            ApplyResult(m_data.LandingResult, false);
        }

        /// <summary>
        /// Looks for the floor right under the spawn point. Found within GroundCheckDistance, the
        /// shot lands on it at once; otherwise the in-air result applies.
        /// </summary>
        private void CheckGroundOnSpawn()
        {
            // Uses the data's distance, or GROUND_CHECK_DISTANCE when none is given; without
            // collision layers the shared collision mask is used.
            float distance = m_data.GroundCheckDistance > 0f ? m_data.GroundCheckDistance : GROUND_CHECK_DISTANCE;
            int mask = m_collisionMask != 0 ? m_collisionMask : GameLayer.Mask.Collision;
            RaycastHit2D hit = Physics2D.Raycast(position, Vector2.down, distance, mask);
            if (hit.collider != null)
            {
                // The last position moves with the placement so the drop is not counted as travel.
                position = new Vector3(position.x, hit.point.y + ColliderHeight * 0.5f, position.z);
                m_lastPosition = position;
                OnLanding(hit.collider);
            }
            else
            {
                ApplyResult(m_data.InAirResult, false);
            }
        }

        private void SnapToGround(Vector3 from)
        {
            // Unlike the spawn check, this always searches up to GROUND_CHECK_DISTANCE and applies
            // no result.
            int mask = m_collisionMask != 0 ? m_collisionMask : GameLayer.Mask.Collision;
            RaycastHit2D hit = Physics2D.Raycast(from, Vector2.down, GROUND_CHECK_DISTANCE, mask);
            if (hit.collider != null)
            {
                // The shot takes the hit point's x as well as its y, so it sits on the floor
                // straight below where the search started.
                position = new Vector3(hit.point.x, hit.point.y + ColliderHeight * 0.5f, position.z);
                m_isGrounded = true;
            }
            else
            {
                // With no floor in reach the shot is placed at the search point itself, which for
                // OnTheTargetGround is the target's position.
                position = from;
            }

            m_lastPosition = position;
        }

        #endregion // Collision

        #region Results

        private void ApplyResult(ProjectileResults result, bool attacked)
        {
            // The attacked flag stops repeat attacks: DoAttack passes true when it applies
            // AttackResult, so an AttackResult of Attack, DestroyWithAttack or
            // DestroyWithAllAttack cannot start the attack again.
            switch (result)
            {
                case ProjectileResults.None:
                    break;

                case ProjectileResults.Destroy:
                    Destroy();
                    break;

                case ProjectileResults.DestroyWithAttack:
                    if (!attacked)
                    {
                        DoAttack();
                    }
                    Destroy();
                    break;

                case ProjectileResults.DestroyWithAnother:
                    // The follow-up fires while the shot still exists, so it starts from the
                    // shot's current position.
                    ActivateAnother();
                    Destroy();
                    break;

                case ProjectileResults.DestroyWithReturn:
                    // ForceApplyReturn does nothing once the shot is despawned, so it has to run
                    // before Destroy.
                    ForceApplyReturn();
                    Destroy();
                    break;

                case ProjectileResults.DestroyWithAllAttack:
                    if (!attacked)
                    {
                        DoAttack();
                    }
                    ActivateAnother();
                    Destroy();
                    break;

                // Unlike Destroy, this leaves the shot alive; time and contacts can still end it.
                case ProjectileResults.StopMove:
                    StopMove();
                    break;

                case ProjectileResults.Attack:
                    if (!attacked)
                    {
                        DoAttack();
                    }
                    break;

                case ProjectileResults.ActivateDetector:
                    m_useDetector = true;
                    break;

                case ProjectileResults.DeactivateDetector:
                    m_useDetector = false;
                    break;

                case ProjectileResults.Immunity:
                    m_isImmune = true;
                    break;

                case ProjectileResults.ActivateTrigger:
                    // DeactivateTrigger stops all contacts until ActivateTrigger or the next
                    // Initialize.
                    if (MyCollider != null)
                    {
                        MyCollider.enabled = true;
                    }
                    break;

                case ProjectileResults.DeactivateTrigger:
                    if (MyCollider != null)
                    {
                        MyCollider.enabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// Activates the hitmark attack where the shot is, then applies AttackResult. An attack
        /// still running (a continuous or collision hit) is not started again.
        /// </summary>
        private void DoAttack()
        {
            if (Attack == null || m_isDespawned)
            {
                return;
            }

            // An attack that is already active, or whose linked core check fails, is neither
            // activated again nor given a new damage index.
            if (!Attack.IsActivated && Attack.CheckLinkedCore())
            {
                Attack.SetDamageIndex(m_damageIndex);
                Attack.Activate();

                if (FXController != null)
                {
                    FXController.SpawnAttackFX(m_facingRight);
                }
            }

            // AttackResult applies even when the attack was not started, so a shot set to destroy
            // on attack still ends.
            if (m_data != null)
            {
                ApplyResult(m_data.AttackResult, true);
            }
        }

        /// <summary>
        /// Fires the follow-up hitmark where the shot is. A chaining shot hands its chain on and
        /// spends one hop; with no hop left nothing follows.
        /// </summary>
        private void ActivateAnother()
        {
            // Without a follow-up entity no chain hop is spent.
            if (Another == null)
            {
                return;
            }

            if (m_chainInfo != null)
            {
                // When the chain has no hop left, nothing follows and the chain is not handed on.
                if (!m_chainInfo.UseChain())
                {
                    return;
                }

                Another.SetAttackEntityChainProjectileInfo(m_chainInfo);
            }

            // Each follow-up carries the count one higher than the shot that fired it.
            Another.SetAnotherCount(m_anotherCount + 1);

            if (Another.CheckLinkedCore())
            {
                Another.Activate();
            }
        }

        /// <summary>
        /// Fires the return hitmark, as when the shot is called back to its owner.
        /// </summary>
        public void ForceApplyReturn()
        {
            // Also called from outside the shot, and does nothing once the shot is despawned.
            if (ReturnAttack == null || m_isDespawned)
            {
                return;
            }

            if (ReturnAttack.CheckLinkedCore())
            {
                ReturnAttack.Activate();
            }
        }

        #endregion // Results

        #region Parrying

        /// <summary>
        /// Whether the parrier may send this shot back.
        /// </summary>
        public bool TryParrying(Character parrier)
        {
            if (m_data == null || m_isDespawned)
            {
                return false;
            }

            // Data can forbid parrying, and the Immunity result blocks it too.
            if (m_data.IsIgnoreParrying || m_isImmune)
            {
                return false;
            }

            // An owner cannot parry its own shot; a null parrier never can.
            return parrier != null && parrier != m_owner;
        }

        /// <summary>
        /// The parrier takes the shot over and sends it back the way it came at the given speed
        /// and damage, with its time and distance counted anew.
        /// </summary>
        public void ApplyParrying(Character parrier, float moveSpeed, int damage)
        {
            // The shot's entities take the parrier as owner, so its hits now count for the
            // parrier.
            SetOwner(parrier);

            m_hitTargets.Clear();
            m_elapsedTime = 0f;
            m_moveStartTime = 0f;
            m_travelledDistance = 0f;
            // Time and distance limits come back at their full values, so the results that fired
            // before can fire again.
            m_lifeTime = m_data.LifeTime + m_data.AddLifeTime;
            m_maxDistance = m_data.Distance + SumByLevel(m_data.AddDistance);
            m_throughCount = 0;
            m_collisionCount = 0;
            m_homingTarget = null;
            // Homing is dropped; the returned shot only flies straight.
            m_useDetector = false;

            // Read before ResetRigidbody, because a thrown shot takes its direction from the
            // velocity that reset clears.
            Vector3 direction = -Direction;
            if (VectorEx.IsZero(direction))
            {
                // A shot with no direction goes the way the parrier faces, or left when the
                // parrier is null.
                direction = parrier != null && parrier.FacingRight ? Vector3.right : Vector3.left;
            }

            // Facing is taken from the new direction, so the sprite is mirrored to match before it
            // is rotated.
            SetFlip(direction.x >= 0f);
            if (MyRigidbody != null)
            {
                ResetRigidbody();
            }

            // Set first so StartLinear does not keep DetectLinearToTarget.
            m_motionType = ProjectileMotionTypes.Linear;
            // Replaces the data speed; Acceleration still applies on later steps.
            m_speed = moveSpeed;
            StartLinear(direction);

            if (Attack != null)
            {
                // Only the main hitmark gets the parry damage; Another and ReturnAttack keep their
                // own.
                Attack.SetCustomDamage(damage);
            }
        }

        #endregion // Parrying

        #region Despawn

        public void RegisterDespawnEvent(UnityAction<Projectile> callback)
        {
            // Listeners last one flight only, because Despawn removes them all after invoking.
            DespawnEvent.AddListener(callback);
        }

        public void UnregisterDespawnEvent(UnityAction<Projectile> callback)
        {
            DespawnEvent.RemoveListener(callback);
        }

        /// <summary>
        /// Ends the shot with its destroy effect.
        /// </summary>
        public void Destroy()
        {
            // Calling it again after despawn does nothing and plays no second effect.
            if (m_isDespawned)
            {
                return;
            }

            if (FXController != null)
            {
                FXController.SpawnDestroyFX(m_facingRight);
            }

            // This runs before Despawn, whose own DeactivePhysicsOnDespawn check may repeat the
            // same step.
            if (m_data != null && m_data.DeactivePhysicsOnDestroy)
            {
                DeactivatePhysics();
            }

            Despawn();
        }

        /// <summary>
        /// Returns the shot to the pool. Listeners hear of it first, then its attacks are released
        /// and it leaves the manager, its chain and its owner's trace.
        /// </summary>
        public void Despawn()
        {
            if (m_isDespawned)
            {
                return;
            }

            // The flags are set before the listeners run, so a listener or result that ends the
            // shot again returns at once.
            m_isDespawned = true;
            m_isMoving = false;
            m_isInitialized = false;

            if (m_data != null && m_data.DeactivePhysicsOnDespawn)
            {
                DeactivatePhysics();
            }

            if (DespawnEvent != null)
            {
                DespawnEvent.Invoke(this);

                // A pooled shot starts its next flight without the listeners of this one.
                DespawnEvent.RemoveAllListeners();
            }

            if (FXController != null)
            {
                FXController.DespawnSpawnFX();
            }

            // Only the shot's own attack ends with it; the follow-up and return hitmarks have
            // already fired whatever they launch.
            ReleaseAttack(Attack);

            if (ProjectileManager.Instance != null)
            {
                ProjectileManager.Instance.Remove(this);
            }

            if (m_chainInfo != null)
            {
                m_chainInfo.RemoveProjectile(this);
            }

            // Removes the shot from the owner's skill projectile list.
            if (m_owner != null && m_owner.projectileTraceSystem != null)
            {
                m_owner.projectileTraceSystem.SkillProjectiles.Remove(this);
            }

            m_chainInfo = null;
            m_homingTarget = null;

            // Leaves the body kinematic and still so the pooled object does not drift or fall
            // while inactive.
            ResetRigidbody();

            // Handing the object back to the pool is the last step, after every reference to the
            // shot has been cleared.
            ResourceManager.Despawn(gameObject);
        }

        private void ReleaseAttack(AttackEntity entity)
        {
            // Only an entity that is still active is deactivated.
            if (entity != null && entity.IsActivated)
            {
                entity.Deactivate();
            }
        }

        private void DeactivatePhysics()
        {
            // The collider stays off until Initialize turns it back on for the next flight.
            if (MyCollider != null)
            {
                MyCollider.enabled = false;
            }

            if (MyRigidbody != null)
            {
                MyRigidbody.velocity = Vector2.zero;
                MyRigidbody.bodyType = RigidbodyType2D.Kinematic;
            }
        }

        #endregion // Despawn
    }
}
