/*
 * Plays a UI overlay effect for the player character. The animator is switched on and sent to a
 * named state on damage, death or power attack, and the image is visible only while the animator
 * is inside one of those states. The animator and image start disabled, and the two global event
 * subscriptions made in OnStart are removed in OnRelease.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UIPlayerVFX : XBehaviour, IAnimatorStateMachine
    {
        [SerializeField]
        private Image m_image;

        [SerializeField]
        private Animator m_animtor;

        protected override void OnStart()
        {
            base.OnStart();
            GlobalEvent<DamageInfo>.Register(GlobalEventType.PLAYER_CHARACTER_DAMAGED, OnPlayerCharacterDamaged);
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);

            if (m_image != null)
            {
                m_image.enabled = false;
            }
            if (m_animtor != null)
            {
                m_animtor.enabled = false;
            }
        }

        protected override void OnRelease()
        {
            base.OnRelease();
            GlobalEvent<DamageInfo>.Unregister(GlobalEventType.PLAYER_CHARACTER_DAMAGED, OnPlayerCharacterDamaged);
            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_DIED, OnPlayerCharacterDied);
        }

        protected void OnPlayerCharacterPowerAttackEnemy(int damageIndex)
        {
            // Skips while the image is already showing, so a running effect is not restarted.
            if (m_image.enabled)
            {
                return;
            }

            if (m_animtor != null)
            {
                m_animtor.enabled = true;
                m_animtor.Play("PowerAttack");
            }
        }

        protected void OnPlayerCharacterDamaged(DamageInfo damageInfo)
        {
            // Hits that resolve to zero damage play nothing.
            if (0 == damageInfo.resultDamageValue)
            {
                return;
            }

            if (m_animtor != null)
            {
                m_animtor.enabled = true;
                m_animtor.Play("Damage");
            }
        }

        protected void OnPlayerCharacterDied()
        {
            if (m_animtor != null)
            {
                m_animtor.enabled = true;
                // Death reuses the Damage state.
                m_animtor.Play("Damage");
            }
        }

        /// <summary>
        /// The image is switched on when entering either named state and off when exiting it; the
        /// animator itself is left enabled.
        /// </summary>
        public void OnAnimatorStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName("PowerAttack"))
            {
                m_image.enabled = true;
            }

            if (stateInfo.IsName("Damage"))
            {
                m_image.enabled = true;
            }
        }

        public void OnAnimatorStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (stateInfo.IsName("PowerAttack"))
            {
                m_image.enabled = false;
            }

            if (stateInfo.IsName("Damage"))
            {
                m_image.enabled = false;
            }
        }
    }
}
