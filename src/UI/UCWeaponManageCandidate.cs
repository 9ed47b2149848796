/*
 * Presents one weapon choice with a localized name, passive text and a row of buttons, and plays
 * its animations through animator triggers. Setup fills the name and disables every button, so a
 * later SelectButton call decides which button is highlighted. Select, Decide and Deselect play
 * the candidate's own animations.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UCWeaponManageCandidate : XBehaviour
    {
        public WeaponNames WeaponName;
        public Animator Animator;
        public UILocalizedText WeaponNameLanguageText;
        public Text PowerText;
        public UCWeaponPassiveText PassiveText;
        public UCBaseButton[] Buttons;

        /// <summary>
        /// Guards Decide so its trigger fires only once; only Deselect clears it.
        /// </summary>
        private bool isDecided = false;

        public void Setup(WeaponNames weaponName)
        {
            WeaponName = weaponName;
            // The localization key is the enum name after the fixed prefix Weapon_Name_.
            WeaponNameLanguageText.SetTextByStringKey(string.Format("Weapon_Name_{0}", weaponName));

            if (Buttons != null)
            {
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].Disable();
                }
            }

            // Passive text is filled only for weapons that GameApp.data.weapon contains; for any
            // other weapon it keeps its previous contents.
            if (GameApp.data.weapon.ContainsWeapon(weaponName))
            {
                PassiveText.Setup(weaponName);
            }
        }

        public void Select()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Select");
            }
        }

        public void Deselect()
        {
            if (Animator != null)
            {
                Animator.UpdateAnimatorTriggerIfExists("Deselect");
            }
            isDecided = false;
        }

        public void Decide()
        {
            if (!isDecided)
            {
                if (Animator != null)
                {
                    Animator.UpdateAnimatorTriggerIfExists("Decide");
                }
                isDecided = true;
            }
        }

        public void SelectButton(int index)
        {
            if (Buttons != null)
            {
                for (int i = 0; i < Buttons.Length; i++)
                {
                    // Selects exactly the button at index and deselects the rest, so an
                    // out-of-range index such as -1 deselects all of them.
                    if (index == i)
                    {
                        Buttons[i].Select();
                    }
                    else
                    {
                        Buttons[i].Deselect();
                    }
                }
            }
        }

        public void DisableButton()
        {
            if (Buttons != null)
            {
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].Disable();
                }
            }
        }
    }
}
