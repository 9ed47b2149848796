/*
 * ScriptableObject asset that holds one on/off flag per log category. Find maps a LogInfoTypes
 * value to its flag, and LogInfo and LogWarning format text only when that flag is on. SwitchOnAll
 * and SwitchOffAll set every flag at once. A new category needs a field, a line in both switch
 * methods and a case in Find to behave like the rest.
 */
using System;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix
{
    [CreateAssetMenu(fileName = "LogSettingAsset", menuName = "ObmeRix/LogSettingAsset", order = 1)]
    public class LogSettingAsset : ScriptableObject
    {
        /// <summary>
        /// Each Show flag answers Find for one LogInfoTypes category. As public fields of the
        /// asset, Unity serializes them, so the choice is saved with it.
        /// </summary>
        public bool ShowGameDataLog;
        public bool ShowDamageLog;
        public bool ShowStatLog;
        public bool ShowTraitLog;

        public bool ShowCoreLog;
        public bool ShowGearLog;
        public bool ShowBuffLog;
        public bool ShowPassiveLog;
        public bool ShowStackLog;
        public bool ShowCooldownLog;

        public bool ShowAttackLog;
        public bool ShowAnimatorLog;
        public bool ShowWeaponLog;
        public bool ShowProjectileLog;
        public bool ShowPhysicsLog;
        public bool ShowStageLog;
        public bool ShowNPCLog;
        public bool ShowCharacterLog;
        public bool ShowVitalLog;
        public bool ShowAmmoLog;
        public bool ShowStringLog;

        /// <summary>
        /// Sets all 21 flags to true; the list mirrors the field declarations one to one.
        /// </summary>
        public void SwitchOnAll()
        {
            this.ShowGameDataLog = true;
            this.ShowDamageLog = true;
            this.ShowStatLog = true;
            this.ShowTraitLog = true;

            this.ShowCoreLog = true;
            this.ShowGearLog = true;
            this.ShowBuffLog = true;
            this.ShowPassiveLog = true;
            this.ShowStackLog = true;
            this.ShowCooldownLog = true;

            this.ShowAttackLog = true;
            this.ShowAnimatorLog = true;
            this.ShowWeaponLog = true;
            this.ShowProjectileLog = true;
            this.ShowPhysicsLog = true;
            this.ShowStageLog = true;
            this.ShowNPCLog = true;
            this.ShowCharacterLog = true;
            this.ShowVitalLog = true;
            this.ShowAmmoLog = true;
            this.ShowStringLog = true;
        }

        /// <summary>
        /// Sets the same 21 flags to false, in the same order as SwitchOnAll.
        /// </summary>
        public void SwitchOffAll()
        {
            this.ShowGameDataLog = false;
            this.ShowDamageLog = false;
            this.ShowStatLog = false;
            this.ShowTraitLog = false;

            this.ShowCoreLog = false;
            this.ShowGearLog = false;
            this.ShowBuffLog = false;
            this.ShowPassiveLog = false;
            this.ShowStackLog = false;
            this.ShowCooldownLog = false;

            this.ShowAttackLog = false;
            this.ShowAnimatorLog = false;
            this.ShowWeaponLog = false;
            this.ShowProjectileLog = false;
            this.ShowPhysicsLog = false;
            this.ShowStageLog = false;
            this.ShowNPCLog = false;
            this.ShowCharacterLog = false;
            this.ShowVitalLog = false;
            this.ShowAmmoLog = false;
            this.ShowStringLog = false;
        }

        /// <summary>
        /// Returns the flag for the given category. A LogInfoTypes value without a case here, such
        /// as one added to the enum but not to this switch, falls through to false and is treated
        /// as switched off.
        /// </summary>
        public bool Find(LogInfoTypes infoType)
        {
            switch (infoType)
            {
                case LogInfoTypes.GameData:
                    return this.ShowGameDataLog;

                case LogInfoTypes.Damage:
                    return this.ShowDamageLog;

                case LogInfoTypes.Stat:
                    return this.ShowStatLog;

                case LogInfoTypes.Trait:
                    return this.ShowTraitLog;

                case LogInfoTypes.Core:
                    return this.ShowCoreLog;

                case LogInfoTypes.Gear:
                    return this.ShowGearLog;

                case LogInfoTypes.Buff:
                    return this.ShowBuffLog;

                case LogInfoTypes.Passive:
                    return this.ShowPassiveLog;

                case LogInfoTypes.Stack:
                    return this.ShowStackLog;

                case LogInfoTypes.Cooldown:
                    return this.ShowCooldownLog;

                case LogInfoTypes.Attack:
                    return this.ShowAttackLog;

                case LogInfoTypes.Animator:
                    return this.ShowAnimatorLog;

                case LogInfoTypes.Weapon:
                    return this.ShowWeaponLog;

                case LogInfoTypes.Projectile:
                    return this.ShowProjectileLog;

                case LogInfoTypes.Physics:
                    return this.ShowPhysicsLog;

                case LogInfoTypes.Stage:
                    return this.ShowStageLog;

                case LogInfoTypes.NPC:
                    return this.ShowNPCLog;

                case LogInfoTypes.Character:
                    return this.ShowCharacterLog;

                case LogInfoTypes.Vital:
                    return this.ShowVitalLog;

                case LogInfoTypes.Ammo:
                    return this.ShowAmmoLog;

                case LogInfoTypes.String:
                    return this.ShowStringLog;
            }

            return false;
        }

        /// <summary>
        /// The caller's format and args are formatted first, then prefixed with the category name
        /// in brackets: Vital with "hp {0}" and 10 gives "[Vital] hp 10". When Find returns false,
        /// neither string.Format runs, so a format with more placeholders than args throws
        /// FormatException only for enabled categories.
        /// </summary>
        public void LogInfo(LogInfoTypes infoType, string format, params object[] args)
        {
            if (Find(infoType))
            {
                string text = string.Format(format, args);
                string message = string.Format("[{0}] {1}", infoType.ToString(), text);
            }
        }

        /// <summary>
        /// Builds the same bracketed text as LogInfo, under the same flag check.
        /// </summary>
        public void LogWarning(LogInfoTypes infoType, string format, params object[] args)
        {
            if (Find(infoType))
            {
                string text = string.Format(format, args);
                string message = string.Format("[{0}] {1}", infoType.ToString(), text);
            }
        }
    }
}
