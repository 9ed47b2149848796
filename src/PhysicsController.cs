using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix {
    /// <summary>
    /// Turns a character's input into movement, one physics step per Move (CharacterManager calls
    /// Move from FixedUpdate). Walking sets the x speed from the directional input; grounded
    /// characters fall with the gravity worked out from the jump heights and the time to the jump
    /// apex, flying ones move along y with the input too. A force velocity (knockback, dash, ...)
    /// takes over the movement while it lasts, and following walks the character to a point or a
    /// transform. The CollisionController on the same object stops the moves at walls and floors.
    /// </summary>
    public class PhysicsController : XBehaviour {
        public Character Owner;
        public CollisionController collisionController;

        [Header("Move")]
        public float MoveSpeed = 6f;
        public float MoveSpeedMultiplier = 1f;

        [Header("Jump")]
        public float JumpMinHeight = 1f;
        public float JumpMaxHeight = 4f;
        public float TimeToJumpApex = 0.4f;

        /// <summary>
        /// How long Through platforms are ignored after a down jump.
        /// </summary>
        public float DownJumpIgnorePlatformTime = 0.25f;

        [Header("Follow")]
        public bool UseFollowing;
        public bool UseOnceFollowing;
        public float MinDistanceToOwner;

        private Vector2 m_directionalInput;
        private Vector3 m_velocity;
        private Vector3 m_additionalVelocity;

        private float m_gravity;
        private bool m_wasGrounded;
        private float m_maxJumpVelocity;
        private float m_minJumpVelocity;

        private Transform m_followTransform;
        private Vector3 m_followPosition;
        private bool m_hasFollowPosition;
        private bool m_isFollowArrived;
        private UnityAction m_followCompletedEvent;

        private FVInfo m_fvInfo;
        private Vector3 m_forceVelocity;
        private float m_fvElapsedTime;
        private bool m_isFVStarted;
        private bool m_isFVLeftGround;
        private bool m_isFVReleasedY;
        private bool m_isFVHitWall;
        private UnityAction<int> m_fvCompletedEvent;

        /// <summary>
        /// The walking and jumping velocity, in units per second.
        /// </summary>
        public Vector3 Velocity {
            get { return m_velocity; }
        }

        /// <summary>
        /// The velocity of the force velocity being applied; zero without one.
        /// </summary>
        public Vector3 ForceVelocity {
            get { return m_forceVelocity; }
        }

        /// <summary>
        /// True while the force velocity applied is steered by the directional input.
        /// </summary>
        public bool IsInputDirection {
            get { return CheckAppliedForceVelocityHasInputDirection(); }
        }

        public bool IsFlying {
            get { return Owner != null && Owner.DataCharacter != null && Owner.DataCharacter.IsFlying; }
        }

        protected override void OnInit() {
            base.OnInit();

            if (Owner == null) {
                Owner = this.FindFirstParentCompnent<Character>();
            }

            if (collisionController == null) {
                collisionController = GetComponent<CollisionController>();
            }

            if (collisionController == null && Owner != null) {
                collisionController = Owner.collisionController;
            }

            CalculateJumpInfo();
        }

        #region Move data

        public void ApplyCharacterMoveData(float moveSpeed) {
            MoveSpeed = moveSpeed;
        }

        public void ApplyMoveDataToJumpInfo(float jumpMinHeight, float jumpMaxHeight, float timeToJumpApex) {
            JumpMinHeight = jumpMinHeight;
            JumpMaxHeight = jumpMaxHeight;
            TimeToJumpApex = timeToJumpApex;

            CalculateJumpInfo();
        }

        /// <summary>
        /// A jump of JumpMaxHeight that peaks after TimeToJumpApex needs gravity -2h/t² and a take
        /// off speed of |g|·t; releasing the jump early cuts the rise to the speed that reaches
        /// JumpMinHeight, √(2|g|h). For example, 4 units in 0.4 s give gravity -50 and 20 u/s.
        /// </summary>
        private void CalculateJumpInfo() {
            if (TimeToJumpApex <= 0f || JumpMaxHeight <= 0f) {
                m_gravity = 0f;
                m_maxJumpVelocity = 0f;
                m_minJumpVelocity = 0f;
                return;
            }

            m_gravity = -(2f * JumpMaxHeight) / (TimeToJumpApex * TimeToJumpApex);
            m_maxJumpVelocity = Mathf.Abs(m_gravity) * TimeToJumpApex;
            m_minJumpVelocity = (float)System.Math.Sqrt(2f * Mathf.Abs(m_gravity) * Mathf.Max(0f, JumpMinHeight));
        }

        #endregion // Move data

        #region Input

        /// <summary>
        /// Stores the input used by the next steps. Returns false when a force velocity that
        /// ignores input is moving the character, so the input does nothing for now.
        /// </summary>
        public bool SetDirectionalInput(float x, float y) {
            m_directionalInput = new Vector2(x, y);

            if (CheckAppliedAnyForceVelocity() && !IsInputDirection) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Jumps at full speed. Holding down on a Through platform drops through it instead.
        /// </summary>
        public void OnJumpInputDown() {
            if (!IsFlying && m_directionalInput.y < 0f && collisionController != null && collisionController.IsOnThroughPlatform) {
                collisionController.IgnorePlatformForSeconds(DownJumpIgnorePlatformTime);
                m_velocity.y = 0f;
                return;
            }

            m_velocity.y = m_maxJumpVelocity;
        }

        /// <summary>
        /// Letting go of the jump early lowers the rise to the small jump speed.
        /// </summary>
        public void OnJumpInputUp() {
            if (m_velocity.y > m_minJumpVelocity) {
                m_velocity.y = m_minJumpVelocity;
            }
        }

        /// <summary>
        /// Jumps while a force velocity steered by input is applied: the force velocity keeps the x
        /// movement and the jump takes over y.
        /// </summary>
        public void OnJumpInputDownDuringFV() {
            m_isFVReleasedY = true;
            m_forceVelocity.y = 0f;
            m_velocity.y = m_maxJumpVelocity;
        }

        public void ResetVelocity() {
            m_velocity = Vector3.zero;
            m_additionalVelocity = Vector3.zero;
        }

        /// <summary>
        /// A displacement added to the next step, given by a moving platform that carries the
        /// character.
        /// </summary>
        public void SetAdditionalVelocity(Vector3 velocity) {
            m_additionalVelocity += velocity;
        }

        #endregion // Input

        #region Step

        /// <summary>
        /// One physics step: follow, work out the velocity, move through the collision controller
        /// and react to what was hit.
        /// </summary>
        public void Move() {
            float deltaTime = Time.fixedDeltaTime;

            UpdateFollowing(deltaTime);

            Vector3 displacement;
            if (m_fvInfo != null) {
                UpdateForceVelocity(deltaTime);
                if (m_fvInfo != null) {
                    displacement = m_forceVelocity * deltaTime;
                    if (m_isFVReleasedY) {
                        displacement.y = m_velocity.y * deltaTime;
                    }
                }
                else {
                    CalculateVelocity(deltaTime);
                    displacement = m_velocity * deltaTime;
                }
            }
            else {
                CalculateVelocity(deltaTime);
                displacement = m_velocity * deltaTime;
            }

            bool standingOnPlatform = !VectorEx.IsZero(m_additionalVelocity);
            displacement += m_additionalVelocity;
            m_additionalVelocity = Vector3.zero;

            if (collisionController != null) {
                collisionController.Move(displacement, standingOnPlatform);
                ApplyCollisions();
            }
            else {
                position += displacement;
            }
        }

        private void CalculateVelocity(float deltaTime) {
            float speed = MoveSpeed * MoveSpeedMultiplier;
            m_velocity.x = m_directionalInput.x * speed;

            if (IsFlying) {
                m_velocity.y = m_directionalInput.y * speed;
            }
            else {
                m_velocity.y += m_gravity * deltaTime;
            }
        }

        private void ApplyCollisions() {
            bool grounded = collisionController.IsGrounded;
            bool ceiling = collisionController.IsCelling;

            // Landing gives the air jumps and air attacks back.
            if (grounded && !m_wasGrounded && Owner != null && Owner.abilitySystem != null) {
                Owner.abilitySystem.ResetJumpCount();
                Owner.abilitySystem.ResetAirAttackCount();
            }
            m_wasGrounded = grounded;

            if ((grounded && m_velocity.y < 0f) || (ceiling && m_velocity.y > 0f)) {
                m_velocity.y = 0f;
            }

            if (m_fvInfo == null || !m_isFVStarted) {
                return;
            }

            ForceVelocityData data = m_fvInfo.Data;
            bool hitWall = collisionController.IsLeftCollision || collisionController.IsRightCollision;
            if (data.StopXOnHitWall && hitWall) {
                m_forceVelocity.x = 0f;
            }

            // The first wall hit of a force velocity is told to the passives that trigger on it
            // (PassiveTriggerConditions.CollideWithWall), once this step is done with it.
            bool sendHitWall = hitWall && !m_isFVHitWall && Owner != null;
            FVNames fvName = m_fvInfo.Name;
            if (sendHitWall) {
                m_isFVHitWall = true;
            }

            if (grounded) {
                if (data.StopXOnHitGround && m_isFVLeftGround) {
                    m_forceVelocity.x = 0f;
                }

                if (m_forceVelocity.y < 0f) {
                    m_forceVelocity.y = 0f;
                }
            }

            if (ceiling && m_forceVelocity.y > 0f) {
                m_forceVelocity.y = 0f;
            }

            if (!grounded) {
                m_isFVLeftGround = true;
            }

            // Without a duration the force velocity lasts until the character lands again or it
            // has died down.
            if (data.Duration <= 0f) {
                bool landed = grounded && m_isFVLeftGround && !IsFlying;
                if (landed || VectorEx.IsZero(m_forceVelocity)) {
                    EndForceVelocity();
                }
            }

            if (sendHitWall) {
                GlobalEvent<SID, FVNames>.Send(GlobalEventType.CHARACTER_COLLIDE_WITH_WALL, Owner.SID, fvName);
            }
        }

        #endregion // Step

        #region Force velocity

        /// <summary>
        /// A new force velocity is taken unless one of higher priority is being applied.
        /// </summary>
        public bool TryForceVelocity(FVInfo info) {
            if (info == null || info.Data == null) {
                return false;
            }

            if (m_fvInfo != null && m_fvInfo.Data != null && info.Data.Priority < m_fvInfo.Data.Priority) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the force velocity, ending the one before it. The walk stops; after the data's
        /// Delay the character is pushed for Duration seconds.
        /// </summary>
        public void SetForceVelocity(FVInfo info) {
            if (info == null || info.Data == null) {
                return;
            }

            if (m_fvInfo != null) {
                EndForceVelocity();
            }

            m_fvInfo = info;
            m_fvCompletedEvent = null;
            m_forceVelocity = Vector3.zero;
            m_fvElapsedTime = 0f;
            m_isFVStarted = false;
            m_isFVReleasedY = false;
            m_isFVHitWall = false;
            m_isFVLeftGround = collisionController != null && !collisionController.IsGrounded;

            m_velocity = Vector3.zero;

            if (collisionController != null) {
                collisionController.SetIgnorePlatform(info.Data.IgnorePlatform);
            }
        }

        public void SetForceVelocityCompltedEvent(UnityAction<int> onCompleted) {
            m_fvCompletedEvent = onCompleted;
        }

        private void UpdateForceVelocity(float deltaTime) {
            ForceVelocityData data = m_fvInfo.Data;
            m_fvElapsedTime += deltaTime;

            if (!m_isFVStarted) {
                if (m_fvElapsedTime < data.Delay) {
                    m_forceVelocity = Vector3.zero;
                    return;
                }

                m_isFVStarted = true;
                m_forceVelocity = GetStartForceVelocity();
            }

            if (data.Duration > 0f && m_fvElapsedTime - data.Delay >= data.Duration) {
                EndForceVelocity();
                return;
            }

            float sign = m_fvInfo.FacingRight ? 1f : -1f;

            if (data.Direction == FVDirections.DirectionalInput && !Mathf.Approximately(m_directionalInput.x, 0f)) {
                sign = Mathf.Sign(m_directionalInput.x);
                m_forceVelocity.x = Mathf.Abs(m_forceVelocity.x) * sign;
            }

            if (data.UseAccelerationX) {
                m_forceVelocity.x += sign * data.AccelerationX * deltaTime;
            }

            if (data.UseAccelerationY) {
                m_forceVelocity.y += data.AccelerationY * deltaTime;
            }

            if (data.UseGravity) {
                float gravity = data.UseCustomGravity ? -Mathf.Abs(data.Gravity) : m_gravity;
                m_forceVelocity.y += gravity * deltaTime;
            }

            bool grounded = collisionController != null && collisionController.IsGrounded;
            if (data.UseForceFriction && grounded) {
                m_forceVelocity.x = MoveTowardsZero(m_forceVelocity.x, data.Friction * deltaTime);
            }

            if (data.UseAirResist && !grounded) {
                float resist = IsFlying && Owner is MonsterCharacter ? data.AirResistFlyingMonster : data.AirResist;
                m_forceVelocity.x = MoveTowardsZero(m_forceVelocity.x, resist * deltaTime);
            }

            if (m_isFVReleasedY) {
                m_forceVelocity.y = 0f;
                m_velocity.y += m_gravity * deltaTime;
            }
        }

        private Vector3 GetStartForceVelocity() {
            Vector3 velocity = m_fvInfo.Velocity;

            switch (m_fvInfo.Data.Direction) {
                case FVDirections.DirectionalInput:
                    if (!Mathf.Approximately(m_directionalInput.x, 0f)) {
                        velocity.x = Mathf.Abs(velocity.x) * Mathf.Sign(m_directionalInput.x);
                    }
                    break;

                case FVDirections.ToDirection:
                    if (m_fvInfo.HasDirection) {
                        Vector2 direction = m_fvInfo.Direction.normalized;
                        float speed = m_fvInfo.Data.ForceVelocity.magnitude;
                        velocity = new Vector3(direction.x * speed, direction.y * speed);
                    }
                    break;
            }

            return velocity;
        }

        private static float MoveTowardsZero(float value, float amount) {
            if (value > 0f) {
                return Mathf.Max(0f, value - amount);
            }

            return Mathf.Min(0f, value + amount);
        }

        /// <summary>
        /// Ends the force velocity and reports its TID to the completed event. A character still
        /// in the air keeps falling from the force velocity's vertical speed.
        /// </summary>
        private void EndForceVelocity() {
            if (m_fvInfo == null) {
                return;
            }

            int tid = m_fvInfo.TID;
            UnityAction<int> completedEvent = m_fvCompletedEvent;

            if (!m_isFVReleasedY && !IsFlying && m_fvInfo.Data != null && m_fvInfo.Data.UseGravity) {
                m_velocity.y = m_forceVelocity.y;
            }

            m_fvInfo = null;
            m_fvCompletedEvent = null;
            m_forceVelocity = Vector3.zero;
            m_isFVStarted = false;
            m_isFVReleasedY = false;

            if (collisionController != null) {
                collisionController.SetIgnorePlatform(false);
            }

            if (completedEvent != null) {
                completedEvent.Invoke(tid);
            }
        }

        public void ResetForceVelocityExtern() {
            EndForceVelocity();
        }

        public void ResetForceVelocityExtern(int forceVelocityTID) {
            if (CheckAppliedForceVelocity(forceVelocityTID)) {
                EndForceVelocity();
            }
        }

        public bool CheckAppliedAnyForceVelocity() {
            return m_fvInfo != null;
        }

        public bool CheckAppliedForceVelocity(int forceVelocityTID) {
            return m_fvInfo != null && m_fvInfo.TID == forceVelocityTID;
        }

        public bool CheckAppliedForceVelocity(FVNames fvName) {
            return CheckAppliedForceVelocity(BitConvert.Enum32ToInt(fvName));
        }

        public bool CheckAppliedOwnerForceVelocity() {
            return m_fvInfo != null && m_fvInfo.Data != null && m_fvInfo.Data.Subject == FVSubjects.Owner;
        }

        public bool CheckAppliedForceVelocityPriorityIsZero() {
            return m_fvInfo != null && m_fvInfo.Data != null && m_fvInfo.Data.Priority == 0;
        }

        public bool CheckAppliedForceVelocityHasInputDirection() {
            return m_fvInfo != null && m_fvInfo.Data != null && m_fvInfo.Data.Direction == FVDirections.DirectionalInput;
        }

        #endregion // Force velocity

        #region Follow

        /// <summary>
        /// Follows a transform wherever it goes.
        /// </summary>
        public void SetTargetToFollow(Transform target) {
            m_followTransform = target;
            m_hasFollowPosition = false;
            m_isFollowArrived = false;
        }

        /// <summary>
        /// Walks to a fixed point.
        /// </summary>
        public void SetTargetToFollow(Vector3 target) {
            m_followTransform = null;
            m_followPosition = target;
            m_hasFollowPosition = true;
            m_isFollowArrived = false;
        }

        /// <summary>
        /// Called once, the next time the character reaches what it follows.
        /// </summary>
        public void SetFollowCompletedEvent(UnityAction onCompleted) {
            m_followCompletedEvent = onCompleted;
        }

        public void ResetTargetToFollow() {
            m_followTransform = null;
            m_hasFollowPosition = false;
            m_isFollowArrived = false;
            m_followCompletedEvent = null;
            UseFollowing = false;
            UseOnceFollowing = false;
        }

        /// <summary>
        /// Steers the input toward the followed target until it is within MinDistanceToOwner
        /// (along x for walkers, in the plane for fliers). On arrival a once-follow ends, and the
        /// completed event runs.
        /// </summary>
        private void UpdateFollowing(float deltaTime) {
            if (m_followTransform == null && !m_hasFollowPosition) {
                return;
            }

            Vector3 target = (m_followTransform != null) ? m_followTransform.position : m_followPosition;
            Vector3 diff = target - position;

            bool flying = IsFlying;
            float distance = flying ? ((Vector2)diff).magnitude : Mathf.Abs(diff.x);

            // Arrival counts within one step of movement, so the follower does not overshoot back
            // and forth.
            float arriveDistance = Mathf.Max(MinDistanceToOwner, MoveSpeed * MoveSpeedMultiplier * deltaTime);
            if (distance <= arriveDistance) {
                m_directionalInput = Vector2.zero;

                if (!m_isFollowArrived) {
                    m_isFollowArrived = true;

                    UnityAction completedEvent = m_followCompletedEvent;
                    m_followCompletedEvent = null;

                    if (UseOnceFollowing || m_hasFollowPosition) {
                        m_followTransform = null;
                        m_hasFollowPosition = false;
                        UseOnceFollowing = false;
                    }

                    if (completedEvent != null) {
                        completedEvent.Invoke();
                    }
                }

                return;
            }

            m_isFollowArrived = false;

            if (flying) {
                Vector2 direction = ((Vector2)diff).normalized;
                m_directionalInput = direction;
            }
            else {
                m_directionalInput = new Vector2(Mathf.Sign(diff.x), 0f);
            }
        }

        #endregion // Follow

        /// <summary>
        /// Back to rest for the pool: no input, velocity, force velocity or following.
        /// </summary>
        public void OnDespawn() {
            m_directionalInput = Vector2.zero;
            ResetVelocity();

            m_fvInfo = null;
            m_fvCompletedEvent = null;
            m_forceVelocity = Vector3.zero;
            m_isFVStarted = false;
            m_isFVReleasedY = false;

            if (collisionController != null) {
                collisionController.SetIgnorePlatform(false);
            }

            ResetTargetToFollow();
            MoveSpeedMultiplier = 1f;
        }
    }
}
