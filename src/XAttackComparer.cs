/*
 * Classifies AttackMethods values into attack families and maps each to CharacterAttackTypes,
 * CoreAttackMethods and PassiveTriggerAttackMethods. Each family check pairs a direct method with
 * its Projectile counterpart. The converters test those families in turn and return None for
 * anything else.
 */
namespace ObmeRix {
    public static class XAttackComparer {
        public static bool IsWeaponAttack(this AttackMethods method) {
            // This set holds the natural weapon attacks and all listed critical forms, including
            // both sub-weapon criticals. Plain SubWeaponAttack is not in it.
            if (method == AttackMethods.NaturalWeaponAttack ||
                method == AttackMethods.ProjectileNaturalWeapon ||
                method == AttackMethods.NaturalWeaponCritical ||
                method == AttackMethods.ProjectileNaturalWeaponCritical ||
                method == AttackMethods.SubWeaponCritical ||
                method == AttackMethods.ProjectileSubWeaponCritical) {
                return true;
            }
            return false;
        }

        public static bool IsAttack(this AttackMethods method) {
            if (method == AttackMethods.NormalAttack ||
                method == AttackMethods.ProjectileNormal) {
                return true;
            }
            return false;
        }

        public static bool IsCharge(this AttackMethods method) {
            if (method == AttackMethods.ChargeAttack ||
                method == AttackMethods.ProjectileCharge) {
                return true;
            }
            return false;
        }

        public static bool IsSkill(this AttackMethods method) {
            if (method == AttackMethods.SkillAttack ||
                method == AttackMethods.ProjectileSkill) {
                return true;
            }
            return false;
        }

        public static bool IsSubWeapon(this AttackMethods method) {
            if (method == AttackMethods.SubWeaponAttack ||
                method == AttackMethods.ProjectileSubWeapon) {
                return true;
            }
            return false;
        }

        public static bool IsDash(this AttackMethods method) {
            if (method == AttackMethods.DashAttack ||
                method == AttackMethods.ProjectileDash) {
                return true;
            }
            return false;
        }

        public static CharacterAttackTypes Convert(this AttackMethods method) {
            // The family sets are disjoint, so check order does not change the result. Critical
            // methods and natural weapon attacks match no family here and map to None, e.g.
            // SubWeaponCritical gives None.
            if (method.IsAttack()) {
                return CharacterAttackTypes.Attack;
            }
            if (method.IsCharge()) {
                return CharacterAttackTypes.ChargeAttack;
            }
            if (method.IsSkill()) {
                return CharacterAttackTypes.Skill;
            }
            if (method.IsDash()) {
                return CharacterAttackTypes.DashAttack;
            }
            if (method.IsSubWeapon()) {
                return CharacterAttackTypes.SubWeapon;
            }
            return CharacterAttackTypes.None;
        }

        /// <summary>
        /// There is no charge branch, so ChargeAttack and ProjectileCharge map to
        /// CoreAttackMethods.None.
        /// </summary>
        public static CoreAttackMethods ConvertToCore(this AttackMethods method) {
            if (method.IsAttack()) {
                return CoreAttackMethods.Attack;
            }
            if (method.IsSkill()) {
                return CoreAttackMethods.Skill;
            }
            if (method.IsDash()) {
                return CoreAttackMethods.Dash;
            }
            if (method.IsSubWeapon()) {
                return CoreAttackMethods.SubWeapon;
            }
            return CoreAttackMethods.None;
        }

        public static PassiveTriggerAttackMethods ConvertToPassiveTrigger(this AttackMethods method) {
            // Maps all five families, like Convert, so only methods outside them fall through to
            // None.
            if (method.IsAttack()) {
                return PassiveTriggerAttackMethods.Attack;
            }
            if (method.IsCharge()) {
                return PassiveTriggerAttackMethods.Charge;
            }
            if (method.IsSkill()) {
                return PassiveTriggerAttackMethods.Skill;
            }
            if (method.IsDash()) {
                return PassiveTriggerAttackMethods.Dash;
            }
            if (method.IsSubWeapon()) {
                return PassiveTriggerAttackMethods.SubWeapon;
            }
            return PassiveTriggerAttackMethods.None;
        }
    }
}
