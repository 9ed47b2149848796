/*
 * Reflects part of the damage a character takes back at the attacker. The reflection fraction is
 * read from the owner's DamageReflection stat on start. It is reread whenever a stat-added or
 * stat-removed event for that stat arrives with the owner's SID. Callers test TryReflect before
 * DoReflect, which builds a new damage record and applies it to the attacker.
 */
using UnityEngine;

namespace ObmeRix {
    public class ReflectSystem : XBehaviour {
        #region Fields

        public Character Owner;
        public float DamageReflectionValue;

        #endregion Fields

        #region Methods

        protected override void OnInit() {
            base.OnInit();

            if (Owner == null) {
                Owner = this.FindFirstParentCompnent<Character>();
            }
        }

        protected override void OnStart() {
            base.OnStart();

            RefreshDamageReflectionValue();
        }

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent<SID, StatNames>.Register(GlobalEventType.MONSTER_CHARACTER_STAT_ADDED, OnCharacterStatUpdated);
            GlobalEvent<SID, StatNames>.Register(GlobalEventType.MONSTER_CHARACTER_STAT_REMOVED, OnCharacterStatUpdated);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent<SID, StatNames>.Unregister(GlobalEventType.MONSTER_CHARACTER_STAT_ADDED, OnCharacterStatUpdated);
            GlobalEvent<SID, StatNames>.Unregister(GlobalEventType.MONSTER_CHARACTER_STAT_REMOVED, OnCharacterStatUpdated);
        }

        private void OnCharacterStatUpdated(SID sid, StatNames statName) {
            // Events for other characters, or for stats other than DamageReflection, are ignored.
            if (Owner.SID != sid) {
                return;
            }
            if (statName != StatNames.DamageReflection) {
                return;
            }

            RefreshDamageReflectionValue();
        }

        private void RefreshDamageReflectionValue() {
            if (Owner.statSystem.ContainsKey(StatNames.DamageReflection)) {
                var damageReflectStat = Owner.statSystem.Find(StatNames.DamageReflection);
                DamageReflectionValue = damageReflectStat.Value;
            }
        }

        /// <summary>
        /// Refuses when the fraction is zero, for Suicide and Execution hits, and when there is no
        /// attacker, which DoReflect needs.
        /// </summary>
        public bool TryReflect(DamageInfo damageInfo) {
            if (Mathf.Approximately(0f, DamageReflectionValue)) {
                return false;
            }

            if (damageInfo.DataHitmark.Name == HitmarkNames.Suicide) {
                return false;
            }

            if (damageInfo.DataHitmark.Name == HitmarkNames.Execution) {
                return false;
            }

            if (damageInfo.attacker == null) {
                return false;
            }

            return true;
        }

        public void DoReflect(DamageInfo damageInfo) {
            DamageInfo newInfo = new DamageInfo();

            // The stored fraction multiplies the damage dealt: 150 damage at 0.2 reflects 30.
            int damage = Mathf.RoundToInt(damageInfo.resultDamageValue * DamageReflectionValue);

            newInfo.SetHitmark(HitmarkNames.Reflect);
            newInfo.ForceSetResultDamageValue(damage);
            newInfo.SetAttacker(Owner);
            newInfo.SetTarget(damageInfo.attacker.MyVital);

            // The reflected damage lands only if the attacker's vital accepts damage.
            if (damageInfo.attacker.MyVital.TryDamage()) {
                damageInfo.attacker.MyVital.DoDamage(newInfo);
            }
        }

        #endregion Methods
    }
}
