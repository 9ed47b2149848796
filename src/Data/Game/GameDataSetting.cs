/*
 * Holds the player's option values (volumes, language, mute flags and gameplay toggles) as plain
 * public fields on a [Serializable] class. The setters write a field, and the language and volume
 * setters also broadcast a GlobalEvent so other parts of the game can react. SetEasyMode also
 * keeps an EasyMode buff on the current player character in step with the flag. CreateDefault
 * builds a first-run instance from the device's system language, and ResetValues restores the
 * toggles and volumes.
 */
using System;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    [Serializable]
    public class GameDataSetting
    {
        /// <summary>
        /// Volumes are raw floats that no setter clamps; CreateDefault starts them at 0.7 and
        /// ResetValues sets them to 1.
        /// </summary>
        public float MasterVolume;
        public float MusicVolume;
        public float SfxVolume;
        /// <summary>
        /// Stored as an int rather than the enum; GetLanguage and SetGameLanguage convert through
        /// BitConvert.
        /// </summary>
        public int Language;

        public bool MuteMusic;
        public bool MuteSFX;

        public bool ShowFloatyText;
        public bool EasyMode;
        public bool Vibration;
        public bool CameraShake;

        public GameLanguages GetLanguage()
        {
            return BitConvert.IntToEnum32<GameLanguages>(Language);
        }

        /// <summary>
        /// Cycles Korean, English, ChineseSimplified, ChineseTraditional, Japanese, Russian, German
        /// and back to Korean, going through SetGameLanguage so the change event fires. A stored
        /// value outside these seven matches no branch, and nothing changes.
        /// </summary>
        public void NextLanguage()
        {
            GameLanguages lang = GetLanguage();
            if (lang == GameLanguages.Korean)
            {
                SetGameLanguage(GameLanguages.English);
                return;
            }

            if (lang == GameLanguages.English)
            {
                SetGameLanguage(GameLanguages.ChineseSimplified);
                return;
            }

            if (lang == GameLanguages.ChineseSimplified)
            {
                SetGameLanguage(GameLanguages.ChineseTraditional);
                return;
            }

            if (lang == GameLanguages.ChineseTraditional)
            {
                SetGameLanguage(GameLanguages.Japanese);
                return;
            }

            if (lang == GameLanguages.Japanese)
            {
                SetGameLanguage(GameLanguages.Russian);
                return;
            }

            if (lang == GameLanguages.Russian)
            {
                SetGameLanguage(GameLanguages.German);
                return;
            }

            if (lang == GameLanguages.German)
            {
                SetGameLanguage(GameLanguages.Korean);
                return;
            }
        }

        public void SetVibration(bool value)
        {
            Vibration = value;
        }

        public void SetCameraShake(bool value)
        {
            CameraShake = value;
        }

        public void SetShowFloatyText(bool value)
        {
            ShowFloatyText = value;
        }

        /// <summary>
        /// The flag is stored first, so the setting sticks even when no player character exists;
        /// the buff is only synced when one does.
        /// </summary>
        public void SetEasyMode(bool value)
        {
            EasyMode = value;

            if (CharacterManager.playerCharacter == null)
            {
                return;
            }

            const BuffNames buffName = BuffNames.EasyMode;
            // Checking ContainsKey before Add and Remove makes repeated calls harmless: turning
            // easy mode on twice adds the buff once, and turning it off when the buff is absent
            // does nothing.
            if (EasyMode)
            {
                if (CharacterManager.playerCharacter.buffSystem.ContainsKey(buffName) == false)
                {
                    CharacterManager.playerCharacter.buffSystem.Add(buffName);
                }
                return;
            }

            if (CharacterManager.playerCharacter.buffSystem.ContainsKey(buffName))
            {
                CharacterManager.playerCharacter.buffSystem.Remove(buffName);
            }
        }

        /// <summary>
        /// Unlike the volume setters, this sends OPTION_CHANGE_LANGUAGE even when the language is
        /// unchanged.
        /// </summary>
        public void SetGameLanguage(GameLanguages language)
        {
            Language = BitConvert.Enum32ToInt(language);
            GlobalEvent.Send(GlobalEventType.OPTION_CHANGE_LANGUAGE);
        }

        public void SetMasterVolume(float volume)
        {
            // Uses exact float equality, so setting 0.7 when the value is already 0.7 sends no
            // event, while any differing value is stored and broadcast.
            if (MasterVolume != volume)
            {
                MasterVolume = volume;
                GlobalEvent<float>.Send(GlobalEventType.MASTER_VOLUME_CHANGED, volume);
            }
        }

        public void SetMusicVolume(float volume)
        {
            if (MusicVolume != volume)
            {
                MusicVolume = volume;
                GlobalEvent<float>.Send(GlobalEventType.MUSIC_VOLUME_CHANGED, volume);
            }
        }

        public void SetSFXVolume(float volume)
        {
            if (SfxVolume != volume)
            {
                SfxVolume = volume;
                GlobalEvent<float>.Send(GlobalEventType.SFX_VOLUME_CHANGED, volume);
            }
        }

        /// <summary>
        /// Turns vibration, camera shake and floaty text on, turns easy mode off and sets each
        /// volume to 1, leaving language and mute flags alone. A volume event is sent only for a
        /// volume that was not already approximately 1. EasyMode is cleared here without touching
        /// the player's buff.
        /// </summary>
        public void ResetValues()
        {
            bool changed = false;
            if (Vibration == false)
            {
                Vibration = true;
                changed = true;
            }

            if (CameraShake == false)
            {
                CameraShake = true;
                changed = true;
            }

            if (ShowFloatyText == false)
            {
                ShowFloatyText = true;
                changed = true;
            }

            if (EasyMode)
            {
                EasyMode = false;
                changed = true;
            }

            // Mathf.Approximately treats values within a tiny epsilon of 1 as already reset, so
            // those are neither rewritten nor announced.
            if (Mathf.Approximately(MasterVolume, 1) == false)
            {
                MasterVolume = 1;
                GlobalEvent<float>.Send(GlobalEventType.MASTER_VOLUME_CHANGED, MasterVolume);
                changed = true;
            }

            if (Mathf.Approximately(MusicVolume, 1) == false)
            {
                MusicVolume = 1;
                GlobalEvent<float>.Send(GlobalEventType.MUSIC_VOLUME_CHANGED, MusicVolume);
                changed = true;
            }

            if (Mathf.Approximately(SfxVolume, 1) == false)
            {
                SfxVolume = 1;
                GlobalEvent<float>.Send(GlobalEventType.SFX_VOLUME_CHANGED, SfxVolume);
                changed = true;
            }
        }

        /// <summary>
        /// Any system language not listed, for example French, falls through the switch and keeps
        /// the English default.
        /// </summary>
        public static GameDataSetting CreateDefault()
        {
            var systemLanguage = Application.systemLanguage;
            GameLanguages language = GameLanguages.English;
            switch (systemLanguage)
            {
                case SystemLanguage.Korean:
                    language = GameLanguages.Korean;
                    break;
                case SystemLanguage.English:
                    language = GameLanguages.English;
                    break;
                case SystemLanguage.ChineseSimplified:
                    language = GameLanguages.ChineseSimplified;
                    break;
                case SystemLanguage.ChineseTraditional:
                    language = GameLanguages.ChineseTraditional;
                    break;
                case SystemLanguage.Japanese:
                    language = GameLanguages.Japanese;
                    break;
                case SystemLanguage.Russian:
                    language = GameLanguages.Russian;
                    break;
                case SystemLanguage.German:
                    language = GameLanguages.German;
                    break;
            }

            int enum32 = BitConvert.Enum32ToInt(language);
            return new GameDataSetting
            {
                Language = enum32,

                MasterVolume = 0.7f,
                MusicVolume = 0.7f,
                SfxVolume = 0.7f,

                MuteMusic = false,
                MuteSFX = false,

                ShowFloatyText = true,
                EasyMode = false,
                Vibration = true,
                CameraShake = true,
            };
        }
    }
}
