/*
 * Drives an effect's Animator through named parameters and triggers. It despawns the owning
 * AutoDespawn when the "Play" or "Despawn" state exits. References left empty in the inspector are
 * looked up in OnInit. OnEnabled restarts the animator and rearms the despawn trigger for each
 * reuse.
 */
using UnityEngine;

namespace ObmeRix {
    public class VFXAnimator : XBehaviour, IAnimatorStateMachine {
        [SerializeField]
        private SpriteRenderer  m_spriteRenderer;
        [SerializeField]
        private Animator        m_animator;
        [SerializeField]
        private AutoDespawn     m_autoDespawn;
        /// <summary>
        /// Makes AnimationDespawn succeed at most once per enable. OnEnabled resets it.
        /// </summary>
        private bool            m_isDespawned = false;

        protected override void OnInit() {
            base.OnInit();
            if (m_animator == null) {
                m_animator = GetComponent<Animator>();
            }
            if (m_autoDespawn == null) {
                m_autoDespawn = ComponentEx.FindFirstParentCompnent<AutoDespawn>(this);
            }
            if (m_spriteRenderer == null) {
                m_spriteRenderer = GetComponent<SpriteRenderer>();
            }
        }

        protected override void OnEnabled() {
            base.OnEnabled();
            m_isDespawned = false;
            if (m_animator != null) {
                // Restarts playback on every enable, so a reused instance does not resume a
                // previous animation.
                m_animator.Play(0);
            }
        }

        public void SetLevel(int value) {
            if (m_animator != null) {
                // The value is sent as a float parameter named "Level". SetEnhance does the same
                // for "Enhance".
                m_animator.UpdateAnimatorFloatIfExists("Level", value);
            }
        }

        public void SetEnhance(int value) {
            if (m_animator != null) {
                m_animator.UpdateAnimatorFloatIfExists("Enhance", value);
            }
        }

        public void AnimationSpawn() {
            if (m_animator != null) {
                m_animator.UpdateAnimatorTriggerIfExists("Spawn");
            }
        }

        public bool AnimationHit() {
            if (m_animator != null) {
                // Returns true only when the helper reports the "Hit" trigger was set. It returns
                // false when there is no animator.
                if (m_animator.UpdateAnimatorTriggerIfExists("Hit")) {
                    return true;
                }
            }
            return false;
        }

        public bool AnimationDespawn() {
            if (m_isDespawned == false && m_animator != null) {
                // The flag is set only when the trigger was actually set. If the animator lacks
                // "Despawn", the method returns false and a later call can try again.
                if (m_animator.UpdateAnimatorTriggerIfExists("Despawn")) {
                    m_isDespawned = true;
                    return true;
                }
            }
            return false;
        }

        public void OnAnimatorStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }

        public void OnAnimatorStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            // Leaving either the "Play" state or the "Despawn" state ends the effect through
            // ForceDespawn. An effect without a despawn animation therefore still ends after
            // "Play".
            if (stateInfo.IsName("Play")) {
                if (m_autoDespawn != null) {
                    m_autoDespawn.ForceDespawn();
                }
            }

            if (stateInfo.IsName("Despawn")) {
                if (m_autoDespawn != null) {
                    m_autoDespawn.ForceDespawn();
                }
            }
        }

        public void OnAnimationResetParent() {
            if (m_autoDespawn != null) {
                // The world position is saved before detaching and written back after, so the
                // effect stays where it was when it leaves its parent.
                var position = m_autoDespawn.transform.position;
                m_autoDespawn.SetParent(null);
                m_autoDespawn.transform.position = position;
            }
        }
    }
}
