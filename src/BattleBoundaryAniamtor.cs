/*
 * Scene entity that drives an Animator for a battle boundary: activating fires its Spawn trigger
 * and deactivating fires its Despawn trigger through UpdateAnimatorTriggerIfExists, while the
 * other entity hooks are left empty.
 */
using UnityEngine;

namespace ObmeRix
{
    public class BattleBoundaryAniamtor : XBehaviour, IEntity
    {
        public Animator Animator;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            // The Animator is optional; with none assigned, activation does nothing.
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Spawn");
            }
        }

        public void Deactivate()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Despawn");
            }
        }

        public void Apply()
        {
        }

        public void Execute()
        {
        }

        public void Release()
        {
        }
    }
}
