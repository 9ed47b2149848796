using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// Moves a monster relative to its target through its command system. Chasing closes in until
    /// ChaseMinDistance, jumping up to a target more than the jump height above and dropping down
    /// through a Through platform to one below. Kiting keeps between KitingMinDistance and
    /// KitingMaxDistance away, and in the air also KitingMinHeight above the target. The
    /// Try methods tell the behaviour tree whether a move is wanted now.
    /// </summary>
    public class ChaseSystem : XBehaviour
    {
        public enum Types
        {
            None = 0,
            Chase = 1,
            Kiting = 2,
        }

        public Character Owner;
        public Types Type = Types.Chase;

        public float ChaseMinDistance = 1f;
        public float ChaseSpeedMultiplier = 1f;

        public float KitingMinDistance = 3f;
        public float KitingMaxDistance = 6f;
        public float KitingMinHeight = 2f;
        public float KitingSpeedMultiplier = 1f;

        private float m_jumpMinHeight;
        private CommandInfo m_currentCommand = new CommandInfo();

        /// <summary>
        /// Below this the axis counts as reached, so the monster does not jitter around it.
        /// </summary>
        private const float ARRIVE_DISTANCE = 0.1f;

        protected override void OnInit()
        {
            base.OnInit();

            if (Owner == null)
            {
                Owner = this.FindFirstParentCompnent<Character>();
            }
        }

        /// <summary>
        /// A target more than this far above makes a chasing monster jump.
        /// </summary>
        public void SetJumpMinHeight(float jumpMinHeight)
        {
            m_jumpMinHeight = jumpMinHeight;
        }

        public void ResetValues()
        {
            m_currentCommand.Reset();

            if (Owner != null && Owner.physicsController != null)
            {
                Owner.physicsController.MoveSpeedMultiplier = 1f;
            }
        }

        private bool IsFlying
        {
            get { return Owner.DataCharacter != null && Owner.DataCharacter.IsFlying; }
        }

        private bool HasTarget
        {
            get { return Owner != null && Owner.TargetVital != null && !Owner.TargetVital.CheckDied(); }
        }

        private Vector3 DiffToTarget
        {
            get { return Owner.TargetVital.position - Owner.position; }
        }

        #region Chase

        public bool TryChaseInGround()
        {
            if (Type != Types.Chase || !HasTarget || IsFlying)
            {
                return false;
            }

            return Mathf.Abs(DiffToTarget.x) > ChaseMinDistance;
        }

        public void ChaseInGround()
        {
            if (!HasTarget)
            {
                return;
            }

            Vector3 diff = DiffToTarget;
            m_currentCommand.Reset();

            if (Mathf.Abs(diff.x) > ChaseMinDistance)
            {
                m_currentCommand.directionalX = Mathf.Sign(diff.x);
            }

            bool grounded = Owner.collisionController != null && Owner.collisionController.IsGrounded;
            if (grounded && m_jumpMinHeight > 0f)
            {
                if (diff.y > m_jumpMinHeight)
                {
                    m_currentCommand.jumpDown = true;
                }
                else if (diff.y < -m_jumpMinHeight && Owner.collisionController.IsOnThroughPlatform)
                {
                    m_currentCommand.jumpDown = true;
                    m_currentCommand.directionalY = -1f;
                }
            }

            Execute(ChaseSpeedMultiplier);
        }

        public bool TryChaseAir()
        {
            if (Type != Types.Chase || !HasTarget || !IsFlying)
            {
                return false;
            }

            return ((Vector2)DiffToTarget).magnitude > ChaseMinDistance;
        }

        public void ChaseInAir()
        {
            if (!HasTarget)
            {
                return;
            }

            m_currentCommand.Reset();

            Vector2 diff = DiffToTarget;
            if (diff.magnitude > ChaseMinDistance)
            {
                Vector2 direction = diff.normalized;
                m_currentCommand.directionalX = Mathf.Abs(direction.x) > ARRIVE_DISTANCE ? direction.x : 0f;
                m_currentCommand.directionalY = Mathf.Abs(direction.y) > ARRIVE_DISTANCE ? direction.y : 0f;
            }

            Execute(ChaseSpeedMultiplier);
        }

        #endregion // Chase

        #region Kiting

        public bool TryKitingGround()
        {
            if (Type != Types.Kiting || !HasTarget || IsFlying)
            {
                return false;
            }

            return GetKitingDirectionX() != 0f;
        }

        public void KitingInGround()
        {
            if (!HasTarget)
            {
                return;
            }

            m_currentCommand.Reset();
            m_currentCommand.directionalX = GetKitingDirectionX();

            Execute(KitingSpeedMultiplier);
        }

        public bool TryKitingAir()
        {
            if (Type != Types.Kiting || !HasTarget || !IsFlying)
            {
                return false;
            }

            return GetKitingDirectionX() != 0f || GetKitingDirectionY() != 0f;
        }

        public void KitingInAir()
        {
            if (!HasTarget)
            {
                return;
            }

            m_currentCommand.Reset();
            m_currentCommand.directionalX = GetKitingDirectionX();
            m_currentCommand.directionalY = GetKitingDirectionY();

            Execute(KitingSpeedMultiplier);
        }

        /// <summary>
        /// Kites on the ground or in the air, as the monster moves.
        /// </summary>
        public void Kiting()
        {
            if (IsFlying)
            {
                KitingInAir();
            }
            else
            {
                KitingInGround();
            }
        }

        /// <summary>
        /// Away from a target that is too near, toward one that is too far, else 0.
        /// </summary>
        private float GetKitingDirectionX()
        {
            float diffX = DiffToTarget.x;
            float distance = Mathf.Abs(diffX);

            if (distance < KitingMinDistance)
            {
                // Right on top of the target the monster backs off the way it faces away from.
                if (distance < ARRIVE_DISTANCE)
                {
                    return Owner.FacingRight ? -1f : 1f;
                }

                return -Mathf.Sign(diffX);
            }

            if (distance > KitingMaxDistance)
            {
                return Mathf.Sign(diffX);
            }

            return 0f;
        }

        /// <summary>
        /// Up while lower than KitingMinHeight above the target, else 0.
        /// </summary>
        private float GetKitingDirectionY()
        {
            float height = -DiffToTarget.y;
            if (height < KitingMinHeight - ARRIVE_DISTANCE)
            {
                return 1f;
            }

            return 0f;
        }

        #endregion // Kiting

        private void Execute(float speedMultiplier)
        {
            if (Owner.commandSystem == null)
            {
                return;
            }

            Owner.commandSystem.AddCurrentCommandInfo(m_currentCommand);
            Owner.commandSystem.ExecuteCommand();

            if (Owner.physicsController != null)
            {
                Owner.physicsController.MoveSpeedMultiplier = speedMultiplier;
            }
        }
    }
}
