/*
 * Fills a text with weapon, passive or enhancement wording chosen by Type, reading names and
 * levels from GameApp.data and the JSON tables. The setters store the identifier, refresh the font
 * and then call RefreshText, which dispatches to one private Refresh method per Type. IsSelected,
 * IsCurrent and IsLocked change the color and the string variant those methods pick, but take
 * effect only at the next refresh. On start and enable the text loads the current weapon or
 * passive unless BlockSelfRefesh is set.
 */
using System.Text;
using ObmeRix;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
    public class UCWeaponText : UCBaseText
    {
        public enum Types
        {
            None,
            Name,
            Desc,
            PassiveName,
            PassiveDesc,
            EnhanceName,
            EnhanceDesc,
            EnhanceDesc5,
        }

        public Types Type;
        public UCBaseImage LockImage;

        /// <summary>
        /// Set this when the owner supplies the weapon, passive or enhancement itself; otherwise
        /// OnStart and OnEnabled overwrite it with the current weapon's data.
        /// </summary>
        public bool BlockSelfRefesh;

        /// <summary>
        /// None means no weapon is known yet, and SetWeaponPassive and SetWeaponEnhance then fill
        /// it from their data tables.
        /// </summary>
        public WeaponNames WeaponName = WeaponNames.None;
        public WeaponPassiveNames WeaponPassiveName = WeaponPassiveNames.None;
        public EnhanceNames WeaponEnhanceName = EnhanceNames.None;
        public bool IsCurrent = false;
        public bool IsSelected = false;
        public bool IsLocked = false;

        /// <summary>
        /// Shared by the enhancement builders, each of which clears it first, so nothing carries
        /// over between refreshes.
        /// </summary>
        protected StringBuilder m_stringBuilder = new StringBuilder();

        protected override void OnEnabled()
        {
            base.OnEnabled();

            if (BlockSelfRefesh)
            {
                return;
            }

            SetupByType();
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (BlockSelfRefesh)
            {
                return;
            }

            SetupByType();
        }

        public void SetupByType()
        {
            // Only Name, Desc, PassiveName and PassiveDesc load themselves; None and the Enhance
            // types do nothing here and need SetWeaponEnhance from the owner.
            switch (Type)
            {
                case Types.Name:
                    SetWeapon(GameApp.data.weapon.CurrentWeaponName);
                    break;
                case Types.Desc:
                    SetWeapon(GameApp.data.weapon.CurrentWeaponName);
                    break;
                case Types.PassiveName:
                    SetWeaponPassive(GameApp.data.weapon.CurrentWeaponPassiveName);
                    break;
                case Types.PassiveDesc:
                    SetWeaponPassive(GameApp.data.weapon.CurrentWeaponPassiveName);
                    break;
            }
        }

        public void SetWeapon(WeaponNames weaponName)
        {
            WeaponName = weaponName;
            RefreshFont();
            RefreshText();
        }

        public void SetWeaponPassive(int weaponPassiveTID)
        {
            // Converts the integer id to the enum through BitConvert and then takes the same path
            // as the enum overload.
            SetWeaponPassive(BitConvert.IntToEnum32<WeaponPassiveNames>(weaponPassiveTID));
        }

        public void SetWeaponPassive(WeaponPassiveNames weaponPassiveName)
        {
            WeaponPassiveName = weaponPassiveName;

            // The passive level lookup needs both the weapon and the passive, so a missing weapon
            // is taken from the passive's table row; a weapon that is already set is kept.
            if (WeaponName == WeaponNames.None && weaponPassiveName != WeaponPassiveNames.None)
            {
                WeaponPassiveData data = JsonDataManager.FindWeaponPassiveDataClone(weaponPassiveName);
                WeaponName = data.WeaponName;
            }

            RefreshFont();
            RefreshText();
        }

        public void SetWeaponEnhance(int weaponEnhanceTID)
        {
            SetWeaponEnhance(BitConvert.IntToEnum32<EnhanceNames>(weaponEnhanceTID));
        }

        public void SetWeaponEnhance(EnhanceNames weaponEnhanceName)
        {
            WeaponEnhanceName = weaponEnhanceName;

            // Same fallback as SetWeaponPassive: when no weapon is known yet, it comes from the
            // enhancement's table row.
            if (WeaponName == WeaponNames.None && weaponEnhanceName != EnhanceNames.None)
            {
                WeaponEnhanceData data = JsonDataManager.FindWeaponEnhanceDataClone(weaponEnhanceName);
                WeaponName = data.WeaponName;
            }

            RefreshFont();
            RefreshText();
        }

        public override void RefreshText()
        {
            switch (Type)
            {
                case Types.Name:
                    RefreshName();
                    break;
                case Types.Desc:
                    RefreshDesc();
                    break;
                case Types.PassiveName:
                    RefreshPassiveName();
                    break;
                case Types.PassiveDesc:
                    RefreshPassiveDesc();
                    break;
                case Types.EnhanceName:
                    RefreshEnhanceName();
                    break;
                case Types.EnhanceDesc:
                    RefreshEnhanceDesc();
                    break;
                case Types.EnhanceDesc5:
                    RefreshEnhanceDesc5();
                    break;
            }
        }

        public void Lock()
        {
            if (LockImage != null)
            {
                LockImage.SetActive(true);
            }
            // Only the flag and the lock image change; call RefreshText to show the locked wording
            // and color.
            IsLocked = true;
        }

        public void Unlock()
        {
            if (LockImage != null)
            {
                LockImage.SetActive(false);
            }
            IsLocked = false;
        }

        //----------------------------------------------------
        private void RefreshName()
        {
            SetText(StringGetter.GetWeaponName(WeaponName));
        }

        private void RefreshDesc()
        {
            SetText(StringGetter.GetWeaponDesc(WeaponName));
        }

        private void RefreshPassiveName()
        {
            // Level stays at 1 when GameApp.data is missing.
            int level = 1;
            if (GameApp.data != null)
            {
                level = GameApp.data.weapon.GetWeaponPassiveLevel(WeaponName, WeaponPassiveName);
            }

            // Selected or current takes precedence over locked, and locked over the default white.
            if (IsSelected || IsCurrent)
            {
                SetColor(ColorEx.HexToColor("FF9C00", 1f));
            }
            else if (IsLocked)
            {
                SetColor(Color.gray);
            }
            else
            {
                SetColor(Color.white);
            }

            var data = JsonDataManager.FindWeaponPassiveDataClone(WeaponPassiveName);
            if (data != null)
            {
                var isMax = level >= data.MaxLevel;
                // The select wording is used only for a selected passive that has a level and is
                // below MaxLevel; for example level 3 with MaxLevel 3 falls through to the locked
                // or plain wording. When no table row is found, the text is left unchanged but the
                // color set above still applies.
                if (IsSelected && level > 0 && !isMax)
                {
                    SetText(StringGetter.GetWeaponPassiveNameWithSelect(WeaponPassiveName, level));
                }
                else if (IsLocked)
                {
                    SetText(StringGetter.GetWeaponPassiveNameWithLocked(WeaponPassiveName, level));
                }
                else
                {
                    SetText(StringGetter.GetWeaponPassiveName(WeaponPassiveName, level));
                }
            }
        }

        private void RefreshPassiveDesc()
        {
            int level = 1;
            if (GameApp.data != null)
            {
                level = GameApp.data.weapon.GetWeaponPassiveLevel(WeaponName, WeaponPassiveName);
            }

            // Unlike the name, the description ignores IsCurrent and sets its color after the
            // text: gray when locked, white otherwise.
            if (IsSelected)
            {
                SetText(StringGetter.GetWeaponPassiveDescWithSelected(WeaponPassiveName, level));
            }
            else if (IsLocked)
            {
                SetText(StringGetter.GetWeaponPassiveDescWithLocked(WeaponPassiveName, level));
            }
            else
            {
                SetText(StringGetter.GetWeaponPassiveDesc(WeaponPassiveName, level));
            }

            if (IsLocked)
            {
                SetColor(Color.gray);
            }
            else
            {
                SetColor(Color.white);
            }
        }

        private void RefreshEnhanceName()
        {
            SetText(StringGetter.GetEnhanceName(WeaponEnhanceName));
        }

        private void RefreshEnhanceDesc()
        {
            m_stringBuilder.Clear();

            // The last decimal digit of the enhancement id is shown as its level; for example id
            // 1023 gives level 3, followed by the description for the full id.
            int num = BitConvert.Enum32ToInt(WeaponEnhanceName);
            if (IsSelected)
            {
                SetColor(ColorEx.HexToColor("FFB400", 1f));
                // The selected and locked states use GetLevel with a set color, while the default
                // state uses GetColorLevel.
                m_stringBuilder.Append(StringGetter.GetLevel(num % 10));
            }
            else if (IsLocked)
            {
                SetColor(Color.gray);
                m_stringBuilder.Append(StringGetter.GetLevel(num % 10));
            }
            else
            {
                SetColor(Color.white);
                m_stringBuilder.Append(StringGetter.GetColorLevel(num % 10));
            }

            m_stringBuilder.Append(" ");
            m_stringBuilder.Append(StringGetter.GetEnhanceDesc(num));

            SetText(m_stringBuilder.ToString());
        }

        private void RefreshEnhanceDesc5()
        {
            m_stringBuilder.Clear();
            int miss = 0;
            for (int i = 0; i < 5; ++i)
            {
                // Walks five consecutive enhancement values starting at WeaponEnhanceName and
                // writes one line for each, every line ending in a newline.
                int num = BitConvert.Enum32ToInt((EnhanceNames)((int)WeaponEnhanceName + i));
                // Owned steps and the first missing step use GetColorLevel, while every later
                // missing step is wrapped in a color tag with the plain level. For example, with
                // steps 1 and 2 owned, steps 1 to 3 are highlighted and steps 4 and 5 are wrapped.
                if (GameApp.data.enhance.Contains(num))
                {
                    m_stringBuilder.Append(StringGetter.GetColorLevel(i + 1));
                    m_stringBuilder.Append(" ");
                    m_stringBuilder.Append(StringGetter.GetEnhanceDesc(num));
                }
                else if (miss == 0)
                {
                    // Remembering the first missing id sends every later missing step to the
                    // wrapped branch.
                    miss = num;
                    m_stringBuilder.Append(StringGetter.GetColorLevel(i + 1));
                    m_stringBuilder.Append(" ");
                    m_stringBuilder.Append(StringGetter.GetEnhanceDesc(num));
                }
                else
                {
                    m_stringBuilder.Append("<color=#808080>");
                    m_stringBuilder.Append(StringGetter.GetLevel(i + 1));
                    m_stringBuilder.Append(" ");
                    m_stringBuilder.Append(StringGetter.GetEnhanceDesc(num));
                    m_stringBuilder.Append("</color>");
                }
                m_stringBuilder.AppendLine();
            }

            SetText(m_stringBuilder.ToString());
        }
    }
}
