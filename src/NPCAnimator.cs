/*
 * Turns NPC state changes into animator parameters, and turns animator state exits back into NPC
 * calls. Spawn, Destroy and Operate fire triggers. The operated, locked and sensed states set
 * parameters only if the controller defines them. On init, two exit callbacks are registered:
 * leaving the Spawn state notifies the owner, and leaving the Destroy state despawns it, so
 * despawning waits for the destroy animation to finish.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class NPCAnimator : XAnimator, IAnimatorStateMachine
    {
        public NPC Owner;                       // 이 컴포넌트를 소유하는 NPC

        public UnityAction ActionSpawnAnimationExit;
        public UnityAction ActionDespawnAnimationExit;

        protected override void OnInit()
        {
            base.OnInit();
            // Each callback checks the name of the state that was exited, so exits from other
            // states are ignored.
            RegisterExitCallback(OnSpawnExit);
            RegisterExitCallback(OnDestroyExit);
        }

        #region Transition State Event

        public void Spawn()
        {
            UpdateAnimatorTrigger("Spawn");
        }

        public void Destroy()
        {
            UpdateAnimatorTrigger("Destroy");
        }

        public void Operate()
        {
            // Cleared before the trigger fires so that a true left over from an earlier operation
            // does not carry over; Operated sets it back to true.
            UpdateAnimatorBool("IsOperated", false);
            UpdateAnimatorTrigger("Operate");
        }

        public void Operated()
        {
            if (m_animator != null)
            {
                m_animator.UpdateAnimatorBoolIfExists("IsOperated", true);
            }
        }

        public void Lock()
        {
            if (m_animator != null)
            {
                // Writes both a float and a bool version of the lock, and each one is set only if
                // the controller has it.
                m_animator.UpdateAnimatorFloatIfExists("Locked", 1f);
                m_animator.UpdateAnimatorBoolIfExists("IsLocked", true);
            }
        }

        public void Unlock()
        {
            if (m_animator != null)
            {
                m_animator.UpdateAnimatorFloatIfExists("Locked", 0f);
                m_animator.UpdateAnimatorBoolIfExists("IsLocked", false);
            }
        }

        public void OnEnterSensor()
        {
            if (m_animator != null)
            {
                m_animator.UpdateAnimatorBoolIfExists("IsSensed", true);
            }
        }

        public void OnExitSensor()
        {
            if (m_animator != null)
            {
                m_animator.UpdateAnimatorBoolIfExists("IsSensed", false);
            }
        }

        #endregion // Transition State Event

        protected void OnSpawnExit(AnimatorStateInfo stateInfo)
        {
            if (stateInfo.IsName("Spawn"))
            {
                // 상태 전환 이벤트 입력
                if (Owner != null)
                {
                    Owner.OnAnimatorSpawnStateExit();
                }
            }
        }

        protected void OnDestroyExit(AnimatorStateInfo stateInfo)
        {
            if (stateInfo.IsName("Destroy"))
            {
                if (Owner != null)
                {
                    Owner.Despawn();
                }
            }
        }
    }
}
