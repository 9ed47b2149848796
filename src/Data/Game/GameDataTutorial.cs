/*
 * Records which tutorials are done, keyed by the int TID of a TutorialNames value, and whether the
 * prologue is complete. Complete sends a new TID through the private Add, which saves the game and
 * sends TUTORIAL_COMPLETED. A TID already stored as false is flipped to true and saved, but no
 * event is sent. CompleteAll and CompleteAllPrologue write MyData directly, so they neither save,
 * log, send events nor set IsCompletePrologue.
 */
using System.Collections.Generic;


namespace ObmeRix.Data.Game
{
    [System.Serializable]
    public class GameDataTutorial
    {
        /// <summary>
        /// A stored false means the tutorial is known but not finished, and IsComplete reports the
        /// stored value as it is.
        /// </summary>
        public Dictionary<int, bool> MyData = new Dictionary<int, bool>();

        public bool IsCompletePrologue;

        /// <summary>
        /// Only a TID not already stored is added, and always as true. Reaching EnterHankRoom sets
        /// the prologue flag before the save, so the saved data includes it.
        /// </summary>
        void Add(int tid)
        {
            if (ContainsKey(tid) == false)
            {
                MyData.Add(tid, true);
                LogInfo("튜토리얼을 추가합니다. {0}({1})", LogString.ToLogString(BitConvert.IntToEnum32<TutorialNames>(tid)), tid);
                if (tid == BitConvert.Enum32ToInt<TutorialNames>(TutorialNames.EnterHankRoom))
                {
                    IsCompletePrologue = true;
                }

                GameApp.SaveGameData();

                GlobalEvent<TutorialNames>.Send(GlobalEventType.TUTORIAL_COMPLETED, BitConvert.IntToEnum32<TutorialNames>(tid));
            }
        }

        /// <summary>
        /// Does not call GameApp.SaveGameData, so the removal reaches the save only when something
        /// saves later.
        /// </summary>
        void Remove(int tid)
        {
            if (ContainsKey(tid) == true)
            {
                MyData.Remove(tid);
                LogInfo("튜토리얼을 삭제합니다. {0}({1})", LogString.ToLogString(BitConvert.IntToEnum32<TutorialNames>(tid)), tid);
            }
        }

        public void Remove(TutorialNames tutorialName)
        {
            var tid = BitConvert.Enum32ToInt<TutorialNames>(tutorialName);
            Remove(tid);
        }

        /// <summary>
        /// There are three cases: an absent TID goes through Add, a stored false is set to true and
        /// saved, and a stored true is left alone.
        /// </summary>
        void Complete(int tid)
        {
            if (ContainsKey(tid) == false)
            {
                Add(tid);
            }
            else if (MyData[tid] == false)
            {
                MyData[tid] = true;
                GameApp.SaveGameData();
                LogInfo("튜토리얼을 완료합니다. {0}({1})", LogString.ToLogString(BitConvert.IntToEnum32<TutorialNames>(tid)), tid);
            }
        }

        public void Complete(TutorialNames tutorialName)
        {
            var tid = BitConvert.Enum32ToInt<TutorialNames>(tutorialName);
            Complete(tid);
        }

        public void CompleteAll()
        {
            // Every enum value, None included, is stored as true; IsComplete still returns false
            // for None because of its guard.
            TutorialNames[] names = (TutorialNames[])System.Enum.GetValues(typeof(TutorialNames));
            foreach (var item in names)
            {
                int tid = BitConvert.Enum32ToInt<TutorialNames>(item);
                if (ContainsKey(tid) == false)
                {
                    MyData.Add(tid, true);
                    continue;
                }
                MyData[tid] = true;
            }
        }

        public void CompleteAllPrologue()
        {
            // A fixed list of fourteen prologue steps. EnterHankRoom is not among them, so
            // IsCompletePrologue keeps its value.
            List<TutorialNames> tutorialNames = new List<TutorialNames>()
            {
                TutorialNames.BreakVent,
                TutorialNames.HackLockedDoorInPrison,
                TutorialNames.MeetDoctorInPrison,
                TutorialNames.ShowManualDoubleJump,
                TutorialNames.ShowManualDash,
                TutorialNames.EquipEsperanzaSubWeapon,
                TutorialNames.FireEsperanzaSubWeapon,
                TutorialNames.UnlockEsperanzaMainWeapon,
                TutorialNames.EquipEsperanzaMainWeapon,
                TutorialNames.SpawnEsperanzaSoldier,
                TutorialNames.ElectraOffice,
                TutorialNames.ReportEscape,
                TutorialNames.KillAllSoldiersInEsperanza,
                TutorialNames.MeetElectra
            };

            foreach (var item in tutorialNames)
            {
                int tid = BitConvert.Enum32ToInt<TutorialNames>(item);
                if (ContainsKey(tid) == false)
                {
                    MyData.Add(tid, true);
                    continue;
                }
                MyData[tid] = true;
            }
        }

        public void Clear()
        {
            // Neither resets IsCompletePrologue nor saves.
            MyData.Clear();
            LogInfo("모든 튜토리얼을 초기화합니다.");
        }

        bool ContainsKey(int tid)
        {
            if ((MyData == null) || (MyData.Count == 0))
            {
                return false;
            }
            return MyData.ContainsKey(tid);
        }

        public bool IsComplete(TutorialNames tutorialName)
        {
            // None is always reported as not complete, whatever MyData holds.
            if (tutorialName != TutorialNames.None)
            {
                int tid = BitConvert.Enum32ToInt<TutorialNames>(tutorialName);
                if (ContainsKey(tid) == true)
                {
                    return MyData[tid];
                }
            }
            return false;
        }

        public static GameDataTutorial CreateDefault()
        {
            return new GameDataTutorial();
        }


        void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }
    }
}
