/*
 * Shows either the title or the value of one player stat, picked by StatName. Titles come from
 * fixed string keys for the listed stats and from the generic stat-name lookup for all others.
 * Values are read live from the player character. Damage stats run a DamageInfo pass for the
 * weapon's first hitmark, critical stats are split into the character's base and the extra from
 * other sources, and the rest are formatted by the stat's form. Where there is an extra, the text
 * shows the total followed by base and extra in parentheses.
 */
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI
{
    public class UCStatText : UCBaseText
    {
        public enum Types
        {
            None,
            Title,
            Value,
        }

        public Types Type;

        public StatNames StatName;
        public string StatNameString;

        public override void RefreshText()
        {
            // Type None matches no case and leaves the text unchanged.
            switch (Type)
            {
                case Types.Title:
                    SetText(FindTitleString());
                    break;

                case Types.Value:
                    SetText(FindValueString());
                    break;
            }
        }

        /// <summary>
        /// These stats use their own string keys. Every other stat falls back to
        /// StringGetter.GetStatName.
        /// </summary>
        private string FindTitleString()
        {
            switch (StatName)
            {
                case StatNames.AttackDamage:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_NormalAttackDamage");
                case StatNames.SkillDamage:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_SkillAttackDamage");
                case StatNames.SubWeaponDamage:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_SubweaponAttackDamage");
                case StatNames.SkillManaConsumption:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_SkillManaCost");
                case StatNames.SubWeaponManaConsumption:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_SubweaponManaCost");
                case StatNames.CriticalTotalChance:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_CriticalRate");
                case StatNames.CriticalTotalDamage:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_CriticalDamage");
                case StatNames.CriticalAttackChance:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_NormalAttackCriticalRate");
                case StatNames.CriticalSkillChance:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_SkillAttackCriticalRate");
                case StatNames.CriticalSubWeaponChance:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_SubWeaponAttackCriticalRate");
                case StatNames.AdditionalDashCount:
                    return JsonDataManager.FindStringClone("Stat_Name_In_Pause_DashCount");

                default:
                    return StringGetter.GetStatName(StatName);
            }
        }

        private string FindValueString()
        {
            switch (StatName)
            {
                case StatNames.AttackDamage:
                    HitmarkNames attackHitmark = FindAttackHitmark();
                    return CalculateDamage(attackHitmark);

                case StatNames.SkillDamage:
                    HitmarkNames skillHitmark = FindSkillHitmark();
                    return CalculateDamage(skillHitmark);

                case StatNames.SubWeaponDamage:
                    HitmarkNames subWeaponHitmark = FindSubWeaponHitmark();
                    return CalculateDamage(subWeaponHitmark);

                case StatNames.AdditionalDashCount:
                    float addDashCount = FindPlayerStatValue(StatName);

                    // The count shown is 1 plus the stat, with the parts in parentheses. A stat of
                    // 2 gives 3 followed by (1+2), and a stat of 0 or below shows just 1.
                    if (addDashCount > 0.0f)
                    {
                        return ($"{(addDashCount + 1.0f).ToSelectString(1.0f)} (1+{addDashCount.ToSelectString(0.0f)})");
                    }
                    else
                    {
                        return ("1");
                    }

                case StatNames.CriticalAttackChance:
                case StatNames.CriticalSkillChance:
                case StatNames.CriticalSubWeaponChance:
                    return CalculateCriticalChance(StatName);

                case StatNames.CriticalTotalDamage:
                    return CalculateCriticalDamage(StatName);

                default:
                    StatData statData = JsonDataManager.FindStatDataClone(StatName);
                    // Number-form stats are formatted as they are, against the stat's default
                    // value. For other forms, the value and the default are both turned into whole
                    // percents before formatting, so 0.257 becomes 26, and a % sign is appended.
                    if (statData.Form == StatForm.Number)
                    {
                        var number = FindPlayerStatValue(StatName);
                        return ($"{number.ToSelectString(statData.DefaultValue)}");
                    }
                    else
                    {
                        int percent = Mathf.RoundToInt(FindPlayerStatValue(StatName) * 100.0f);
                        int defaultPercent = Mathf.RoundToInt(statData.DefaultValue * 100.0f);
                        return ($"{percent.ToSelectString(defaultPercent)}%");
                    }
            }
        }

        /// <summary>
        /// Returns 0 when there is no player character or stat system, so the value texts are built
        /// from zero instead of failing.
        /// </summary>
        private float FindPlayerStatValue(StatNames statName)
        {
            if (CharacterManager.playerCharacter != null &&
                CharacterManager.playerCharacter.statSystem != null)
            {
                return CharacterManager.playerCharacter.statSystem.FindValue(statName);
            }
            return 0.0f;
        }

        /// <summary>
        /// Each of the three hitmark finders takes the first entry of its list on the current
        /// weapon entity. Each returns None when the player, the weapon system or the entity is
        /// missing.
        /// </summary>
        private HitmarkNames FindAttackHitmark()
        {
            if (CharacterManager.playerCharacter != null &&
                CharacterManager.playerCharacter.weaponSystem != null &&
                CharacterManager.playerCharacter.weaponSystem.WeaponEntity != null)
            {
                return CharacterManager.playerCharacter.weaponSystem.WeaponEntity.Attacks[0];
            }
            return HitmarkNames.None;
        }

        private HitmarkNames FindSkillHitmark()
        {
            if (CharacterManager.playerCharacter != null &&
                CharacterManager.playerCharacter.weaponSystem != null &&
                CharacterManager.playerCharacter.weaponSystem.WeaponEntity != null)
            {
                return CharacterManager.playerCharacter.weaponSystem.WeaponEntity.Skill[0];
            }
            return HitmarkNames.None;
        }

        private HitmarkNames FindSubWeaponHitmark()
        {
            if (CharacterManager.playerCharacter != null &&
                CharacterManager.playerCharacter.weaponSystem != null &&
                CharacterManager.playerCharacter.weaponSystem.WeaponEntity != null)
            {
                return CharacterManager.playerCharacter.weaponSystem.WeaponEntity.SubWeapon[0];
            }
            return HitmarkNames.None;
        }

        /// <summary>
        /// A None hitmark shows 0 without building a DamageInfo.
        /// </summary>
        private string CalculateDamage(HitmarkNames hitmarkName)
        {
            if (hitmarkName == HitmarkNames.None)
            {
                return "0";
            }
            else
            {
                var damage = new DamageInfo();
                damage.SetAttacker(CharacterManager.playerCharacter);
                damage.SetHitmark(hitmarkName);
                damage.LoadDefaultDamage();
                // The base is read right after LoadDefaultDamage, before the additional-damage
                // steps, and the extra is the final result minus that base. With a base of 40 and
                // a result of 52 the extra is 12, so the text reads 52 then (40+12). An extra of 0
                // or less shows only the base.
                var noBonusDamageValue = damage.defaultDamageValue;

                damage.LoadAdditionalDamageValue();
                damage.CalculateResultDamageToText();
                var additionalDamageValue = damage.resultDamageValue - noBonusDamageValue;

                if (additionalDamageValue > 0)
                {
                    var totalDamageString = noBonusDamageValue + additionalDamageValue;
                    return ($"{totalDamageString.ToSelectString(noBonusDamageValue)}({noBonusDamageValue}+{additionalDamageValue.ToSelectString(0)})");
                }
                else
                {
                    return (noBonusDamageValue.ToString());
                }
            }
        }

        private string CalculateCriticalChance(StatNames statName)
        {
            // The base is the character's own critical rate, taken from character data for the
            // current character id. It stays 0 when no data is found.
            var characterData = JsonDataManager.FindCharacterDataClone(GameApp.data.character.CurrentCharacterTID);
            float characterCritical = 0.0f;
            if (characterData != null)
            {
                characterCritical += characterData.CriticalRate;
            }

            // The extra is the total critical chance stat minus the base, plus the stat specific
            // to this attack kind. With a base of 0.25, a total of 0.5 and a specific value of
            // 0.25, the extra is 0.5. After scaling by 100, the text reads 75 then (25+50)%.
            float additionalCritical = this.FindPlayerStatValue(StatNames.CriticalTotalChance) - characterCritical;
            additionalCritical += this.FindPlayerStatValue(statName);

            characterCritical *= 100.0f;
            additionalCritical *= 100.0f;

            if (additionalCritical > 0)
            {
                var valueString = characterCritical + additionalCritical;
                return ($"{valueString.ToSelectString(characterCritical)}({characterCritical}+{additionalCritical.ToSelectString(0)})%");
            }
            else
            {
                // With no positive extra, only the base percent is shown.
                return ($"{characterCritical}%");
            }
        }

        private string CalculateCriticalDamage(StatNames statName)
        {
            // Critical damage is shown as 100 percent plus the character's value plus any extra.
            float defaultCritical = 100.0f;
            float characterCritical = 0.0f;

            float additionalCritical = this.FindPlayerStatValue(statName);
            var characterData = JsonDataManager.FindCharacterDataClone(GameApp.data.character.CurrentCharacterTID);

            if (characterData != null)
            {
                characterCritical = characterData.CriticalDamage;
                // The character's CriticalDamage is subtracted from the stat value to get the
                // extra. With no character data, the whole stat counts as extra.
                additionalCritical -= characterData.CriticalDamage;
            }

            characterCritical *= 100.0f;
            additionalCritical *= 100.0f;

            // For a character value of 0.5 and a stat of 0.75, the parts become 50 and 25 and the
            // total is 175, which reads as 175 then (150+25)%. An extra of 0 or less shows only
            // 150%.
            float totalValue = defaultCritical + characterCritical + additionalCritical;

            if (additionalCritical > 0)
            {
                return ($"{totalValue.ToSelectString(characterCritical + defaultCritical)}({(characterCritical + defaultCritical).ToString()}+{additionalCritical.ToSelectString(0)})%");
            }
            else
            {
                return ($"{(characterCritical + defaultCritical).ToString()}%");
            }
        }
    }
}
