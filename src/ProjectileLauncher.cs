/*
 * Fires an AttackEntity whenever the animation's operate event arrives, and also on a timer
 * started in OnStart if UseAutoAttackEveryInterval is set. Attack is initialised once in OnStart,
 * and a null Attack makes both paths do nothing.
 */
using System.Collections;
using UnityEngine;

namespace ObmeRix {
    /// <summary>
    /// 투사체 또는 근접 발사기
    /// </summary>
    public class ProjectileLauncher : MapObject {
        public AttackEntity Attack;

        public bool UseAutoAttackEveryInterval;
        public float AttackDelayTime;
        public float AttackIntervalTime;

        protected override void OnStart() {
            base.OnStart();

            if (Attack != null) {
                Attack.Initialize();
            }

            if (UseAutoAttackEveryInterval) {
                StartCoroutine(ProcessAutoAttack());
            }
        }

        public override void OnAnimationOperateEvent() {
            base.OnAnimationOperateEvent();

            ActivateAttack();
        }

        private void ActivateAttack() {
            if (Attack != null) {
                Attack.Activate();
            }
        }

        /// <summary>
        /// The first timed attack comes after AttackDelayTime plus one AttackIntervalTime, because
        /// the loop waits before firing. A single WaitForSeconds instance is reused for every
        /// interval.
        /// </summary>
        private IEnumerator ProcessAutoAttack() {
            if (AttackDelayTime > 0f) {
                yield return new WaitForSeconds(AttackDelayTime);
            }

            var wait = new WaitForSeconds(AttackIntervalTime);
            while (ActiveInHierarchy) {
                yield return wait;

                ActivateAttack();
            }
        }
    }
}
