/*
 * Tracks how far the current run has got through a stage and its battle as a set of flags, plus
 * the stage ID, battle type and the rewards picked for doors and the core showcase. Most phase
 * changes set their flags and then call GameApp.SaveGameData. The reward lists only grow, skipping
 * duplicates, until their reset methods clear them. RemoveIngameData clears the per-run state.
 */
using System;
using System.Collections.Generic;


namespace ObmeRix.Data.Game
{
    [Serializable]
    public class GameDataProgress
    {
        /// <summary>
        /// Not set or cleared by any method here, and RemoveIngameData leaves it as it is.
        /// </summary>
        public bool IsGameStart;
        public bool IsStageStart;
        public bool IsBattleReady;
        public bool IsBattleStart;
        public bool IsBattleEnd;
        public bool IsGetReward;
        public bool IsStageEnd;

        /// <summary>
        /// Kept as an int; only RemoveIngameData and CreateDefault write it here.
        /// </summary>
        public int BattleType;
        public int CurrentStageTID;
        /// <summary>
        /// DoorStageRewardTypes value stored as an int and converted back by GetDoorRewardType.
        /// </summary>
        public int PickedDoorRewardType;

        public List<int> PickedDoorReward = new List<int>();
        public List<int> PickedCoreForShowcase = new List<int>();
        /// <summary>
        /// Stores SID.ToInt() values, so membership checks compare those ints.
        /// </summary>
        public List<int> UsedObjectsSID = new List<int>();

        public void OnStartStage()
        {
            IsStageStart = true;
            IsStageEnd = false;

            // Saves after the flags change, so the saved data records the stage as started.
            GameApp.SaveGameData();
            LogInfo("게임데이터의 스테이지 진행상황을 설정합니다. -  스테이지 시작");
        }

        public void OnEndStage()
        {
            IsStageStart = false;
            IsStageEnd = true;

            GameApp.SaveGameData();
            LogInfo("게임데이터의 스테이지 진행상황을 설정합니다. -  스테이지 종료.");
        }

        public void OnReadyBattle()
        {
            // Each battle step sets exactly one of the three battle flags and clears the other
            // two.
            IsBattleReady = true;
            IsBattleStart = false;
            IsBattleEnd = false;

            GameApp.SaveGameData();
            LogInfo("게임데이터의 스테이지 진행상황을 설정합니다. -  전투 준비.");
        }

        public void OnStartBattle()
        {
            IsBattleReady = false;
            IsBattleStart = true;
            IsBattleEnd = false;

            GameApp.SaveGameData();
            LogInfo("게임데이터의 스테이지 진행상황을 설정합니다. -  전투 시작.");
        }

        /// <summary>
        /// Unlike the other phase changes it does not call GameApp.SaveGameData.
        /// </summary>
        public void OnEndBattle() // 모든 몬스터 처치
        {
            IsBattleReady = false;
            IsBattleStart = false;
            IsBattleEnd = true;

            LogInfo("게임데이터의 스테이지 진행상황을 설정합니다. -  전투 종료.");
        }

        public void OnGetReward()
        {
            IsGetReward = true;
            GameApp.SaveGameData();
            LogInfo("게임데이터의 스테이지 진행상황을 설정합니다. -  보상 획득.");
        }

        public void SetCurrentStageTID(int stageTID)
        {
            CurrentStageTID = stageTID;
            LogInfo("게임데이터의 현재 스테이지를 설정합니다.");
        }

        public DoorStageRewardTypes GetDoorRewardType()
        {
            return BitConvert.IntToEnum32<DoorStageRewardTypes>(PickedDoorRewardType);
        }

        public int[] GetDoorRewards()
        {
            // Logs each stored reward, then returns a new array, so editing the result does not
            // change the list.
            for (int i = 0; i < PickedDoorReward.Count; i++)
            {
                LogInfo("게임데이터의 문에 표시되는 보상을 설정합니다. Type: {0}, Reward: {1}", PickedDoorRewardType, PickedDoorReward[i].ToString());
            }

            return PickedDoorReward.ToArray();
        }

        public void SetDoorRewardType(DoorStageRewardTypes rewardType)
        {
            PickedDoorRewardType = BitConvert.Enum32ToInt(rewardType);
            LogInfo("게임데이터의 도어에 표시되는 보상 종류를 설정합니다. {0}", rewardType);
        }

        public void SetDoorRewards(int[] pickedReward)
        {
            // Appends without clearing and skips duplicates; with [3] stored, passing [3, 5, 5]
            // leaves [3, 5]. Call ResetDoorRewards first to replace the list.
            for (int i = 0; i < pickedReward.Length; i++)
            {
                if (PickedDoorReward.Contains(pickedReward[i]) == false)
                {
                    PickedDoorReward.Add(pickedReward[i]);
                    LogInfo("게임데이터의 도어에 표시되는 보상을 설정합니다. {0}", pickedReward[i]);
                }
            }
        }

        public void ResetDoorRewards()
        {
            // Sets the type back to 0 together with the list, so a stale type is not left next to
            // an empty list.
            PickedDoorRewardType = 0;
            PickedDoorReward.Clear();
            LogInfo("게임데이터의 도어에 표시되는 보상과 그 종류를 초기화합니다.");
        }

        public int[] GetCoresForShowcase()
        {
            for (int i = 0; i < PickedCoreForShowcase.Count; i++)
            {
                LogInfo("게임데이터의 선택된 코어 쇼케이스 보상을 반환합니다. {0}", PickedCoreForShowcase[i]);
            }

            return PickedCoreForShowcase.ToArray();
        }

        public void SetCoresForShowcase(int[] pickedReward, int setCount)
        {
            // At most setCount entries are considered. With 5 picks and a setCount of 3, only the
            // first three are checked, and fewer are added if any are already stored.
            int loopCount = UnityEngine.Mathf.Min(pickedReward.Length, setCount);
            for (int i = 0; i < loopCount; i++)
            {
                if (PickedCoreForShowcase.Contains(pickedReward[i]) == false)
                {
                    PickedCoreForShowcase.Add(pickedReward[i]);
                    LogInfo("게임데이터의 선택된 코어 쇼케이스 보상을 저장합니다. {0}", pickedReward[i]);
                }
            }
        }

        public void ResetCoresForShowcase()
        {
            PickedCoreForShowcase.Clear();
            LogInfo("게임데이터의 저장된 코어 쇼케이스 보상을 삭제합니다.");
        }


        // 사용완료한 스테이지 오브젝트를 기록한다(트리거camera event)

        public bool ContainsUsedObject(SID sid)
        {
            return UsedObjectsSID.Contains(sid.ToInt());
        }

        public void AddUsedObject(SID sid)
        {
            // Adding the same SID twice stores it once.
            if (ContainsUsedObject(sid) == false)
            {
                UsedObjectsSID.Add(sid.ToInt());
            }
        }

        public void ClearUsedObjects()
        {
            UsedObjectsSID.Clear();
            LogInfo("사용한 오브젝트를 초기화합니다.");
        }

        public void RemoveIngameData()
        {
            // Leaves IsGameStart, IsStageEnd and PickedDoorRewardType unchanged and does not save.
            IsStageStart = false;
            IsBattleReady = false;
            IsBattleStart = false;
			IsBattleEnd = false;
			IsGetReward = false;

            BattleType = 0;
            CurrentStageTID = 0;

            PickedCoreForShowcase.Clear();
            PickedDoorReward.Clear();
            UsedObjectsSID.Clear();
        }

        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }

        public static GameDataProgress CreateDefault()
        {
            return new GameDataProgress
            {
                IsStageStart = false,
                IsBattleReady = false,
                IsBattleStart = false,
                IsBattleEnd = false,

                BattleType = 0,
                CurrentStageTID = 0,

                PickedDoorRewardType = 0,

                PickedDoorReward = new List<int>(),
                PickedCoreForShowcase = new List<int>(),
                UsedObjectsSID = new List<int>(),
            };
        }
    }
}
