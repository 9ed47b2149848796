/*
 * A paid showcase that appears only when the player already owns a core of its CoreType; buying it
 * opens the select-core dialog for that type. Operate charges the price, flips and animates the
 * player, and opens the dialog after DelayToOpenUI seconds. Closing the dialog unlocks input and
 * runs OnAddCore, which plays the gain effect, calls Operated to clear the type and refresh the
 * light and animator, then broadcasts CORE_SHOWCASE_OPERATED. Character input is locked in
 * OnFollowPlayerPoint and unlocked only when the dialog closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using ObmeRix.UI;

namespace ObmeRix
{
    public class PriceCoreShowcase : MapObject
    {
        public CoreTypes CoreType = CoreTypes.None;
        public XSpriteAnimator AcquireCore = null;
        public Light2D PointLight = null;

        public float DelayToOpenUI = 1.0f;

        protected override void OnStart()
        {
            base.OnStart();

            // Without an owned core of this type, the light, sensor and collider are switched off
            // so the showcase cannot be used.
            if (CheckContainsCore())
            {
                Spawn();
            }
            else
            {
                Deactive();
            }
        }

        private bool CheckContainsCore()
        {
            return GameApp.data.core.ContainsCore(CoreType);
        }

        private void Deactive()
        {
            if (PointLight != null)
            {
                PointLight.gameObject.SetActive(false);
            }

            if (m_sensor != null)
            {
                m_sensor.gameObject.SetActive(false);
            }

            if (m_boxCollider2D != null)
            {
                m_boxCollider2D.enabled = false;
            }
        }

        /// <summary>
        /// The sensor and collider come on only when the spawn animation state exits, together with
        /// the type-dependent light and animator values; base is not called.
        /// </summary>
        public override void OnAnimatorSpawnStateExit()
        {
            RefreshPointLightColor();
            RefreshCoreAnimatorParameter();
            StartAcqireCoreHitEffect();

            if (m_sensor != null)
            {
                m_sensor.gameObject.SetActive(true);
            }

            if (m_boxCollider2D != null)
            {
                m_boxCollider2D.enabled = true;
            }
        }

        public override bool TryOperate(PlayerCharacter player)
        {
            // Besides passing the base check, the player must be standing on the ground.
            if (base.TryOperate(player) && player.collisionController.IsGrounded)
            {
                return true;
            }

            return false;
        }

        public override void Operate()
        {
            if (m_isOperated == false)
            {
                // When TryUseWithUI succeeds, the same price is then passed to Use. When it fails,
                // the sensor's price prompt is pressed instead and nothing else happens.
                if (GameApp.data.currency.TryUseWithUI(Currency, Price))
                {
                    GameApp.data.currency.Use(Currency, Price);

                    base.Operate();

                    m_isOperated = true;

                    GlobalEvent<CoreTypes>.Send(GlobalEventType.CORE_SHOWCASE_OPERATE, this.CoreType);

                    CharacterManager.playerCharacter.ForceSetFlip(true);
                    CharacterManager.playerCharacter.PlayerAnimator.SelectCoreAnimation();

                    StartOpenDialog(DelayToOpenUI);
                }
                else
                {
                    if (m_sensor != null)
                    {
                        m_sensor.PressPriceInteraction();
                    }
                }
            }
        }

        public override void Operated()
        {
            // This runs only once the showcase is marked operated. Clearing CoreType to None makes
            // the following refreshes turn the light off.
            if (m_isOperated)
            {
                base.Operated();

                ResetCoreType();
                RefreshPointLightColor();
                RefreshCoreAnimatorParameter();
            }
        }

        public override void OnFollowPlayerPoint()
        {
            GameOption.LockCharacterInput();
        }

        public void SetCoreType(CoreTypes coreType)
        {
            CoreType = coreType;
        }

        public void ResetCoreType() => CoreType = CoreTypes.None;

        private void OnOperatedAnotherShowcase()
        {
            // Does nothing if this showcase was already operated; otherwise it is marked operated
            // and closed out without charging or opening a dialog.
            if (IsOperated == false)
            {
                m_isOperated = true;
                Operated();
            }
        }

        private void RefreshPointLightColor()
        {
            if (PointLight != null)
            {
                if (this.CoreType != CoreTypes.None)
                {
                    PointLight.gameObject.SetActive(true);
                    PointLight.color = CoreType.ToEmissionColor(1.0f);
                }
                else
                {
                    PointLight.gameObject.SetActive(false);
                }
            }
        }

        private void RefreshCoreAnimatorParameter()
        {
            if (AcquireCore != null)
            {
                var coreValue = CoreType.Enum32ToInt();
                AcquireCore.xAnimator.UpdateAnimatorFloat("CoreType", coreValue);
            }
        }

        private void StartAcqireCoreHitEffect()
        {
            if (this.CoreType != CoreTypes.None)
            {
                AcquireCore.xRenderer.StartHitEffect(0.2f);
            }
        }

        private void StartOpenDialog(float delayTime)
        {
            // Unity cannot start a coroutine on an inactive object, so an inactive showcase never
            // opens the dialog.
            if (ActiveInHierarchy)
            {
                StartCoroutine(ProcessOpenDialog(delayTime));
            }
        }

        protected IEnumerator ProcessOpenDialog(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            OpenDialog();
        }

        protected virtual void OpenDialog()
        {
            var dialog = DialogManager.Get(DialogNames.SelectCore);
            if (dialog != null)
            {
                dialog.Open();
                // The dialog receives an array holding the core type and then the upgrade
                // candidates for it.
                dialog.Setup(new object[] { this.CoreType, CoreEx.PickUpgradeCoreCandidates(this.CoreType) });
                dialog.SetClosedCallback(OnClosedDialog);
            }
        }

        private void OnClosedDialog()
        {
            GameOption.UnlockCharacterInput();
            OnAddCore();
        }

        protected void OnAddCore()
        {
            m_isOperated = true;
            DespawnSensorInteractions();

            // The gain effect runs before Operated because Operated resets CoreType. The FX index
            // is the type's integer value minus one, so a value of 1 gives index 0.
            PlayGainCoreAnimation();

            Operated();
            GlobalEvent.Send(GlobalEventType.CORE_SHOWCASE_OPERATED);
        }

        private void PlayGainCoreAnimation()
        {
            if (CharacterManager.playerCharacter != null)
            {
                CharacterManager.playerCharacter.PlayerAnimator.GainCoreAnimation();
                CharacterManager.playerCharacter.FXController.SpawnFXWithIndex(CharacterFXTypes.GetCore, CoreType.Enum32ToInt() - 1);
            }
        }
    }
}
