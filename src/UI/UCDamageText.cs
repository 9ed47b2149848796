/*
 * Shows the base damage of the player's normal attack or skill for a weapon, and takes the current
 * weapon each time the component starts or is enabled. Setup loads the weapon's data into the
 * player's attack system before it looks up the weapon entity. It then reads the DefaultDamage of
 * the attack entity that matches Type.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
    public class UCDamageText : UCBaseText
    {
        public enum Types
        {
            NormalAttack,
            SkillAttack,
        }

        public Types Type;

        protected override void OnStart()
        {
            base.OnStart();

            Setup(GameApp.data.weapon.CurrentWeaponName);
        }

        protected override void OnEnabled()
        {
            base.OnEnabled();

            Setup(GameApp.data.weapon.CurrentWeaponName);
        }

        public void Setup(WeaponNames weaponName)
        {
            if (CharacterManager.playerCharacter != null &&
               CharacterManager.playerCharacter.attackSystem != null)
            {
                CharacterManager.playerCharacter.attackSystem.LoadWeaponData(weaponName);
                WeaponEntity weaponEntity = CharacterManager.playerCharacter.attackSystem
                    .FindWeaponEntity(weaponName);

                // If the player, its attack system or the weapon entity is missing, control falls
                // through to ResetText instead of showing a number, and the font is refreshed only
                // on the success path.
                if (weaponEntity != null)
                {
                switch (Type)
                {
                    case Types.NormalAttack:
                        AttackEntity attackEntity = weaponEntity.GetAttackEntity(CharacterAttackTypes.Attack);
                        SetText(attackEntity.DefaultDamage.ToString());
                        break;

                        case Types.SkillAttack:
                            AttackEntity skillAttackEntity = weaponEntity.GetAttackEntity(CharacterAttackTypes.Skill);
                            SetText(skillAttackEntity.DefaultDamage.ToString());
                            break;
                    }
                    RefreshFont();
                    return;
                }
            }

            ResetText();
		}
	}
}
