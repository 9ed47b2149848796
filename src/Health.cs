/*
 * Tracks a character's hit points as a VitalItem. Damaged applies a hit, with death defiance for
 * elites and optional invulnerability for players. Heal restores points clamped to Max and
 * announces healing by player characters. changedValue carries the pending new value between
 * Damaged and TryExecuteDeathDefiance, so it must be computed before that check.
 */
using UnityEngine;

// 체력
namespace ObmeRix {
    // (Health) : 컴포넌트[캐릭터]

    public class Health : VitalItem {
        private int changedValue;
        private const string VFXName = "fx_heal_health";

        public override int Current {
            get {
                return currentValue;
            }
            protected set {
                currentValue = value;
            }
        }

        /// <summary>
        /// Returns true when the character is or becomes dead. Death defiance is checked before
        /// invulnerability, so a lethal hit on an elite with charges left sets HP to 1, skips hit
        /// effects and returns false. With invulnerability, Current 10 and damage 25 give max(-15,
        /// 1) = 1. A result above maxValue is only clamped, with no hit effects.
        /// </summary>
        public virtual bool Damaged(DamageInfo damageInfo) {
            if (Current <= 0) {
                return true;
            }

            changedValue = Current - damageInfo.resultDamageValue;
            if (TryExecuteDeathDefiance()) {
                Current = 1;
                OnDeathDefiance();
                return false;
            }
            // 플레이어 무적
            if (TryExecutePlayerInvulnerability()) {
                changedValue = Mathf.Max(Current - damageInfo.resultDamageValue, 1);
            }

            if (changedValue > maxValue) {
                changedValue = maxValue;
            } else if (changedValue > 0) {
                OnDamage(damageInfo);
                SpawnProgressBar();
                RefreshProgressBar();
                DecreaseProgressBar(changedValue);
            } else {
                changedValue = 0;
                OnDie(damageInfo);
                RefreshProgressBar();
                DecreaseProgressBar(changedValue);
            }

            Current = changedValue;
            return Current <= 0;
        }

        private void OnDeathDefiance() {
            DespawnProgressBar();
            ClearStack();
        }

        #region Heal

        /// <summary>
        /// 체력 회복 여부 판단
        /// </summary>
        public virtual bool TryHeal() {
            if (currentValue >= maxValue) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 체력 회복
        /// </summary>
        public virtual void Heal(int value) {
            SpawnProgressBar();
            RefreshProgressBar();

            // Current 80, value 50 and Max 100 give 100; TryHeal returns false at full health so
            // callers can skip this.
            changedValue = Mathf.Clamp(Current + value, 0, Max);
            IncreaseProgressBar(Current, changedValue);
            Current = changedValue;

            if (owner != null && owner is PlayerCharacter) {
                GlobalEvent.Send(GlobalEventType.PLAYER_CHARACTER_HEALED);
            }
        }

        public void SpawnHealVFX() {
            ResourceManager.SpawnVFX(VFXName, transform, owner.FacingRight);
        }

        public void SpawnFloatyText(int value) {
            // Falls back to this object's transform when there is no owner.
            if (owner != null) {
                XFloatyTextManager.Instance.SpawnDamage(value, UI.XFloatyText.FontTypes.Heal, owner.HUDPoint);
            } else {
                XFloatyTextManager.Instance.SpawnDamage(value, UI.XFloatyText.FontTypes.Heal, transform);
            }
        }

        #endregion Heal

        #region Private Functions

        private bool TryExecuteDeathDefiance() {
            if (owner is EliteCharacter) {
                EliteCharacter eliteCharacter = owner as EliteCharacter;
                if (eliteCharacter.DeathDefianceCount > 0 && changedValue <= 0) {
                    owner.buffSystem.Add(BuffNames.EliteDeathDefiance);
                    eliteCharacter.DeathDefianceCount--;
                    return true;
                }
            }
            return false;
        }

        private void ClearStack() {
            if (owner != null && owner.stackSystem != null) {
                owner.stackSystem.Clear();
            }
        }

        private bool TryExecutePlayerInvulnerability() {
            if (GameOption.UsePlayerInvulnerability && (owner is PlayerCharacter)) {
                return true;
            }
            return false;
        }

        #endregion Private Functions
    }
}
