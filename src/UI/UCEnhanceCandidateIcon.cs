/*
 * Drives one icon slot for a weapon enhance: its sprite, a lock overlay made of two images, and a
 * level label. Every method checks each component it uses for null before touching it.
 */
using UnityEngine;
namespace ObmeRix.UI
{
    public class UCEnhanceCandidateIcon : XBehaviour
    {
        public UCBaseImage Icon;
        public UCBaseImage Lock;
        public UCBaseImage LockFrame;
        public UCBaseText LevelText;

        public void SetIcon(WeaponNames weaponName)
        {
            if (Icon != null)
            {
                Icon.SetSprite(SpriteEx.GetWeaponEnhanceTexutre(weaponName));
            }
        }

        public void SetIcon(WeaponNames weaponName, EnhanceNames weaponEnhanceName)
        {
            if (Icon != null)
            {
                // The enhance-specific sprite is tried first, and when none is found the weapon's
                // general enhance sprite is used.
                Sprite sprite = SpriteEx.GetWeaponEnhanceTexutre(weaponName, weaponEnhanceName);
                if (sprite == null)
                {
                    sprite = SpriteEx.GetWeaponEnhanceTexutre(weaponName);
                }
                Icon.SetSprite(sprite);
            }
        }

        public void ActivateLock()
        {
            // Lock and LockFrame are shown and hidden together, here and in DeactiveLock.
            if (Lock != null)
            {
                Lock.SetActive(true);
            }
            if (LockFrame != null)
            {
                LockFrame.SetActive(true);
            }
        }

        public void DeactiveLock()
        {
            if (Lock != null)
            {
                Lock.SetActive(false);
            }
            if (LockFrame != null)
            {
                LockFrame.SetActive(false);
            }
        }


        public void SetLevel(int level)
        {
            if (LevelText != null)
            {
                // Level 0 clears the label, and any other level shows the text
                // StringGetter.GetColorLevel builds.
                if (level == 0)
                {
                    LevelText.SetText(null);
                }
                else
                {
                    LevelText.SetText(StringGetter.GetColorLevel(level));
                }
            }
        }

        public void ResetLevel()
        {
            if (LevelText != null)
            {
                LevelText.SetText(null);
            }
        }
    }
}
