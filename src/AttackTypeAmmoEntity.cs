/*
 * Binds the generic ammo logic to a player's visible pieces. Each UCAmmo call is forwarded to
 * AmmoGroup when it exists, and the reload progress bar hooks spawn, fill and despawn a
 * UIProgressBar at the owner's HUD point. When a reload ends, whether it completes or StopReload
 * interrupts it, OnDespawnAmmoProgressBar clears the bar reference and plays the floaty "Reload"
 * text and the attack-ready color blend on the owner. SetAmmoText writes the remaining/loaded
 * count onto the attack entity's cooldown bar, so Initialize must first have cached AttackEntity.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class AttackTypeAmmoEntity : XAmmoEntity
    {
        public override void SpawnUCAmmo()
        {
            if (AmmoGroup != null)
            {
                AmmoGroup.SetActiveRenderer(true);
            }
        }

        public override void DespawnUCAmmo()
        {
            if (AmmoGroup != null)
            {
                AmmoGroup.SetActiveRenderer(false);
            }
        }

        public override void SetCountUCAmmo()
        {
            if (AmmoGroup != null)
            {
                // The count shown mirrors m_remainingAmmos at the time of the call, so this has to
                // be called again after the remaining rounds change.
                AmmoGroup.SetAmmo(m_remainingAmmos);
            }
        }

        public override void ReloadOneByOneUIAmmo()
        {
            if (AmmoGroup != null)
            {
                AmmoGroup.ReloadOneByOne();
            }
        }

        public override void ReloadOnlyOneUIAmmo(int index)
        {
            if (AmmoGroup != null)
            {
                AmmoGroup.ReloadOnlyOne(index);
            }
        }

        public override void VisibleUCAmmo()
        {
            if (AmmoGroup != null)
            {
                AmmoGroup.SetVisible();
            }
        }

        public override void InvisibleUCAmmo()
        {
            if (AmmoGroup != null)
            {
                AmmoGroup.SetInvisible();
            }
        }

        #region ProgressBar

        protected override void SpawnAmmoProgressBar()
        {
            // Only player characters get a bar, and the null check reuses a bar that is still
            // alive instead of spawning a second one.
            if (Owner is PlayerCharacter && AmmoProgressBar == null)
            {
                AmmoProgressBar = ResourceManager.SpawnAmmoProgressBar(Owner.HUDPoint, Vector2.zero);
            }
        }

        protected override void SetUseIncreseDespawnProgressBar(bool value)
        {
            if (AmmoProgressBar != null)
            {
                AmmoProgressBar.SetUseIncreseDespawn(value);
            }
        }

        protected override void DespawnAmmoProgressBar()
        {
            if (AmmoProgressBar != null)
            {
                AmmoProgressBar.Despawn();
            }
        }

        protected override void OnDespawnAmmoProgressBar()
        {
            // The base call clears m_isReloading first, so the reload already counts as finished
            // before the effects below play.
            base.OnDespawnAmmoProgressBar();

            if (AmmoProgressBar != null)
            {
                AmmoProgressBar = null;
            }

            // This runs both when a reload completes and when StopReload interrupts one, so the
            // ready text and color appear in either case.
            if (Owner != null)
            {
                // 장전 완료 연출
                Owner.SpawnFloatyStateTextWithKey("Reload");

                // 장전 완료 효과
                if (Owner.characterRenderer != null)
                {
                    Owner.characterRenderer.StartBlendColor(ColorNames.BlendAttackReady);
                }
            }
        }

        protected override void ReloadAmmoProgressBar(float duration, UnityEngine.Events.UnityAction OnReload = null)
        {
            if (AmmoProgressBar != null)
            {
                // Resetting to zero first makes every call start a fresh fill, which the
                // one-by-one timer relies on because it calls this once per round.
                AmmoProgressBar.SetFillAmount(0f);

                // The bar fills to 1 over the reload duration; for an at-once reload the OnReload
                // passed through is OnDespawnAmmoProgressBar.
                AmmoProgressBar.IncreseProgressBar(1f, duration, OnReload);
            }
        }

        public override void SetAmmoText()
        {
            if (AttackEntity == null)
            {
                LogWarning("AmmoEntity'ProjectileEntity is null. {0}", LogString.ToLogString(AttackType));
                return;
            }

            if (AttackEntity.CooldownProgressBar == null)
            {
                LogWarning("AmmoEntity'ProjectileEntity is not cashing cooldownProgressBar. {0}, {1}",
                    LogString.ToLogString(AttackType), LogString.ToLogString(AttackEntity.HitmarkName));
                return;
            }

            // A magazine size of zero shows no text, and 999 or more is treated as unlimited,
            // matching UseAmmo, which never spends rounds at that size.
            if (LoadedAmmos == 0)
            {
                AttackEntity.CooldownProgressBar.SetAmmoText(null);
            }
            else if (LoadedAmmos >= 999)
            {
                AttackEntity.CooldownProgressBar.SetAmmoText(JsonDataManager.FindStringClone("Infinity"));
            }
            else
            {
                // Only the Attack type gets a count text; for other types this method leaves the
                // text untouched.
                if (AttackType == CharacterAttackTypes.Attack)
                {
                    // An empty magazine is written through StringGetter.ToErrorString, as with 0
                    // of 3 rounds; with 2 of 3 the plain text reads 2/3.
                    if (m_remainingAmmos < 1)
                    {
                        AttackEntity.CooldownProgressBar.SetAmmoText(
                            string.Format("{0}/{1}", StringGetter.ToErrorString(m_remainingAmmos), StringGetter.ToErrorString(LoadedAmmos)));
                    }
                    else
                    {
                        AttackEntity.CooldownProgressBar.SetAmmoText(string.Format("{0}/{1}", m_remainingAmmos, LoadedAmmos));
                    }
                }
            }
        }

        #endregion ProgressBar
    }
}
