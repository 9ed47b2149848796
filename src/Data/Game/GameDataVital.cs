/*
 * Keeps the player's current health, barrier and mana between scenes; a health of 0 means no
 * vitals have been stored yet. Save copies the values from a live Vital, RemoveIngameData sets
 * them to zero, and IsDefault checks health alone.
 */
using UnityEngine;

namespace ObmeRix.Data.Game
{
    [System.Serializable]
    public class GameDataVital
    {
        public int CurrentHealth;
        public int CurrentBarrier;
        public int CurrentMana;


        public bool IsDefault()
        {
            if (CurrentHealth == 0)
            {
                return true;
            }
            return false;
        }

        public void RemoveIngameData()
        {
            // Zeroing health makes IsDefault return true again, and mana is set to 0 here although
            // CreateDefault starts it at 100.
            CurrentHealth = 0;
            CurrentBarrier = 0;
            CurrentMana = 0;

            LogInfo("게임 데이터의 플레이어 바이탈을 초기화합니다.");
        }

        /// <summary>
        /// A missing health or mana part is skipped, and negative values are stored as 0.
        /// CurrentBarrier is never written here.
        /// </summary>
        public void Save(Vital vital)
        {
            if (vital.health != null)
            {
                CurrentHealth = Mathf.Max(vital.health.Current, 0);
            }

            if (vital.mana != null)
            {
                CurrentMana = Mathf.Max(vital.mana.Current, 0);
            }

            LogInfo("게임 데이터의 플레이어 바이탈을 저장합니다. Health:{0}, Mana:{1}", CurrentHealth, CurrentMana);
        }

        void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }

        public static GameDataVital CreateDefault()
        {
            return new GameDataVital()
            {
                CurrentHealth = 0, // 시스템에서 최대체력값으로 수정됨  
                CurrentBarrier = 0,
                CurrentMana = 100,
            };
        }
    }
}
