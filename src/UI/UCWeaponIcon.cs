/*
 * Shows the icon for the current weapon, either its normal attack or its skill depending on Type,
 * and reloads it from GameApp.data on start and each time the object is enabled. Lock and Unlock
 * swap the lock layer with the main icon.
 */
using UnityEngine;

namespace ObmeRix.UI
{
    public class UCWeaponIcon : UCBaseIcon
    {
        public enum Types
        {
            NormalAttack, SkillAttack,
        }

        public Types Type;

        protected override void OnStart()
        {
            base.OnStart();
            // Type decides which sprite is loaded, and both cases use the same current weapon
            // name.
            Refresh();
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();
            Refresh();
        }

        public void Lock()
        {
            // The main icon is toggled only when a lock layer is assigned; without LockIcon these
            // calls change nothing.
            if (LockIcon != null)
            {
                LockIcon.SetActive(true);
                if (Icon != null)
                {
                    Icon.SetActive(false);
                }
            }
        }

        public void Unlock()
        {
            if (LockIcon != null)
            {
                LockIcon.SetActive(false);
                if (Icon != null)
                {
                    Icon.SetActive(true);
                }
            }
        }

        private void Refresh()
        {
            switch (Type)
            {
                case Types.NormalAttack:
                    SetWeapon(GameApp.data.weapon.CurrentWeaponName);
                    break;
                case Types.SkillAttack:
                    SetSkill(GameApp.data.weapon.CurrentWeaponName);
                    break;
            }
        }

        public void SetWeapon(WeaponNames weaponName)
        {
            if (Icon != null)
            {
                Icon.Image.SetWeapon(weaponName);
            }
        }

        public void SetSkill(WeaponNames weaponName)
        {
            if (Icon != null)
            {
                Icon.Image.SetSkill(weaponName);
            }
        }
    }
}
