/*
 * Entity that switches a 2D collider as the battle boundary is activated and deactivated. Apply
 * enables the collider and Release disables it, and IsReverse swaps the two. Activate and
 * Deactivate each call their side either directly or after their own delay, and each side can be
 * locked off on its own.
 */
using System.Collections;
using UnityEngine;
using ObmeRix;
using ObmeRix.Data;
using ObmeRix.ProCamera;

namespace ObmeRix
{
    public class BattleCollisionBoundary : XBehaviour, IEntity
    {
        public Collider2D Collision;
        public Rigidbody2D RigidBody;
        public bool IsReverse;
        /// <summary>
        /// With LockDeactivate set, a collider that Activate enabled stays enabled after
        /// Deactivate.
        /// </summary>
        public bool LockActivate;
        public bool LockDeactivate;
        public float DelayTimeActivate;
        public float DelayTimeDeactivate;

        public void OnLoadData()
        {
        }

        public void Activate()
        {
            if (LockActivate)
            {
                return;
            }

            // A pending delayed apply is not cancelled by Deactivate: with DelayTimeActivate 2 and
            // an immediate Deactivate at 1 second, the collider ends up enabled at 2 seconds.
            if (DelayTimeActivate > 0.0f)
            {
                StartCoroutine(ProcessApplyWithDelay());
            }
            else
            {
                Apply();
            }
        }

        public void Deactivate()
        {
            if (LockDeactivate)
            {
                return;
            }

            if (DelayTimeDeactivate > 0.0f)
            {
                StartCoroutine(ProcessReleaseWithDelay());
            }
            else
            {
                Release();
            }
        }

        public void Execute()
        {
        }

        public void Apply()
        {
            // A missing collider makes both Apply and Release no-ops.
            if (Collision != null)
            {
                if (IsReverse)
                {
                    Collision.enabled = false;
                }
                else
                {
                    Collision.enabled = true;
                }
            }
        }

        public void Release()
        {
            if (Collision != null)
            {
                if (IsReverse)
                {
                    Collision.enabled = true;
                }
                else
                {
                    Collision.enabled = false;
                }
            }
        }

        private IEnumerator ProcessApplyWithDelay()
        {
            yield return new WaitForSeconds(DelayTimeActivate);
            Apply();
        }

        private IEnumerator ProcessReleaseWithDelay()
        {
            yield return new WaitForSeconds(DelayTimeDeactivate);
            Release();
        }
    }
}
