/*
 * Holds one numeric character stat as a base value plus a list of modifiers, and caches the
 * combined result. Adding or removing modifiers marks the cache dirty. Reading Value recomputes it
 * through CalculateFinalValue when it is dirty or when _BaseValue was written directly. The result
 * is built by sorting modifiers by Order, applying each in turn to the base, then clamping to the
 * range in the stat's data and rounding. CalculateFinalValueText formats the base and the combined
 * modifier amount as a colored rich text label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObmeRix.Data;

namespace ObmeRix
{
    [Serializable]
    public class CharacterStat
    {
        public StatNames _Name;
        public float _BaseValue;
        /// <summary>
        /// Copy of _BaseValue taken at the last recompute; comparing against it lets Value notice a
        /// base change written straight into the public field without any dirty flag.
        /// </summary>
        protected float lastBaseValue;

        protected bool isDirty = true;
        protected float _value;

        // 서로 다른 종류의 수정자를 담은 리스트
        protected List<StatModifier> m_statModifiers;

        /// <summary>
        /// In this class only the name constructor fills this. While it is null,
        /// CalculateFinalValue skips clamping, but CalculateFinalValueText reads its Form and needs
        /// it set.
        /// </summary>
        protected StatData m_statData;  // 스텟 데이터



        public virtual float Value
        {
            get
            {
                if (isDirty || lastBaseValue != _BaseValue)
                {
                    lastBaseValue = _BaseValue;
                    _value = CalculateFinalValue();
                    isDirty = false;
                }
                return _value;
            }
        }

        public bool IsDefaultValue
        {
            get
            {
                // Compares the computed Value with the raw base exactly, so any modifier that
                // changes the result, or a clamp into range, makes this false.
                return Value == _BaseValue;
            }
        }

        public CharacterStat()
        {
            m_statModifiers = new List<StatModifier>();
        }


        public CharacterStat(float baseValue) : this() 
        {
            _BaseValue = baseValue;
        }

        public CharacterStat(StatNames name, float baseValue) : this()
        {
            _Name = name;
            _BaseValue = baseValue;
            // Fetches a copy of this stat's data by name, which supplies the clamp range and the
            // number or percent form.
            m_statData = JsonDataManager.FindStatDataClone(name);
        }

        public virtual void AddModifier(StatModifier mod)
        {
            isDirty = true;
            m_statModifiers.Add(mod);
            _value = CalculateFinalValue();
        }

        public virtual bool RemoveModifier(StatModifier mod)
        {
            if (m_statModifiers.Remove(mod))
            {
                _value = CalculateFinalValue();
                isDirty = true;
                return true;
            }

            Log.Error("failed to remove modifier. {0}, modifiers.count:{1}", _Name.ToLogString(), m_statModifiers.Count);
            return false;
        }

        public virtual bool RemoveAllModifiersFromSource(object source)
        {
            // Source is matched by reference. The cached value is not recomputed here; the dirty
            // flag makes the next Value read do it.
            if (m_statModifiers.RemoveAll(mod => mod.Source == source) > 0)
            {
                isDirty = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Comparison for Sort: lower Order comes first. Equal Orders may end up in any relative
        /// order, since List.Sort is not stable.
        /// </summary>
        protected virtual int CompareModifierOrder(StatModifier a, StatModifier b)
        {
            if (a.Order < b.Order)
                return -1;
            else if (a.Order > b.Order)
                return 1;
            return 0;
        }

        // Value = ((_BaseValue(초기값; 125) + AddValue(+123)) * MultValue(x1.1) = ((125 + 123) * 1.1 = 271.1)
        public virtual float CalculateFinalValue(bool useRound = true)
        {
            float finalValue = _BaseValue;

            // Sorting on every call makes insertion order irrelevant. Example, if Add sorts before
            // Mult: base 10, Add 5, Mult 2 gives (10 + 5) * 2 = 30, while the reverse order would
            // give 10 * 2 + 5 = 25.
            m_statModifiers.Sort(CompareModifierOrder);
            for (int i = 0; i < m_statModifiers.Count; i++)
            {
                StatModifier mod = m_statModifiers[i];

                if (mod.Type == StatModType.Add)
                {
                    finalValue += mod.Value;
                }
                else if (mod.Type == StatModType.Mult)
                {
                    finalValue *= mod.Value;
                    continue;
                }
                else if (mod.Type == StatModType.Use)
                {
                    // A Use modifier replaces everything accumulated so far with 1; modifiers
                    // sorted after it still apply on top of that 1.
                    finalValue = 1;
                    continue;
                }
            }

            if (m_statData != null)
            {
                if (m_statData.UseRange)
                {
                    // Example: with UseRange set and a range of 0 to 100, a result of 130 becomes
                    // 100 before rounding.
                    finalValue = Mathf.Clamp(finalValue, m_statData.MinValue, m_statData.MaxValue);
                }
            }

            if (useRound)
            {
                // Rounds to four decimals, so 3.14159 becomes 3.1416; pass false to get the
                // unrounded clamped value.
                return (float)Math.Round(finalValue, 4);
            }
            else
            {
                return finalValue;
            }
        }

        public virtual string CalculateFinalValueText()
        {
            // Starts from zero rather than the base, so this accumulates only the change the
            // modifiers make, shown next to the base.
            float modValue = 0;

            m_statModifiers.Sort(CompareModifierOrder);
            for (int i = 0; i < m_statModifiers.Count; i++)
            {
                StatModifier mod = m_statModifiers[i];

                if (mod.Type == StatModType.Add)
                {
                    modValue += mod.Value;
                }
                else if (mod.Type == StatModType.Mult)
                {
                    modValue *= mod.Value;
                    continue;
                }
                else if (mod.Type == StatModType.Use)
                {
                    modValue = 1;
                    continue;
                }
            }

            // 스텟의 초기값과 부가옵션적용값을 비교하여
            // 반올림된 값이 같다면 초기값만 출력
            if (Mathf.Approximately((float)Math.Round(_BaseValue + modValue, 4), _BaseValue))
            {
                // Number form prints the raw value. Any other form treats the value as a fraction
                // and prints it times 100 with a percent sign, so 0.25 shows as 25%.
                if (m_statData.Form == StatForm.Number)
                {
                    return string.Format("{0}", _BaseValue);
                }
                else
                {
                    return string.Format("{0}%", _BaseValue * 100f);
                }
            }
            // 부가 옵션이 적용된 값이 더 높은 경우
            else if (modValue > 0)
            {
                if (m_statData.Form == StatForm.Number)
                {
                    // Example: base 100 with modifiers totalling 20 gives "100 (+20)" with the
                    // bonus in green. A negative total falls to the red branch, whose number
                    // already carries its minus sign.
                    return string.Format("{0} <color=#69FF0F>(+{1})</color>", _BaseValue, modValue);
                }
                else
                {
                    return string.Format("{0}% <color=#69FF0F>(+{1}%)</color>", _BaseValue * 100f, modValue * 100f);
                }
            }
            // 부가 옵션이 적용된 값이 더 낮은 경우
            else
            {
                if (m_statData.Form == StatForm.Number)
                {
                    return string.Format("{0} <color=#FF0000>({1})</color>", _BaseValue, modValue);
                }
                else
                {
                    return string.Format("{0}% <color=#FF0000>({1}%)</color>", _BaseValue * 100f, modValue * 100f);
                }
            }
        }
    }
}
