/*
 * Builds a tutorial card for one command: Setup loads the illustration, the input icon, an
 * optional direction icon, the name and the description, and each step skips its part when the
 * matching field is unassigned. Spawn and despawn animations play by state name, and Despawn
 * starts the despawn animation before handing the object to ResourceManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    public class UITutorialManual : XBehaviour
    {
        public enum ManualTypes
        {
            Attack, Charge, Skill, SubWeapon, Jump, DownJump, Dash,
        }

        public UCBaseImage ManualImage;
        public UIInputIcon InputIcon;
        public UIInputIcon DirectionalInputIcon;
        public Transform DirectionalInputGroup;
        public UCBaseText ManualName;
        public UCBaseText ManualDesc;
        public Animator Animator;
        /// <summary>
        /// Passed to ResourceManager.Despawn along with the object; it is 3 by default.
        /// </summary>
        public float DespawnDelayTime = 3;

        public void Setup(CommandNames commandName)
        {
            SetManualSprite(commandName.ToString());
            SetInputSprite(commandName);
            SetDirectionalInputSprite(commandName);
            SetName(commandName);
            SetDesc(commandName);
        }

        public void PlaySpawnAnimation()
        {
            if (Animator != null)
            {
                Animator.Play("Spawn");
            }
        }

        public void PlayDespawnAnimation()
        {
            if (Animator != null)
            {
                Animator.Play("Despawn");
            }
        }

        public void Despawn()
        {
            PlayDespawnAnimation();
            ResourceManager.Despawn(gameObject, DespawnDelayTime);
        }

        //--------------------------------------------------------------------------------------------
        private void SetManualSprite(string commandNameString)
        {
            // The sprite name is the lowercased command name after a fixed prefix, so DownJump
            // gives tutorial_manual_downjump; a missing sprite leaves the image unchanged.
            Sprite sprite = ResourceManager.LoadSprite(string.Format("tutorial_manual_{0}", commandNameString.ToLower()));
            if (sprite != null && ManualImage != null)
            {
                ManualImage.SetSprite(sprite);
            }
        }

        private void SetInputSprite(CommandNames commandName)
        {
            if (InputIcon != null)
            {
                // The command is set before LoadIcon so that the icon loads the sprite for this
                // command.
                InputIcon.CommandName = commandName;
                InputIcon.LoadIcon();
            }
        }

        private void SetDirectionalInputSprite(CommandNames commandName)
        {
            if (DirectionalInputIcon != null)
            {
                // Only DownJump shows the directional group, with the down-direction icon; every
                // other command hides it.
                if (commandName == CommandNames.DownJump)
                {
                    DirectionalInputGroup.gameObject.SetActive(true);
                    DirectionalInputIcon.CommandName = CommandNames.DirectionDown;
                    DirectionalInputIcon.LoadIcon();
                }
                else
                {
                    DirectionalInputGroup.gameObject.SetActive(false);
                }
            }
        }

        private void SetName(CommandNames commandName)
        {
            if (ManualName != null)
            {
                // Shows the raw enum name, for example DownJump, not a localized string.
                ManualName.SetText(commandName.ToString());
            }
        }

        private void SetDesc(CommandNames commandName)
        {
            if (ManualDesc != null)
            {
                // The description key is Tutorial_Manual_ plus the enum name, for example
                // Tutorial_Manual_Dash; a null or empty result keeps the previous description.
                string desc = Data.JsonDataManager.FindStringClone(string.Format("Tutorial_Manual_{0}", commandName.ToString()));
                if (!string.IsNullOrEmpty(desc))
                {
                    ManualDesc.SetText(desc);
                }
            }
        }
    }
}
