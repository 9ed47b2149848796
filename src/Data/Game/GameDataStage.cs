/*
 * Tracks a run's stage progress as serializable ints and two TID lists. The ints are the current,
 * previous and next stage, the chapter, the risk level, the difficulty, the door-stage reward and
 * the per-chapter counters. The Move methods look up the current StageAsset through AssetManager,
 * choose a target, then shift CurrentStageTID into PrevStageTID before overwriting it.
 * RegisterEnterStage and RegisterClearStage record whatever stage is current. EnteredStage then
 * decides which door stages can still be drawn and whether enough were entered. Several checks
 * read GameApp.data.stage instead of this, so they assume this object is that instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    [Serializable]
    public class GameDataStage
    {
        /// <summary>
        /// Threshold for CheckClearedAllDoorStage: the current stage's door stages count as done
        /// once at least three of them are in EnteredStage, however long the list is.
        /// </summary>
        private const int NUMBER_OF_DOOR_STAGE_MUST_CLEARED = 3;

        public int CurrentChapter;
        /// <summary>
        /// The register methods and MoveNextStage treat a TID of 0 as no stage set.
        /// </summary>
        public int CurrentStageTID;
        public int PrevStageTID;
        /// <summary>
        /// Holds the stage to continue to after a detour (Aircraft, MeetingPlace, a door stage or a
        /// custom stage); MoveNextStage falls back to it when the current asset offers no port
        /// stage.
        /// </summary>
        public int NextStageTID;

        // 잠깐 들려야하는 IngameShop의 StageTID
        public int NextIngameShopTID;

        /// <summary>
        /// Zero is the reset state checked by CheckRiskLevelMin; RiskLevelUp moves it into 1 up to
        /// the DEFAULT_STAGE_RISK_LEVEL_MAX game constant.
        /// </summary>
        public int RiskLevel;
        public float ElapsedTime;

        public int DoorStageRewardType;
        public int DoorStageRewardTID;

        // 해당 챕터에서 충족시킨 핵심 스테이지 수
        public int ChapterCoreStageCount;

        // 해당 챕터에서 입장한 스테이지 수
        public int ChapterEnterdStageCount;

        public int Difficulty;
        public int MaxDifficulty;
        /// <summary>
        /// Both lists act as sets: the register methods add a TID only when it is absent, so a
        /// revisited stage is recorded once.
        /// </summary>
        public List<int> EnteredStage = new List<int>();
        public List<int> ClearedStage = new List<int>();

        public StageNames CurrentStageName
        {
            get { return BitConvert.IntToEnum32<StageNames>(CurrentStageTID); }
        }

        public StageNames PrevStageName
        {
            get { return BitConvert.IntToEnum32<StageNames>(PrevStageTID); }
        }

        public StageNames NextStageName
        {
            get { return BitConvert.IntToEnum32<StageNames>(NextStageTID); }
        }

        #region EnterStage

        /// <summary>
        /// Records CurrentStageTID, so call it after the move has updated that field.
        /// </summary>
        public void RegisterEnterStage()
        {
            if (CurrentStageTID != 0 && EnteredStage.Contains(CurrentStageTID) == false)
            {
                EnteredStage.Add(CurrentStageTID);
                LogInfo("입장 스테이지 추가 : {0}", CurrentStageName);
            }
        }
        #endregion // EnterStage

        #region ClearStage

        public void RegisterClearStage()
        {
            if (CurrentStageTID != 0 && ClearedStage.Contains(CurrentStageTID) == false)
            {
                ClearedStage.Add(CurrentStageTID);
                LogInfo("클리어 스테이지 추가 : {0}", CurrentStageName);
            }
        }
        #endregion // ClearStage

        #region Chapter

        /// <summary>
        /// Only a real change of chapter resets the entered and core counters and the door reward;
        /// repeating the same chapter keeps them.
        /// </summary>
        public void SetChapter(ChapterNames chapter)
        {
            int tid = BitConvert.Enum32ToInt(chapter);
            if (CurrentChapter != tid)
            {
                CurrentChapter = tid;
                ResetChapterStageCount();
                ResetChapterCoreStageCount();
                ResetRewards();

                LogInfo("챕터 설정 : {0}", CurrentStageName);
            }
        }
        #endregion // Chapter

        #region Stage

        /// <summary>
        /// Goes back to the stage named by the current asset's PrevStageName, not to PrevStageTID,
        /// and the stage being left becomes PrevStageTID. A missing asset or an unset previous
        /// stage returns false with no fields changed.
        /// </summary>
        public bool MovePrevStage()
        {
            StageAsset stageAsset = AssetManager.GetStageAsset(CurrentStageTID);
            if (stageAsset != null)
            {
                if (stageAsset.Data.PrevStageName != StageNames.None)
                {
                    LogInfo("이전 스테이지로 이동: {0}->{1}",
                        CurrentStageName.ToLogString(), stageAsset.Data.PrevStageName.ToLogString());

                    PrevStageTID = CurrentStageTID;
                    CurrentStageTID = BitConvert.Enum32ToInt(stageAsset.Data.PrevStageName);
                    return true;
                }

                Log.Error("PlayerStage::PrevStage() prev stage is not setting.");
            }
            else
            {
                Log.Error("PlayerStage::NextStage() stage asset is null.");
            }
            return false;
        }

        /// <summary>
        /// Fails without changing fields if the current or designated stage asset is missing. When
        /// the asset yields a port stage, an aircraft detour is tried first, then a meeting-place
        /// detour, and otherwise it moves straight to the port stage. The meeting-place detour
        /// needs enough door stages entered and the asset's consent. For either detour the port
        /// stage is parked in NextStageTID; for example, from A with port B and the aircraft check
        /// true, it sets Prev = A, Current = Aircraft and Next = B.
        /// </summary>
        public bool MoveNextStage()
        {
            StageAsset currentStageAsset = AssetManager.GetStageAsset(CurrentStageTID);
            if (currentStageAsset == null)
            {
                Log.Error("PlayerStage::NextStage() failed to move next stage. stage asset is null.");
                return false;
            }

            if (AssetManager.GetDesignatedStageAsset() == null)
            {
                Log.Error("PlayerStage::NextStage() failed to move next stage. designated stage asset is null.");
                return false;
            }

            // PickPortStage is called once here and reused, so both detours and the direct move
            // agree on one target.
            StageNames stageName = currentStageAsset.Data.PickPortStage();
            if (stageName != StageNames.None)
            {
                // 비행선으로 이동 조건
                if (currentStageAsset.CheckStagesToAirCraft())
                {
                    LogInfo("비행선으로 이동: {0}->{1}, 다음 스테이지: {2}",
                        CurrentStageName.ToLogString(), StageNames.Aircraft.ToLogString(), stageName.ToLogString());

                    PrevStageTID = CurrentStageTID;
                    CurrentStageTID = BitConvert.Enum32ToInt(StageNames.Aircraft);
                    NextStageTID = BitConvert.Enum32ToInt(stageName);
                    return true;
                }

                // 접견지로 이동 조건
                if (GameApp.data.stage.CheckClearedAllDoorStage())
                {
                    if (currentStageAsset.CheckStageToMeetingPlace())
                    {
                        LogInfo("접견지로 이동: {0}->{1}, 다음 스테이지: {2}",
                            CurrentStageName.ToLogString(), StageNames.MeetingPlace.ToLogString(), stageName.ToLogString());

                        PrevStageTID = CurrentStageTID;
                        CurrentStageTID = BitConvert.Enum32ToInt(StageNames.MeetingPlace);
                        NextStageTID = BitConvert.Enum32ToInt(stageName);
                        return true;
                    }
                }

                // 일반적인 루틴
                LogInfo("다음 스테이지로 이동: {0}->{1}",
                    CurrentStageName.ToLogString(), stageName.ToLogString());

                PrevStageTID = CurrentStageTID;
                CurrentStageTID = BitConvert.Enum32ToInt(stageName);
                return true;
            }
            else
            {
                // With no port stage the stored NextStageTID becomes current; the field is left as
                // it was afterwards.
                if (NextStageTID != 0)
                {
                    LogInfo("다음 스테이지로 이동: {0}->{1}",
                        CurrentStageName.ToLogString(), CurrentStageName.ToLogString());

                    PrevStageTID = CurrentStageTID;
                    CurrentStageTID = NextStageTID;
                    return true;
                }
            }

            Log.Error("PlayerStage::NextStage() failed to move next stage.");
            return false;
        }

        /// <summary>
        /// Jumps to any stage by TID. PrevStageTID comes from the target asset's PrevStageName, not
        /// from the stage being left. NextStageTID is re-picked from the target's port stages
        /// except for HonkCar and SophiaLaboratory, which keep the existing NextStageTID. An
        /// unknown TID returns false with no fields changed.
        /// </summary>
        public bool MoveCustomStage(int newStageTID)
        {
            StageNames stageName = BitConvert.IntToEnum32<StageNames>(newStageTID);
            StageAsset stageAsset = AssetManager.GetStageAsset(newStageTID);
            if (stageAsset != null)
            {
                LogInfo("지정된 스테이지로 이동: {0}->{1}, 다음 스테이지 설정: {2}",
                    CurrentStageName.ToLogString(), stageName.ToLogString(), NextStageName.ToLogString());

                PrevStageTID = BitConvert.Enum32ToInt(stageAsset.Data.PrevStageName);
                CurrentStageTID = newStageTID;
                if (stageName != StageNames.HonkCar &&
                    stageName != StageNames.SophiaLaboratory)
                {
                    NextStageTID = BitConvert.Enum32ToInt(stageAsset.Data.PickPortStage());
                }
                return true;
            }

            Log.Error("PlayerStage::CustomStage() failed to set custom stage. asset is null. tid: {0}", newStageTID);
            return false;
        }

        /// <summary>
        /// Moves to a randomly drawn door stage of the current asset that has not been entered yet.
        /// NextStageTID gets the current asset's port stage so the run can continue after the door
        /// stage, and PrevStageTID takes the current asset's PrevStageName. Once both assets exist
        /// it returns true whatever PickDoorStage yields.
        /// </summary>
        public bool MoveDoorStage()
        {
            StageAsset currentStageAsset = AssetManager.GetStageAsset(CurrentStageTID);
            if (currentStageAsset == null)
            {
                Log.Error("PlayerStage::BonusStage() failed to move bonus stage. stage asset is null.");
                return false;
            }

            if (AssetManager.GetDesignatedStageAsset() == null)
            {
                Log.Error("PlayerStage::BonusStage() failed to move bonus stage. designated stage asset is null.");
                return false;
            }

            var nextStageTID = PickDoorStage(currentStageAsset.Data.DoorStageNames);

            LogInfo("도어 스테이지로 이동 {0} -> {1}",
                CurrentStageName.ToLogString(), BitConvert.IntToEnum32<StageNames>(nextStageTID).ToLogString());

            PrevStageTID = BitConvert.Enum32ToInt(currentStageAsset.Data.PrevStageName);
            CurrentStageTID = nextStageTID;
            NextStageTID = BitConvert.Enum32ToInt(currentStageAsset.Data.PickPortStage());
            return true;
        }

        /// <summary>
        /// 실행하기 전에 Bonus Stage가 1개 이상인지 체크할 것
        /// </summary>
        private int PickDoorStage(StageNames[] bonusStages)
        {
            // Builds a deck of unique door-stage TIDs not yet in EnteredStage, shuffles it and
            // draws one; for example, doors A, B, A, C with B entered give a deck of A and C. A
            // null array returns 0.
            if (bonusStages != null)
            {
                Deck<int> deck = new Deck<int>();
                for (int i = 0; i < bonusStages.Length; i++)
                {
                    int tid = BitConvert.Enum32ToInt(bonusStages[i]);
                    if (EnteredStage.Contains(tid) == false && deck.Contains(tid) == false)
                    {
                        deck.Add(tid);
                    }
                }

                deck.Shuffle();
                return deck.Pick();
            }

            return 0;
        }
        #endregion // Stage

        /// <summary>
        /// Resets only the current and previous stage and the risk level; NextStageTID, both lists,
        /// the counters and the difficulty are kept.
        /// </summary>
        public void Clear()
        {
            CurrentStageTID = BitConvert.Enum32ToInt(StageNames.None);
            PrevStageTID = BitConvert.Enum32ToInt(StageNames.None);
            RiskLevel = 0;
        }

        public void ActiveDev()
        {
        }

        public void DeactiveDev()
        {
        }

        #region DoorStage

        /// <summary>
        /// Counts the current asset's door stages that appear in EnteredStage, so entering one is
        /// enough and clearing is not checked. A missing asset or an empty door list is treated as
        /// all done and returns true. For example, doors A, B, C, D with A, C and D entered gives
        /// 3, which meets the threshold; only A and B entered gives 2, a warning and false.
        /// </summary>
        public bool CheckClearedAllDoorStage()
        {
            StageAsset stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
            if (stageAsset == null)
            {
                Log.Error("모든 도어스테이지를 클리어했다고 간주합니다. 스테이지 에셋을 찾을 수 없습니다. {0}",
                    GameApp.data.stage.CurrentStageName.ToLogString());
                return true;
            }

            if (stageAsset.Data.DoorStageNames == null || stageAsset.Data.DoorStageNames.Length == 0)
            {
                Log.Error("모든 도어스테이지를 클리어했다고 간주합니다. 도어 스테이지가 설정되어있지 않습니다. {0}",
                    GameApp.data.stage.CurrentStageName.ToLogString());
                return true;
            }

            int numberOfCleared = 0;
            for (int i = 0; i < stageAsset.Data.DoorStageNames.Length; i++)
            {
                int designatedDoorStageTID = BitConvert.Enum32ToInt(stageAsset.Data.DoorStageNames[i]);
                if (EnteredStage.Contains(designatedDoorStageTID))
                {
                    LogInfo("스테이지에 진입했습니다. {0}", stageAsset.Data.DoorStageNames[i].ToLogString());
                    numberOfCleared++;
                }
            }

            if (numberOfCleared >= NUMBER_OF_DOOR_STAGE_MUST_CLEARED)
            {
                LogInfo("진입한 스테이지 수가 반드시 클리어해야하는 스테이지 수를 충족합니다. {0}, {1}/{2}.",
                    GameApp.data.stage.CurrentStageName.ToLogString(), numberOfCleared.ToSelectString(), NUMBER_OF_DOOR_STAGE_MUST_CLEARED);
                return true;
            }

            else
            {
                LogWarning("진입한 스테이지 수가 반드시 클리어해야하는 스테이지 수를 충족하지 않습니다. {0}, {1}/{2}.",
                    GameApp.data.stage.CurrentStageName.ToLogString(), numberOfCleared.ToErrorString(), NUMBER_OF_DOOR_STAGE_MUST_CLEARED);
                return false;
            }
        }

        public bool CheckClearedStage(StageNames stageName)
        {
            int stageTID = BitConvert.Enum32ToInt(stageName);
            return ClearedStage.Contains(stageTID);
        }

        public bool CheckClearedStage(int stageTID)
        {
            return ClearedStage.Contains(stageTID);
        }

        /// <summary>
        /// Same count as CheckClearedAllDoorStage without logging, but missing data gives 0 instead
        /// of true.
        /// </summary>
        public int GetNumberOfClearedAllDoorStage()
        {
            StageAsset stageAsset = AssetManager.GetStageAsset(GameApp.data.stage.CurrentStageTID);
            if (stageAsset == null || stageAsset.Data.DoorStageNames == null || stageAsset.Data.DoorStageNames.Length == 0)
            {
                return 0;
            }

            int numberOfCleared = 0;
            for (int i = 0; i < stageAsset.Data.DoorStageNames.Length; i++)
            {
                int designatedDoorStageTID = BitConvert.Enum32ToInt(stageAsset.Data.DoorStageNames[i]);
                if (EnteredStage.Contains(designatedDoorStageTID))
                {
                    numberOfCleared++;
                }
            }

            return numberOfCleared;
        }
        #endregion // DoorStage

        #region RiskLevel

        public bool CheckRiskLevelMin()
        {
            return RiskLevel == 0;
        }

        public bool CheckRiskLevelMax()
        {
            // Uses >= so a level above the configured maximum also counts as maximum.
            return RiskLevel >= JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX);
        }

        public float GetRiskLevelRate()
        {
            // Maps levels 1 to max onto 0 to 1; with max 5, level 1 gives 0, level 3 gives 0.5 and
            // level 5 gives 1. Level 0 gives a negative ratio that is clamped to 0.
            return Mathf.Clamp01((RiskLevel - 1) / (JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX) - 1f));
        }

        public void ResetRiskLevel()
        {
            RiskLevel = 0;
        }

        /// <summary>
        /// From 0 the clamp lands the first step on 1; at max nothing changes and no event is sent.
        /// ElapsedTime is zeroed whether or not the level rose.
        /// </summary>
        public void RiskLevelUp()
        {
            if (CheckRiskLevelMax() == false)
            {
                // 반드시 DefaultStageRiskLevelMax보다 작아야한다.
                int maxRiskLevel = (int)JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX);
                int nextRiskLevel = Mathf.Clamp(this.RiskLevel + 1, 1, maxRiskLevel);
                LogInfo("위험 수준 증가 {0} -> {1}", CurrentStageName.ToLogString(), RiskLevel, nextRiskLevel);
                RiskLevel = nextRiskLevel;

                GlobalEvent.Send(GlobalEventType.RISK_LEVEL_CHANGED);
            }

            ElapsedTime = 0.0f;
        }

        /// <summary>
        /// Lowers by amount but never below 1; for example, level 4 with amount 5 clamps to 1. At
        /// level 1 or 0 it only logs an error and sends no event.
        /// </summary>
        public void RiskLevelDown(int amount = 1)
        {
            if (RiskLevel > 1)
            {
                // 반드시 DefaultStageRiskLevelMax보다 작아야한다.
                int maxRiskLevel = (int)JsonDataManager.FindGameConstantValue(GameConstantNames.DEFAULT_STAGE_RISK_LEVEL_MAX);
                int nextRiskLevel = Mathf.Clamp(this.RiskLevel - amount, 1, maxRiskLevel);
                LogInfo("위험 수준 감소 {0} -> {1}", CurrentStageName.ToLogString(), RiskLevel, nextRiskLevel);
                RiskLevel = nextRiskLevel;

                GlobalEvent.Send(GlobalEventType.RISK_LEVEL_CHANGED);
                return;
            }

            Log.Error("위험수준이 1 이하라 등급을 낮출 수 없습니다. Risk Level:{0}", RiskLevel);
        }

        /// <summary>
        /// Random.Range with ints excludes its upper bound, hence the + 1, so min 2 and max 4 yield
        /// 2, 3 or 4. Missing risk data returns 0.
        /// </summary>
        public int GetEliteLevel()
        {
            RiskLevelData riskLevel = JsonDataManager.FindRiskLevelDataClone(RiskLevel);
            if (riskLevel != null)
            {
                if (riskLevel.AppearEliteMinLevel == riskLevel.AppearEliteMaxLevel)
                {
                    return riskLevel.AppearEliteMinLevel;
                }
                else
                {
                    return UnityEngine.Random.Range(riskLevel.AppearEliteMinLevel, riskLevel.AppearEliteMaxLevel + 1);
                }
            }
            Log.Error("PlayerStage::GetEliteLevel() failed to get elite level. risk level data is null. RiskLevel: {0}", RiskLevel);
            return 0;
        }
        #endregion // RiskLevel

        #region Reward

        /// <summary>
        /// True while this chapter's core-stage count is below the designated asset's target for
        /// it. The chapter value is shifted down by one, so chapter 2 reads entry 1. Missing assets
        /// or a too-short array return false.
        /// </summary>
        public bool CheckSelectCoreReward()
        {
            var designatedStageAsset = AssetManager.GetDesignatedStageAsset();
            if (designatedStageAsset != null)
            {
                var currentStageAsset = AssetManager.GetStageAsset(CurrentStageTID);
                if (currentStageAsset != null)
                {
                    int chapterIndex = BitConvert.Enum32ToInt(currentStageAsset.Data.ChapterName);
                    // Chapter1(index:0) is none 
                    int chapterDataIndex = Mathf.Max(0, chapterIndex - 1);
                    if (designatedStageAsset.ChapterCoreStageCounts.Length > chapterDataIndex)
                    {
                        var targetCount = designatedStageAsset.ChapterCoreStageCounts[chapterDataIndex];
                        return this.ChapterCoreStageCount < targetCount;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the stages still to enter with the core stages still needed. With 10 stages, 6
        /// entered, a core target of 5 and 2 met, 3 &gt;= 4 is false. Once the needed count reaches
        /// the remaining count, every remaining stage must be a core one, and this returns true.
        /// </summary>
        public bool CheckHaveToSelectCoreReward()
        {
            var designatedStageAsset = AssetManager.GetDesignatedStageAsset();
            if (designatedStageAsset == null)
            {
                return false;
            }

            StageAsset currentStageAsset = AssetManager.GetStageAsset(CurrentStageTID);
            if (currentStageAsset == null)
            {
                return false;
            }

            var chapterIndex = BitConvert.Enum32ToInt(currentStageAsset.Data.ChapterName);
            var chapterDataIndex = Mathf.Max(0, chapterIndex - 1);
            if (designatedStageAsset.ChapterStageCounts.Length > chapterDataIndex)
            {
                var notYetEnteredStageCount = designatedStageAsset.ChapterStageCounts[chapterDataIndex] - this.ChapterEnterdStageCount;
                var notYetClearStageCount = designatedStageAsset.ChapterCoreStageCounts[chapterDataIndex] - this.ChapterCoreStageCount;
                return notYetClearStageCount >= notYetEnteredStageCount;
            }

            return false;
        }

        /// <summary>
        /// The int overload is private, so outside code sets the type through the enum overload.
        /// </summary>
        private void SetDoorStageRewardType(int rewardType)
        {
            DoorStageRewardType = rewardType;
            LogInfo("GameDataStage::SetDoorStageRewardType(). 도어 스테이지의 보상 종류를 설정합니다. {0}", rewardType);
        }

        public void SetDoorStageRewardType(DoorStageRewardTypes rewardType)
        {
            SetDoorStageRewardType(BitConvert.Enum32ToInt(rewardType));
        }

        public void SetDoorStageRewardTID(int rewardTID)
        {
            DoorStageRewardTID = rewardTID;
            LogInfo("GameDataStage::SetDoorStageRewardTID. 도어 스테이지의 보상을 설정합니다. {0}", rewardTID);
        }

        public void AddChapterStageCount()
        {
            ChapterEnterdStageCount++;
            LogInfo("GameDataStage::AddChapterStageCount. {0}", ChapterEnterdStageCount);
        }

        public void AddChapterCoreStageCount()
        {
            ChapterCoreStageCount++;
            LogInfo("GameDataStage::ChapterCoreStageCount. {0}", ChapterCoreStageCount);
        }

        public void ResetChapterStageCount()
        {
            ChapterEnterdStageCount = 0;
            LogInfo("GameDataStage::ResetChapterStageCount. {0}", ChapterEnterdStageCount);
        }

        public void ResetChapterCoreStageCount()
        {
            ChapterCoreStageCount = 0;
            LogInfo("GameDataStage::ResetChapterStageCount. {0}", ChapterCoreStageCount);
        }

        public void ResetRewards()
        {
            DoorStageRewardType = 0;
            DoorStageRewardTID = 0;
            LogInfo("GameDataStage::ResetRewards. Type: {0}, TID: {1}", DoorStageRewardType, DoorStageRewardTID);
        }

        public DoorStageRewardTypes GetDoorStageRewardType()
        {
            return BitConvert.IntToEnum32<DoorStageRewardTypes>(DoorStageRewardType);
        }

        /// <summary>
        /// Reads DoorStageRewardTID as a CoreTypes value only when the stored type is Core, and
        /// gives None otherwise. The currency getter below does the same for Currency, so one TID
        /// field serves both reward kinds.
        /// </summary>
        public CoreTypes GetDoorStageCoreReward()
        {
            CoreTypes finalCoreReward = CoreTypes.None;
            if (DoorStageRewardType == (int)DoorStageRewardTypes.Core)
            {
                finalCoreReward = BitConvert.IntToEnum32<CoreTypes>(DoorStageRewardTID);
                LogInfo("GameDataStage::GetDoorStageCoreReward. Type: {0}, TID: {1}",
                    GetDoorStageRewardType(), finalCoreReward);
            }
            return finalCoreReward;
        }

        public CurrencyNames GetDoorStageCurrencyReward()
        {
            CurrencyNames finalCurrencyReward = CurrencyNames.None;
            if (DoorStageRewardType == (int)DoorStageRewardTypes.Currency)
            {
                finalCurrencyReward = BitConvert.IntToEnum32<CurrencyNames>(DoorStageRewardTID);
                LogInfo("GameDataStage::GetDoorStageCurrencyReward. Type: {0}, TID: {1}",
                    GetDoorStageRewardType(), finalCurrencyReward);
            }
            return finalCurrencyReward;
        }
        #endregion // Reward

        #region Difficulty MaxDifficulty

        /// <summary>
        /// Only raises MaxDifficulty to Difficulty + 1: Difficulty 2 with Max 2 gives 3, while Max
        /// 5 stays 5.
        /// </summary>
        public void UpgradeMaxDifficulty()
        {
            if (MaxDifficulty < Difficulty + 1)
            {
                MaxDifficulty = Difficulty + 1;
                LogInfo("최대 난이도 설정: {0}", MaxDifficulty);
            }
        }

        public void DowngradeMaxDifficulty()
        {
            //  MaxDifficulty는 최소 1로 고정
            if (MaxDifficulty > 1)
            {
                MaxDifficulty -= 1;
                LogInfo("최대 난이도 설정: {0}", MaxDifficulty);
            }
        }

        public int GetMaxDifficulty()
        {
            return MaxDifficulty;
        }

        public void SetDifficulty(int diffinity)
        {
            if (Difficulty != diffinity)
            {
                Difficulty = diffinity;
                LogInfo("난이도 설정");
            }
        }

        public int GetDifficulty()
        {
            return Difficulty;
        }

        /// <summary>
        /// These two steps keep Difficulty within 0 to 5, while SetDifficulty itself accepts any
        /// value.
        /// </summary>
        public void UpgradeDifficulty()
        {
            SetDifficulty(Mathf.Clamp(Difficulty + 1, 0, 5));
        }

        public void DowngradeDifficulty()
        {
            SetDifficulty(Mathf.Clamp(Difficulty - 1, 0, 5));
        }
        #endregion // Difficulty MaxDifficulty

        #region Utility

        /// <summary>
        /// Picks the stage to resume in from tutorial progress. Tutorial_Prison until ElectraOffice
        /// is complete, then Tutorial_Esperanza until ReportEscape is complete, then HankRoom once
        /// MeetElectra is complete; otherwise CurrentStageTID is kept. ClearedStage, NextStageTID,
        /// DoorStageRewardTID and the chapter counters survive.
        /// </summary>
        public void RemoveIngameData()
        {
            if (GameApp.data.tutorial.IsComplete(TutorialNames.ElectraOffice) == false)
            {
                CurrentStageTID = BitConvert.Enum32ToInt(StageNames.Tutorial_Prison);
            }
            else if (GameApp.data.tutorial.IsComplete(TutorialNames.ReportEscape) == false)
            {
                CurrentStageTID = BitConvert.Enum32ToInt(StageNames.Tutorial_Esperanza);
            }
            else if (GameApp.data.tutorial.IsComplete(TutorialNames.MeetElectra))
            {
                CurrentStageTID = BitConvert.Enum32ToInt(StageNames.HankRoom);
            }

            PrevStageTID = BitConvert.Enum32ToInt(StageNames.None);
            DoorStageRewardType = 0;
            RiskLevel = 0;
            EnteredStage.Clear();
        }

        /// <summary>
        /// Sends log lines through AssetManager under the GameData category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            AssetManager.LogInfo(LogInfoTypes.GameData, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            AssetManager.LogWarning(LogInfoTypes.GameData, format, args);
        }

        /// <summary>
        /// A new save starts in Tutorial_Prison with every counter at 0 and empty lists; Difficulty
        /// and MaxDifficulty keep the int default of 0.
        /// </summary>
        public static GameDataStage CreateDefault()
        {
            return new GameDataStage
            {
                CurrentChapter = 0,
                CurrentStageTID = BitConvert.Enum32ToInt(StageNames.Tutorial_Prison),
                PrevStageTID = 0,
                NextStageTID = 0,
                RiskLevel = 0,
                ElapsedTime = 0.0f,
                DoorStageRewardType = 0,
                DoorStageRewardTID = 0,
                ChapterCoreStageCount = 0,
                ChapterEnterdStageCount = 0,
                EnteredStage = new List<int>(),
                ClearedStage = new List<int>()
            };
        }
        #endregion // Utility
    }
}
