/*
 * Player variant of CharacterRenderer that drives the weapon emission glow from a no-weapon level.
 * Any nonzero NoWeaponIndex clears emission. Zero shows the emission color of the core using the
 * weapon attack method, or of the current weapon when there is no such core. Using a sub weapon
 * raises the level to 1, skills refresh the glow, and damage produces no blend flash.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    public class PlayerCharacterRenderer : CharacterRenderer
    {
        [SerializeField]
        private XMaterialColor m_normalColor;

        [SerializeField]
        private XMaterialColor m_weaponColor;

        [SerializeField]
        private XMaterialColor m_subWeaponColor;

        [SerializeField]
        private XMaterialColor m_dashColor;

        public int NoWeaponIndex;

        public bool IsNoWeapon => (NoWeaponIndex != 0);

        protected const float kDefaultBlendDuration = 0.1f;

        protected override void OnInit()
        {
            base.OnInit();
            RefreshSortingLayer(GameSortingLayers.Player);
        }

        public override void SkillRenderer()
        {
            base.SkillRenderer();

            RefreshWeaponEmission();
        }

        public override void SubWeaponRenderer()
        {
            base.SubWeaponRenderer();

            SetNoWeapon(1);
        }

        public override void DamageRenderer()
        {
        }

        /// <summary>
        /// Clears the level only when it is at or below maxNoWeapon, so level 2 with a max of 1
        /// stays at 2.
        /// </summary>
        public override void ResetNoWeapon(int maxNoWeapon)
        {
            if (NoWeaponIndex <= maxNoWeapon)
            {
                NoWeaponIndex = 0;
            }
            RefreshWeaponEmission();
        }

        public override void SetNoWeapon(int noWeapon)
        {
            // The level only rises here; asking for 1 while at 2 keeps 2.
            if (NoWeaponIndex < noWeapon)
            {
                NoWeaponIndex = noWeapon;
            }
            RefreshWeaponEmission();
        }

        public override bool CheckHigherNoWeapon(int value)
        {
            return (NoWeaponIndex > value);
        }

        public override void RefreshWeaponEmission()
        {
            // A blocked normal attack forces the level to 1, where it stays at least until
            // ResetNoWeapon clears it.
            if (owner.IsBlockedState(BuffState.NormalAttack))
            {
                NoWeaponIndex = 1;
            }

            if (IsNoWeapon)
            {
                ResetEmissionRenderer();
                return;
            }

            // The chosen name still passes the emission priority rules in TrySetEmissionColor, so
            // it can be refused.
            if (GameApp.data.core.ContainsMethod(CoreAttackMethods.Weapon))
            {
                var core = GameApp.data.core.Find(CoreAttackMethods.Weapon);
                if (core != null)
                {
                    var coreType = core.GetCoreType();
                    TrySetEmissionRenderer(coreType.ToEmissionColorName());
                }
            }
            else
            {
                var weaponName = GameApp.data.weapon.CurrentWeaponName;
                TrySetEmissionRenderer(weaponName.ToEmissionColorName());
            }
        }

        /// <summary>
        /// Makes the same choice as RefreshWeaponEmission, but for the attack method of the given
        /// core template and without checking the no-weapon level.
        /// </summary>
        public void UpdateRendererEmissionColorWithCore(int coreTID)
        {
            CoreData data = JsonDataManager.FindCoreDataClone(coreTID);
            if (data == null)
            {
                return;
            }

            if (GameApp.data.core.ContainsMethod(data.CoreAttackMethod))
            {
                var core = GameApp.data.core.Find(data.CoreAttackMethod);
                if (core != null)
                {
                    var coreType = core.GetCoreType();
                    TrySetEmissionRenderer(coreType.ToEmissionColorName());
                }
            }
            else
            {
                var weaponName = GameApp.data.weapon.CurrentWeaponName;
                TrySetEmissionRenderer(weaponName.ToEmissionColorName());
            }
        }
    }
}
