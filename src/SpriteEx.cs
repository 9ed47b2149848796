/*
 * Builds resource names by filling fixed format strings with enum names, then loads sprites
 * through ResourceManager.LoadSprite and either returns them or assigns them to a UI Image or a
 * SpriteRenderer. The LoadSprite and LoadAndSetSprite overloads are the shared core. Single-value
 * overloads format the name directly, while array overloads choose a string.Format call by array
 * length, from one to four values. The currency, gear, grade, core, weapon and skill helpers
 * mostly just choose a format and the lowercased values to plug in. LoadAndSetSprite keeps the
 * current sprite when the load gives null, whereas SetWeaponPassive and SetWeaponEnhance assign
 * the load result directly.
 */
using System;
using System.Collections.Generic;
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix
{
    public static class SpriteEx
    {
        /// <summary>
        /// The UI and pixel currency formats differ only in prefix: a currency named X becomes
        /// icon_currency_x or btn_currency_x.
        /// </summary>
        public const string kUICurrencyTextureNameFormat = "icon_currency_{0}";
        public const string kPixelCurrencyTextureNameFormat = "btn_currency_{0}";

        public const string kGearIconTextureNameFormat = "gear_icon_{0}";
        public const string kGearPanelTextureNameFormat = "gear_panel_{0}";

        public const string kGradeInlineTextureNameFormat = "grade_inline_{0}";
        public const string kGradeOutlineTextureNameFormat = "grade_outline_{0}";
        public const string kGradeFrameTextureNameFormat = "grade_icon_frame_{0}";
        public const string kGradeBackgroundTextureNameFormat = "grade_background_{0}";

        /// <summary>
        /// GetTraitSprite fills this format with the trait name in its original casing, while every
        /// other format here receives lowercased names.
        /// </summary>
        public const string kTraitTextureNameFormat = "Icon_{0}";

        // 캐릭터 코어 아이콘 텍스쳐
        public const string kPlayerAttackTextureFormat1 = "playerattack_icon_{0}";
        /// <summary>
        /// Formats 1 to 3 take one, two and three placeholders; a caller must pass at least as many
        /// values as the chosen format references, or string.Format throws FormatException.
        /// </summary>
        public const string kPlayerAttackTextureFormat2 = "playerattack_icon_{0}_{1}";
        public const string kPlayerAttackTextureFormat3 = "playerattack_icon_{0}_{1}_{2}";

        // 무기
        public const string kUIWeaponPassiveTextureNameFormat = "weapon_passive_icon_{0}";
        public const string kUIWeaponEnhanceTextureNameFormat = "weapon_enhance_icon_{0}";
        public const string kUIWeaponEnhanceTextureNameFormat2 = "weapon_enhance_icon_{0}_{1}";

        public static Sprite LoadSprite(string format, string value)
        {
            // Returns whatever ResourceManager.LoadSprite gives for the formatted name, with no
            // fallback sprite.
            return ResourceManager.LoadSprite(string.Format(format, value));
        }

        public static Sprite LoadSprite(string format, string[] values)
        {
            string path = null;

            // Only arrays of one to four values produce a name; any other length leaves path null,
            // so the loader is never called and null is returned.
            switch (values.Length)
            {
                case 1:
                    path = string.Format(format, values[0]);
                    break;

                case 2:
                    path = string.Format(format, values[0], values[1]);
                    break;

                case 3:
                    path = string.Format(format, values[0], values[1], values[2]);
                    break;

                case 4:
                    path = string.Format(format, values[0], values[1], values[2], values[3]);
                    break;

                default:
                    break;
            }

            // Guards against the null path left by the default branch.
            if (string.IsNullOrEmpty(path) == false)
            {
                return ResourceManager.LoadSprite(path);
            }

            return null;
        }

        /// <summary>
        /// A null image returns before formatting; a load that yields null leaves the image's
        /// current sprite in place.
        /// </summary>
        public static void LoadAndSetSprite(this Image image, string format, string value)
        {
            if (image == null)
            {
                return;
            }

            Sprite sprite = ResourceManager.LoadSprite(string.Format(format, value));
            if (sprite != null)
            {
                image.sprite = sprite;
            }
        }

        public static void LoadAndSetSprite(this Image image, string format, string[] values)
        {
            if (image == null)
            {
                return;
            }

            string path = null;

            // Same length-based formatting as the array LoadSprite overload; lengths outside one
            // to four leave the image unchanged.
            switch (values.Length)
            {
                case 1:
                    path = string.Format(format, values[0]);
                    break;

                case 2:
                    path = string.Format(format, values[0], values[1]);
                    break;

                case 3:
                    path = string.Format(format, values[0], values[1], values[2]);
                    break;

                case 4:
                    path = string.Format(format, values[0], values[1], values[2], values[3]);
                    break;

                default:
                    break;
            }

            if (string.IsNullOrEmpty(path) == false)
            {
                Sprite sprite = ResourceManager.LoadSprite(path);
                if (sprite != null)
                {
                    image.sprite = sprite;
                }
            }
        }

        /// <summary>
        /// SpriteRenderer counterpart of the single-value Image overload, with the same early
        /// return and keep-current-sprite rule.
        /// </summary>
        public static void LoadAndSetSprite(this SpriteRenderer spriteRenderer, string format, string value)
        {
            if (spriteRenderer == null)
            {
                return;
            }

            Sprite sprite = ResourceManager.LoadSprite(string.Format(format, value));
            if (sprite != null)
            {
                spriteRenderer.sprite = sprite;
            }
        }

        public static void LoadAndSetSprite(this SpriteRenderer spriteRenderer, string format, string[] values)
        {
            if (spriteRenderer == null)
            {
                return;
            }

            string path = null;

            // Lengths outside one to four leave path null, so the renderer keeps its sprite.
            switch (values.Length)
            {
                case 1:
                    path = string.Format(format, values[0]);
                    break;

                case 2:
                    path = string.Format(format, values[0], values[1]);
                    break;

                case 3:
                    path = string.Format(format, values[0], values[1], values[2]);
                    break;

                case 4:
                    path = string.Format(format, values[0], values[1], values[2], values[3]);
                    break;

                default:
                    break;
            }

            if (string.IsNullOrEmpty(path) == false)
            {
                Sprite sprite = ResourceManager.LoadSprite(path);
                if (sprite != null)
                {
                    spriteRenderer.sprite = sprite;
                }
            }
        }

        /// <summary>
        /// This and the one-argument SetCoreIcon build the same name, playerattack_icon_ followed
        /// by the lowercased core name, so both show the same sprite.
        /// </summary>
        public static void SetActiveCoreIcon(this Image image, CoreNames coreName)
        {
            // 재질타입
            image.LoadAndSetSprite(kPlayerAttackTextureFormat1, coreName.ToString().ToLower());
        }

        public static void SetCoreIcon(this Image image, CoreNames coreName)
        {
            // 재질타입
            image.LoadAndSetSprite(kPlayerAttackTextureFormat1, coreName.ToString().ToLower());
        }

        public static void SetCoreIcon(this Image image, WeaponNames weaponName, CoreNames coreName)
        {
            // 재질에 따라 다른 아이콘을 보여준다
            XCore coreData = JsonDataManager.FindCoreDataClone(coreName);
            // Melee, Range and Throw cores get a weapon-plus-core icon: weapon X with core Y loads
            // playerattack_icon_x_y. Any other attack method uses the core-only name
            // playerattack_icon_y.
            CoreAttackMethods method = coreData.CoreAttackMethod;
            if (method == CoreAttackMethods.Melee ||
                method == CoreAttackMethods.Range ||
                method == CoreAttackMethods.Throw)
            {
                // 무기타입 + 재질 묶음
                var values = new string[] { weaponName.ToString().ToLower(), coreName.ToString().ToLower() };
                image.LoadAndSetSprite(kPlayerAttackTextureFormat2, values);
            }
            else
            {
                // 재질타입
                image.LoadAndSetSprite(kPlayerAttackTextureFormat1, coreName.ToString().ToLower());
            }
        }

        public static string GetCurrencyTextureName(CurrencyNames currencyName)
        {
            // Returns only the formatted name and does not load a sprite.
            return string.Format(kUICurrencyTextureNameFormat, currencyName.ToString().ToLower());
        }

        public static string GetPixelCurrencyTextureName(this CurrencyNames currencyName)
        {
            return string.Format(kPixelCurrencyTextureNameFormat, currencyName.ToString().ToLower());
        }

        public static void SetCurrencyIcon(this Image image, CurrencyNames currencyName)
        {
            // Currency setters route through LoadAndSetSprite, so a missing currency sprite leaves
            // the previous icon showing.
            image.LoadAndSetSprite(kUICurrencyTextureNameFormat, currencyName.ToString().ToLower());
        }

        public static void SetPixelCurrencyIcon(this Image image, CurrencyNames currencyName)
        {
            image.LoadAndSetSprite(kPixelCurrencyTextureNameFormat, currencyName.ToString().ToLower());
        }

        public static void SetCurrencyIcon(this SpriteRenderer spriteRenderer, CurrencyNames currencyName)
        {
            spriteRenderer.LoadAndSetSprite(kUICurrencyTextureNameFormat, currencyName.ToString().ToLower());
        }

        public static void SetPixelCurrencyIcon(this SpriteRenderer spriteRenderer, CurrencyNames currencyName)
        {
            spriteRenderer.LoadAndSetSprite(kPixelCurrencyTextureNameFormat, currencyName.ToString().ToLower());
        }

        public static Sprite GetGearPanelFrame(Grades grade)
        {
            // Grade and gear getters return the loader's result directly, so the caller receives
            // whatever LoadSprite yields for the name.
            return ResourceManager.LoadSprite(string.Format(kGearPanelTextureNameFormat, grade.ToString().ToLower()));
        }

        public static string GetGearIconName(GearNames gearName)
        {
            return string.Format(kGearIconTextureNameFormat, gearName.ToString().ToLower());
        }

        public static Sprite GetGearIcon(GearNames gearName)
        {
            return ResourceManager.LoadSprite(string.Format(kGearIconTextureNameFormat, gearName.ToString().ToLower()));
        }

        public static void SetGearIcon(this Image image, GearNames gearName)
        {
            // Gear setter keeps the current sprite if gear_icon_ plus the lowercased gear name
            // fails to load.
            image.LoadAndSetSprite(kGearIconTextureNameFormat, gearName.ToString().ToLower());
        }

        public static Sprite GetGradeBackground(Grades grade)
        {
            return ResourceManager.LoadSprite(string.Format(kGradeBackgroundTextureNameFormat, grade.ToString().ToLower()));
        }

        public static Sprite GetGradeInline(Grades grade)
        {
            return ResourceManager.LoadSprite(string.Format(kGradeInlineTextureNameFormat, grade.ToString().ToLower()));
        }

        public static Sprite GetGradeOutline(Grades grade)
        {
            return ResourceManager.LoadSprite(string.Format(kGradeOutlineTextureNameFormat, grade.ToString().ToLower()));
        }

        public static Sprite GetGradeIconFrame(Grades grade)
        {
            return ResourceManager.LoadSprite(string.Format(kGradeFrameTextureNameFormat, grade.ToString().ToLower()));
        }

        public static void SetGradeBackground(this Image image, Grades grade)
        {
            image.LoadAndSetSprite(kGradeBackgroundTextureNameFormat, grade.ToString().ToLower());
        }

        public static void SetGradeInline(this Image image, Grades grade)
        {
            image.LoadAndSetSprite(kGradeInlineTextureNameFormat, grade.ToString().ToLower());
        }

        public static void SetGradeOutline(this Image image, Grades grade)
        {
            image.LoadAndSetSprite(kGradeOutlineTextureNameFormat, grade.ToString().ToLower());
        }

        public static void SetGradeIconFrame(this Image image, Grades grade)
        {
            image.LoadAndSetSprite(kGradeFrameTextureNameFormat, grade.ToString().ToLower());
        }

        public static Sprite GetTraitSprite(TraitNames traitName)
        {
            // 특성에 따른 고유 Sprite를 찾아준다
            return ResourceManager.LoadSprite(string.Format(kTraitTextureNameFormat, traitName.ToString()));
        }

        public static void SetWeapon(this Image image, WeaponNames weapon)
        {
            // The list always ends up with two entries: the lowercased weapon name, then either
            // the literal weapon when no core uses the Weapon attack method or that core's
            // lowercased name. That selects format 2, so weapon X without such a core loads
            // playerattack_icon_x_weapon.
            List<string> nameList = new List<string>();

            // 1. 무기이름 + 종류
            string weaponStr = weapon.ToString().ToLower();
            nameList.Add(weaponStr);

            // 2. 무기타입 + 코어이름
            if (GameApp.data.core.ContainsMethod(CoreAttackMethods.Weapon) == false)
            {
                nameList.Add("weapon");
            }
            else
            {
                string weaponCoreStr = GameApp.data.core.Find(CoreAttackMethods.Weapon).Name.ToString().ToLower();
                nameList.Add(weaponCoreStr);
            }

            switch (nameList.Count)
            {
                case 1:
                    image.LoadAndSetSprite(kPlayerAttackTextureFormat1, nameList.ToArray());
                    break;

                case 2:
                    image.LoadAndSetSprite(kPlayerAttackTextureFormat2, nameList.ToArray());
                    break;

                case 3:
                    image.LoadAndSetSprite(kPlayerAttackTextureFormat3, nameList.ToArray());
                    break;
            }
        }

        public static void SetSkill(this Image image, WeaponNames weapon)
        {
            // Entries are the weapon name, the literal skill, and the Weapon-method core's name
            // when one exists. With core Y, weapon X loads playerattack_icon_x_skill_y; without
            // it, playerattack_icon_x_skill.
            List<string> nameList = new List<string>();

            // 1. 무기이름 + 종류
            string weaponStr = weapon.ToString().ToLower();
            nameList.Add(weaponStr);

            // 2. 무기 스킬
            nameList.Add("skill");

            // 3. 무기타입 + 코어이름
            if (GameApp.data.core.ContainsMethod(CoreAttackMethods.Weapon))
            {
                XCore xCore = GameApp.data.core.Find(CoreAttackMethods.Weapon);
                nameList.Add(xCore.Name.ToString().ToLower());
            }

            // The entry count picks the format with that many placeholders, so formatting always
            // has exactly the values it references.
            switch (nameList.Count)
            {
                case 1:
                    image.LoadAndSetSprite(kPlayerAttackTextureFormat1, nameList.ToArray());
                    break;

                case 2:
                    image.LoadAndSetSprite(kPlayerAttackTextureFormat2, nameList.ToArray());
                    break;

                case 3:
                    image.LoadAndSetSprite(kPlayerAttackTextureFormat3, nameList.ToArray());
                    break;
            }
        }

        public static void SetWeaponPassive(this Image image, WeaponPassiveNames weaponPassive)
        {
            string name = string.Format(kUIWeaponPassiveTextureNameFormat, weaponPassive.ToString().ToLower());
            // Assigns the load result directly, so a null result clears the image's sprite rather
            // than keeping the previous one.
            image.sprite = ResourceManager.LoadSprite(name);
        }

        public static void SetWeaponEnhance(this Image image, WeaponNames weapon, EnhanceNames weaponEnhance)
        {
            // Two-part name, weapon then enhancement: weapon X with enhancement Y gives
            // weapon_enhance_icon_x_y, assigned directly like the passive icon.
            string name = string.Format(kUIWeaponEnhanceTextureNameFormat2, weapon.ToString().ToLower(), weaponEnhance.ToString().ToLower());
            image.sprite = ResourceManager.LoadSprite(name);
        }

        public static Sprite GetWeaponEnhanceTexutre(WeaponNames weapon)
        {
            // The one-argument form loads weapon_enhance_icon_ plus the weapon name; the
            // two-argument form below appends the enhancement after another underscore.
            return ResourceManager.LoadSprite(string.Format(kUIWeaponEnhanceTextureNameFormat, weapon.ToString().ToLower()));
        }

        public static Sprite GetWeaponEnhanceTexutre(WeaponNames weapon, EnhanceNames weaponEnhance)
        {
            return ResourceManager.LoadSprite(string.Format(kUIWeaponEnhanceTextureNameFormat2, weapon.ToString().ToLower(), weaponEnhance.ToString().ToLower()));
        }
    }
}
